using Microsoft.Xna.Framework;

namespace Collision
{
    public class CollisionBox
    {
        public CollisionBox(float min, float max) { }
        public CollisionBox(Vector3 min, Vector3 max) { }
        public bool BoxIntersect(CollisionBox b) { return false; }
        public CollisionBox[] GetChildren() { return null; }
    }
}
