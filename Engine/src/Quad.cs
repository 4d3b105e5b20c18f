/*
 * Batches textured quads as four vertices each in one list, uploads that list to a dynamic vertex
 * buffer and draws every quad with one indexed call through a shared quad shader. Load must run
 * first: it takes the shared effect and texture from the content library and builds the vertex
 * buffer and a fixed index buffer sized for MAX_QUADS. Callers then add or remove quads, call
 * UpdateBeforeDraw to push the vertex data to the GPU, and call Draw with a camera. Every instance
 * joins the static Quads list when built and leaves it in Delete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics.PackedVector;

namespace Engine
{
    public class Quad
    {
        private Effect quadEffect;
        private BasicEffect basicEffect;
        /// <summary>
        /// Holds every constructed instance; only Delete takes entries out.
        /// </summary>
        public static List<Quad> Quads = new List<Quad>();

        private DynamicVertexBuffer vertexBuffer;

        private bool hide;
        private IndexBuffer indexBuffer;

        /// <summary>
        /// Sets the size of both buffers: four vertices and six indices per quad. Draw always
        /// declares the full vertex range.
        /// </summary>
        private int MAX_QUADS = 17000;
        /// <summary>
        /// Four consecutive entries form one quad, in corner order (-1,-1), (1,-1), (1,1), (-1,1).
        /// Quad n fills entries 4n to 4n+3, and Remove, GetVertex and NumberOfQuads rely on that
        /// layout.
        /// </summary>
        private List<QuadVertex> quadVerticies = new List<QuadVertex>();

        private int[] indices;

        public Texture2D Texture
        {
            get { return texture; }
            set { texture = value; }
        }

        private Texture2D texture;
        private int numberOfQuads;

        //Functions

        public Quad()
        {
            Quads.Add(this);
        }

        /// <summary>
        /// All four vertices share the centre position, size 1 and a last value of 0, so only the
        /// Short2 corner tells them apart and the shader spreads them into a quad.
        /// </summary>
        public void AddQuad(Vector3 position)
        {
            quadVerticies.Add(new QuadVertex(new Short2(-1, -1), position, 1, 0));
            quadVerticies.Add(new QuadVertex(new Short2(1, -1), position, 1, 0));
            quadVerticies.Add(new QuadVertex(new Short2(1, 1), position, 1, 0));
            quadVerticies.Add(new QuadVertex(new Short2(-1, 1), position, 1, 0));
        }

        public void AddQuad(Vector3 position, float size)
        {
            quadVerticies.Add(new QuadVertex(new Short2(-1, -1), position, size, 0));
            quadVerticies.Add(new QuadVertex(new Short2(1, -1), position, size, 0));
            quadVerticies.Add(new QuadVertex(new Short2(1, 1), position, size, 0));
            quadVerticies.Add(new QuadVertex(new Short2(-1, 1), position, size, 0));
        }

        public void AddQuad(Vector3 position, Vector3 normal)
        {
            // A normal straight up or down is parallel to Vector3.Up, so the cross product below
            // would be zero and normalising it would give NaN; nudging X keeps the axes defined.
            if (Vector3.Normalize(normal) == Vector3.Up || Vector3.Normalize(normal) == Vector3.Down)
                normal += new Vector3(0.00001f, 0, 0);

            // new Matrix() is all zeros, so the translation row stays zero and Transform only
            // rotates: a local point (x, y, 0) becomes x times Right plus y times Up.
            Matrix face = new Matrix();
            face.Forward = Vector3.Normalize(normal);
            face.Right = Vector3.Normalize(Vector3.Cross(face.Forward, Vector3.Up));
            face.Up = Vector3.Normalize(Vector3.Cross(face.Right, face.Forward));

            // Corners are placed in world space here and marked with 1, while the billboard
            // overloads keep the centre position and mark 0.
            Vector3 point = Vector3.Transform(new Vector3(-1, -1, 0), face);
            quadVerticies.Add(new QuadVertex(new Short2(-1, -1), position + point, 1, 1));

            point = Vector3.Transform(new Vector3(1, -1, 0), face);
            quadVerticies.Add(new QuadVertex(new Short2(1, -1), position + point, 1, 1));

            point = Vector3.Transform(new Vector3(1, 1, 0), face);
            quadVerticies.Add(new QuadVertex(new Short2(1, 1), position + point, 1, 1));

            point = Vector3.Transform(new Vector3(-1, 1, 0), face);
            quadVerticies.Add(new QuadVertex(new Short2(-1, 1), position + point, 1, 1));

        }

        public void AddQuad(Vector3 position, Vector3 normal, float size)
        {
            if (Vector3.Normalize(normal) == Vector3.Up || Vector3.Normalize(normal) == Vector3.Down)
                normal += new Vector3(0.00001f, 0, 0);

            Matrix face = new Matrix();
            face.Forward = Vector3.Normalize(normal);
            face.Right = Vector3.Normalize(Vector3.Cross(face.Forward, Vector3.Up));
            face.Up = Vector3.Normalize(Vector3.Cross(face.Right, face.Forward));

            // Scaling before the transform makes the half-width equal to size. For size 2 and
            // normal (0,0,1), Right is (-1,0,0) and Up is (0,1,0), so corner (1,1) lands at
            // position plus (-2,2,0).
            Vector3 point = Vector3.Transform(new Vector3(-1, -1, 0) * size, face);
            quadVerticies.Add(new QuadVertex(new Short2(-1, -1), position + point, size, 1));

            point = Vector3.Transform(new Vector3(1, -1, 0) * size, face);
            quadVerticies.Add(new QuadVertex(new Short2(1, -1), position + point, size, 1));

            point = Vector3.Transform(new Vector3(1, 1, 0) * size, face);
            quadVerticies.Add(new QuadVertex(new Short2(1, 1), position + point, size, 1));

            point = Vector3.Transform(new Vector3(-1, 1, 0) * size, face);
            quadVerticies.Add(new QuadVertex(new Short2(-1, 1), position + point, size, 1));
        }

        /// <summary>
        /// Takes the four entries for this quad index before removing any, because each removal
        /// shifts later entries. List.Remove then drops the first entry equal to each copy.
        /// </summary>
        public void Remove(int index)
        {
            List<QuadVertex> verticesToRemove = new List<QuadVertex>();
            for (int i = 0; i < 4; i++)
            {
                verticesToRemove.Add(quadVerticies[index * 4 + i]); //so we can remove one at a time.
            }
            foreach (QuadVertex ver in verticesToRemove)
            {
                quadVerticies.Remove(ver);
            }
        }

        /// <summary>
        /// Removes each given vertex by value; callers must pass whole quads, all four vertices, to
        /// keep the list in groups of four.
        /// </summary>
        public void Remove(List<QuadVertex> removeQuads)
        {
            if (removeQuads.Count > 0)
            {
                foreach (QuadVertex ver in removeQuads)
                {
                    quadVerticies.Remove(ver);
                }
            }
        }

        /// <summary>
        /// Returns the quad's (-1,-1) corner, entry index*4 in the flat list.
        /// </summary>
        public QuadVertex GetVertex(int index)
        {
            return quadVerticies[index * 4];
        }

        public void Load(GraphicsDevice device, ContentManager content, string textureAsset)
        {
            basicEffect = new BasicEffect(device);
            quadEffect = Engine.Kontent.GetEffect(@"Special Shaders\Quad Effect");
            Texture = Engine.Kontent.GetTexture2D(textureAsset);

            // Sized once for MAX_QUADS quads, which limits how many vertices UpdateBeforeDraw can
            // upload.
            vertexBuffer = new DynamicVertexBuffer(device, QuadVertex.VertexDeclaration, MAX_QUADS * 4, BufferUsage.WriteOnly);

            indices = new int[MAX_QUADS * 6];

            // Each quad becomes two triangles that share the diagonal from corner 0 to corner 2.
            // For quad i = 2 the indices are 8, 9, 10 and 8, 10, 11. The pattern never depends on
            // the vertex data, so this buffer is filled only once.
            for (int i = 0; i < MAX_QUADS; i++)
            {
                indices[i * 6] = i * 4;
                indices[i * 6 + 1] = i * 4 + 1;
                indices[i * 6 + 2] = i * 4 + 2;

                indices[i * 6 + 3] = i * 4;
                indices[i * 6 + 4] = i * 4 + 2;
                indices[i * 6 + 5] = i * 4 + 3;
            }

            indexBuffer = new IndexBuffer(device, IndexElementSize.ThirtyTwoBits, indices.Length, BufferUsage.WriteOnly);
            indexBuffer.SetData<int>(indices);
        }

        /// <summary>
        /// Writes the whole list from offset zero, so every edit since the last call is sent.
        /// </summary>
        public void UpdateBeforeDraw(GraphicsDevice device)
        {
            if (quadVerticies.Count > 1)
            {
                vertexBuffer.SetData<QuadVertex>(quadVerticies.ToArray());
            }
        }

        public int NumberOfQuads
        {
            get
            {
                return quadVerticies.Count / 4;
            }
        }

        /// <summary>
        /// Reads from the vertex buffer, not the list, so UpdateBeforeDraw must run after changes
        /// for them to appear.
        /// </summary>
        public void Draw(GraphicsDevice device, Camera cam)
        {
            if (quadVerticies.Count > 1)
            {
                quadEffect.Parameters["World"].SetValue(cam.world);
                quadEffect.Parameters["View"].SetValue(cam.view);
                quadEffect.Parameters["Projection"].SetValue(cam.project);
                quadEffect.Parameters["AspectRatio"].SetValue(device.Viewport.AspectRatio);
                quadEffect.Parameters["Texture"].SetValue(texture);
                quadEffect.Parameters["FOV"].SetValue(cam.FOV);

                device.SetVertexBuffer(vertexBuffer);
                device.Indices = indexBuffer;

                // The device keeps alpha blending after this call returns.
                device.BlendState = BlendState.AlphaBlend;

                foreach (EffectPass pass in quadEffect.CurrentTechnique.Passes)
                {
                    pass.Apply();
                    // Two triangles per quad gives Count / 4 * 2 = Count / 2 primitives; 40
                    // vertices make 20 triangles.
                    device.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, MAX_QUADS * 4, 0, quadVerticies.Count / 2);
                }
            }
        }
        public bool Hide
        {
            get { return hide; }
            set { hide = value; }
        }
        public List<QuadVertex> QuadVerticies
        {
            get { return quadVerticies; }
        }

        /// <summary>
        /// Disposes the basic effect and the index and vertex buffers, which this quad created, and
        /// leaves the shader and the texture that the content library shares. It then sets the vertex
        /// list to null, so adding or drawing on this instance afterwards throws.
        /// </summary>
        public void Delete()
        {
            basicEffect.Dispose();
            indexBuffer.Dispose();
            vertexBuffer.Dispose();

            quadVerticies.Clear();
            quadVerticies = null;

            Quads.Remove(this);
        }
    }
}
