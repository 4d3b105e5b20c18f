/*
 * Axis-aligned box used by the collision code: an entity's box (offsets from its origin), a
 * triangle's bounds, or a cell of the octree.
 */
using Microsoft.Xna.Framework;

namespace Collision
{
    public class CollisionBox
    {
        public Vector3 min;
        public Vector3 max;

        /// <summary>
        /// A cube from (min, min, min) to (max, max, max).
        /// </summary>
        public CollisionBox(float min, float max)
        {
            this.min = new Vector3(min);
            this.max = new Vector3(max);
        }

        public CollisionBox(Vector3 min, Vector3 max)
        {
            this.min = min;
            this.max = max;
        }

        // True if the two boxes overlap or touch
        public bool BoxIntersect(CollisionBox b)
        {
            return min.X <= b.max.X && max.X >= b.min.X &&
                min.Y <= b.max.Y && max.Y >= b.min.Y &&
                min.Z <= b.max.Z && max.Z >= b.min.Z;
        }

        // The 8 boxes this box splits into at its center
        public CollisionBox[] GetChildren()
        {
            Vector3 center = (min + max) * 0.5f;
            CollisionBox[] children = new CollisionBox[8];

            for (int i = 0; i < 8; i++)
            {
                Vector3 childMin = new Vector3((i & 1) == 0 ? min.X : center.X, (i & 2) == 0 ? min.Y : center.Y, (i & 4) == 0 ? min.Z : center.Z);
                Vector3 childMax = new Vector3((i & 1) == 0 ? center.X : max.X, (i & 2) == 0 ? center.Y : max.Y, (i & 4) == 0 ? center.Z : max.Z);
                children[i] = new CollisionBox(childMin, childMax);
            }

            return children;
        }
    }
}
