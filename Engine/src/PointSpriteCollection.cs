/*
 * Holds the points PointSprite draws for one texture: each point is four QuadVertex entries (the
 * corners (-1,-1), (1,-1), (1,1), (-1,1) around the same position and size) in a vertex buffer,
 * with a fixed index buffer of two triangles a point. The buffers are sized for maxPoints when the
 * collection is built; AddPoint uploads the points so far. The technique PointSprite uses is the
 * quality followed by "AlphaBlend", e.g. "OkAlphaBlend". Add the collection to
 * PointSprite.pointSpriteCollections to have it drawn.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Graphics.PackedVector;

namespace Engine
{
    public class PointSpriteCollection
    {
        private VertexBuffer vertexBuffer;
        private IndexBuffer indexBuffer;
        private List<QuadVertex> pointVerticies = new List<QuadVertex>();
        private Texture2D texture;
        private VertexBufferQuality quality;

        public PointSpriteCollection(GraphicsDevice device, Texture2D texture, VertexBufferQuality quality, int maxPoints)
        {
            this.texture = texture;
            this.quality = quality;

            vertexBuffer = new VertexBuffer(device, QuadVertex.VertexDeclaration, maxPoints * 4, BufferUsage.WriteOnly);

            // Point i is the triangles 4i, 4i+1, 4i+2 and 4i, 4i+2, 4i+3.
            short[] indices = new short[maxPoints * 6];
            for (int i = 0; i < maxPoints; i++)
            {
                indices[i * 6] = (short)(i * 4);
                indices[i * 6 + 1] = (short)(i * 4 + 1);
                indices[i * 6 + 2] = (short)(i * 4 + 2);

                indices[i * 6 + 3] = (short)(i * 4);
                indices[i * 6 + 4] = (short)(i * 4 + 2);
                indices[i * 6 + 5] = (short)(i * 4 + 3);
            }
            indexBuffer = new IndexBuffer(device, IndexElementSize.SixteenBits, indices.Length, BufferUsage.WriteOnly);
            indexBuffer.SetData<short>(indices);
        }

        /// <summary>
        /// Adds a point of the given size (half its width, in world units) and uploads the points;
        /// the vertex buffer has room for maxPoints.
        /// </summary>
        public void AddPoint(Vector3 position, float size)
        {
            pointVerticies.Add(new QuadVertex(new Short2(-1, -1), position, size, 0));
            pointVerticies.Add(new QuadVertex(new Short2(1, -1), position, size, 0));
            pointVerticies.Add(new QuadVertex(new Short2(1, 1), position, size, 0));
            pointVerticies.Add(new QuadVertex(new Short2(-1, 1), position, size, 0));

            vertexBuffer.SetData<QuadVertex>(pointVerticies.ToArray());
        }

        public int GetNumberOfPoints()
        {
            return pointVerticies.Count / 4;
        }

        public VertexBuffer GetVertexBuffer()
        {
            return vertexBuffer;
        }

        public IndexBuffer GetIndexBuffer()
        {
            return indexBuffer;
        }

        public string GetBufferTechnique()
        {
            return quality.ToString() + "AlphaBlend";
        }

        public Texture2D GetTexture()
        {
            return texture;
        }
    }
}
