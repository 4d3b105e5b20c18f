// Stand-in for BEPUphysics (not served by any registry): static triangle meshes and detector
// volumes only keep their triangles; nothing collides with them. GetVerticesAndIndicesFromModel
// does the real work of reading a model's triangles.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BEPUphysics.DataStructures;

namespace BEPUphysics.Collidables
{
    public class StaticMesh
    {
        public StaticMeshData Mesh;

        /// <summary>
        /// Only stores the arrays, so nothing can collide with this mesh; the BEPUphysics
        /// StaticMesh builds a triangle hierarchy from them that entities collide against.
        /// </summary>
        public StaticMesh(Vector3[] vertices, int[] indices)
        {
            Mesh = new StaticMeshData(vertices, indices);
        }
    }

    public class DetectorVolume
    {
        public TriangleMesh TriangleMesh;

        /// <summary>
        /// Only holds the mesh, whereas the BEPUphysics DetectorVolume reports which entities touch
        /// it or lie inside it.
        /// </summary>
        public DetectorVolume(TriangleMesh triangleMesh)
        {
            TriangleMesh = triangleMesh;
        }
    }

    public class Terrain
    {
    }
}

namespace BEPUphysics.Collidables.MobileCollidables
{
    public class TriangleCollidable
    {
    }
}

namespace BEPUphysics.DataStructures
{
    public class StaticMeshData
    {
        public Vector3[] Vertices;
        public int[] Indices;

        public StaticMeshData(Vector3[] vertices, int[] indices)
        {
            Vertices = vertices;
            Indices = indices;
        }
    }

    public class TriangleMesh
    {
        public StaticMeshData Data;

        public TriangleMesh(StaticMeshData data)
        {
            Data = data;
        }

        /// <summary>
        /// Reads every mesh part's positions, moved by the absolute bone transforms, and its
        /// indices, offset into one list.
        /// </summary>
        public static void GetVerticesAndIndicesFromModel(Model model, out Vector3[] vertices, out int[] indices)
        {
            List<Vector3> vertexList = new List<Vector3>();
            List<int> indexList = new List<int>();
            Matrix[] transforms = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo(transforms);

            foreach (ModelMesh mesh in model.Meshes)
            {
                Matrix transform = transforms[mesh.ParentBone.Index];
                foreach (ModelMeshPart part in mesh.MeshParts)
                {
                    int stride = part.VertexBuffer.VertexDeclaration.VertexStride;
                    int positionOffset = 0;
                    foreach (VertexElement element in part.VertexBuffer.VertexDeclaration.GetVertexElements())
                    {
                        if (element.VertexElementUsage == VertexElementUsage.Position && element.UsageIndex == 0)
                            positionOffset = element.Offset;
                    }

                    Vector3[] positions = new Vector3[part.NumVertices];
                    part.VertexBuffer.GetData(part.VertexOffset * stride + positionOffset, positions, 0, part.NumVertices, stride);

                    int first = vertexList.Count;
                    foreach (Vector3 position in positions)
                        vertexList.Add(Vector3.Transform(position, transform));

                    int count = part.PrimitiveCount * 3;
                    if (part.IndexBuffer.IndexElementSize == IndexElementSize.SixteenBits)
                    {
                        ushort[] partIndices = new ushort[count];
                        part.IndexBuffer.GetData(part.StartIndex * 2, partIndices, 0, count);
                        foreach (ushort index in partIndices)
                            indexList.Add(first + index);
                    }
                    else
                    {
                        int[] partIndices = new int[count];
                        part.IndexBuffer.GetData(part.StartIndex * 4, partIndices, 0, count);
                        foreach (int index in partIndices)
                            indexList.Add(first + index);
                    }
                }
            }

            vertices = vertexList.ToArray();
            indices = indexList.ToArray();
        }
    }
}
