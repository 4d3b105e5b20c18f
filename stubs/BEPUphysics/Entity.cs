// Stand-in for BEPUphysics (not served by any registry): a body with a position and orientation,
// a world transform kept consistent with them, and a bounding box of the given size around it.
using Microsoft.Xna.Framework;
using BEPUphysics.DeactivationManagement;

namespace BEPUphysics.Entities
{
    public class Entity
    {
        public Vector3 Position;
        public Quaternion Orientation = Quaternion.Identity;
        public Vector3 Size = Vector3.One;
        public ActivityInformation ActivityInformation = new ActivityInformation();
        public CollisionInformation CollisionInformation;

        public Entity()
        {
            CollisionInformation = new CollisionInformation(this);
        }

        public Matrix WorldTransform
        {
            get { return Matrix.CreateFromQuaternion(Orientation) * Matrix.CreateTranslation(Position); }
            set
            {
                Vector3 scale;
                value.Decompose(out scale, out Orientation, out Position);
            }
        }
    }

    public class CollisionInformation
    {
        private readonly Entity entity;

        public CollisionInformation(Entity entity)
        {
            this.entity = entity;
        }

        public BoundingBox BoundingBox
        {
            get { return new BoundingBox(entity.Position - entity.Size / 2, entity.Position + entity.Size / 2); }
        }
    }
}
