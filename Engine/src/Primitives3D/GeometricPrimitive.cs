/*
 * A shape built from given VertexPositionNormal vertices and triangle-list indices, kept in vertex
 * and index buffers and drawn for a camera with its own BasicEffect. Every primitive joins the
 * static list the engine draws from.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Primitives3D
{
    public class GeometricPrimitive
    {
        public static List<GeometricPrimitive> GeometricPrimitives = new List<GeometricPrimitive>();

        public BasicEffect Effect;

        private VertexBuffer vertexBuffer;
        private IndexBuffer indexBuffer;

        public GeometricPrimitive(GraphicsDevice graphicsDevice, VertexPositionNormal[] vertices, ushort[] indices)
        {
            vertexBuffer = new VertexBuffer(graphicsDevice, new VertexDeclaration(VertexPositionNormal.VertexElements), vertices.Length, BufferUsage.WriteOnly);
            vertexBuffer.SetData(vertices);

            indexBuffer = new IndexBuffer(graphicsDevice, IndexElementSize.SixteenBits, indices.Length, BufferUsage.WriteOnly);
            indexBuffer.SetData(indices);

            Effect = new BasicEffect(graphicsDevice);
            Effect.EnableDefaultLighting();

            GeometricPrimitives.Add(this);
        }

        public void Draw(Camera camera)
        {
            GraphicsDevice device = Effect.GraphicsDevice;

            Effect.World = camera.world;
            Effect.View = camera.view;
            Effect.Projection = camera.project;

            // The engine draws primitives before it resets its 3D states, so write depth here, or
            // whatever is drawn later (the skybox) covers the primitive.
            device.DepthStencilState = DepthStencilState.Default;

            device.SetVertexBuffer(vertexBuffer);
            device.Indices = indexBuffer;

            foreach (EffectPass pass in Effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                device.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, indexBuffer.IndexCount / 3);
            }
        }
    }
}
