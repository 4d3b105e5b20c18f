using Microsoft.Xna.Framework.Graphics;

namespace Engine
{
    public class PointSpriteCollection
    {
        public int GetNumberOfPoints() { return 0; }
        public VertexBuffer GetVertexBuffer() { return null; }
        public IndexBuffer GetIndexBuffer() { return null; }
        public string GetBufferTechnigue() { return null; }
        public Texture2D GetTexture() { return null; }
    }
}
