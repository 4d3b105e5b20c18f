/*
 * Vertex format with a position, a normal and a texture coordinate, plus the element table XNA
 * uses to describe this layout to the graphics device.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Runtime.InteropServices;

namespace Engine.Primitives3D
{
    [StructLayout(LayoutKind.Sequential)]
    public struct VertexPositionNormal
    {
        #region Public Fields
        /// <summary>
        /// Eight floats, or 32 bytes: three for position, three for normal and two for texture
        /// coordinate.
        /// </summary>
        public const int SizeInBytes = 8 * sizeof(float);

        public Vector3 Position;
        public Vector3 Normal;
        public Vector2 TextureCoordinate;

        /// <summary>
        /// The byte offsets 0, 12 and 24 follow the field order, which sequential layout preserves,
        /// so each element reads its own field.
        /// </summary>
        public static readonly VertexElement[] VertexElements = new VertexElement[]
        {
            new VertexElement(0,VertexElementFormat.Vector3, VertexElementUsage.Position, 0),
            new VertexElement(3 * sizeof(float),VertexElementFormat.Vector3, VertexElementUsage.Normal, 0),
            new VertexElement(6 * sizeof(float),VertexElementFormat.Vector2, VertexElementUsage.TextureCoordinate, 0),
        };
        #endregion

        public VertexPositionNormal(Vector3 position, Vector3 normal, Vector2 texCoord)
        {
            Position = position;
            Normal = normal;
            TextureCoordinate = texCoord;
        }
    }
}
