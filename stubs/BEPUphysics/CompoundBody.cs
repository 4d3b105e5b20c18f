// Stand-in for BEPUphysics (not served by any registry): a body made of shapes placed at local
// transforms, whose interpolated orientation is its current orientation.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using BEPUphysics.CollisionShapes;
using BEPUphysics.EntityStateManagement;
using BEPUphysics.MathExtensions;

namespace BEPUphysics.Entities.Prefabs
{
    public class CompoundBody : Entity
    {
        public List<CompoundShapeEntry> Shapes;
        public BufferedStates BufferedStates;

        public CompoundBody(IList<CompoundShapeEntry> shapes)
        {
            Shapes = new List<CompoundShapeEntry>(shapes);
            BufferedStates = new BufferedStates(this);
        }
    }
}

namespace BEPUphysics.CollisionShapes
{
    public class CompoundShapeEntry
    {
        public RigidTransform LocalTransform;

        public CompoundShapeEntry(RigidTransform localTransform)
        {
            LocalTransform = localTransform;
        }
    }
}

namespace BEPUphysics.EntityStateManagement
{
    public class BufferedStates
    {
        public MotionState InterpolatedStates;

        public BufferedStates(Entities.Entity entity)
        {
            InterpolatedStates = new MotionState(entity);
        }
    }

    public class MotionState
    {
        private readonly Entities.Entity entity;

        public MotionState(Entities.Entity entity)
        {
            this.entity = entity;
        }

        public Matrix3X3 OrientationMatrix
        {
            // This stub reads the entity's current orientation directly, while BEPUphysics blends
            // the last two simulation states when interpolation buffering is enabled.
            get { return Matrix3X3.CreateFromQuaternion(entity.Orientation); }
        }
    }
}
