using Microsoft.Xna.Framework.Graphics;

namespace Collision
{
    public class CollisionMesh
    {
        public CollisionMesh(Model model, uint subdivLevel) { }
    }
}
