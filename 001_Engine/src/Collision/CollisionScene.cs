using Microsoft.Xna.Framework;

namespace Collision
{
    public class CollisionScene
    {
        public void AddMesh(CollisionMesh mesh) { }
        public bool BoxMove(CollisionBox box, Vector3 start, Vector3 end, float friction, float bump, uint recurseLevel, int collisionType, out Vector3 newPosition) { newPosition = end; return false; }
    }
}
