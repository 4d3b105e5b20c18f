using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Primitives3D
{
    public class GeometricPrimitive
    {
        public static List<GeometricPrimitive> GeometricPrimitives = new List<GeometricPrimitive>();
        public Effect Effect;
        public void Draw(Camera camera) { }
    }
}
