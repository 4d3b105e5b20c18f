/*
 * The triangles of a collision model (positions through its bone transforms), kept in an octree
 * so a query only returns the triangles near a box.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Collision
{
    /// <summary>
    /// One triangle of a CollisionMesh, with its unit face normal.
    /// </summary>
    public class CollisionFace: CollisionTreeElem
    {
        public Vector3[] vertices;
        public Vector3 normal;

        public CollisionFace(Vector3 v0, Vector3 v1, Vector3 v2)
        {
            vertices = new Vector3[] { v0, v1, v2 };
            normal = Vector3.Normalize(Vector3.Cross(v1 - v0, v2 - v0));
            box = new CollisionBox(Vector3.Min(v0, Vector3.Min(v1, v2)), Vector3.Max(v0, Vector3.Max(v1, v2)));
        }
    }

    public class CollisionMesh
    {
        // The collision type of the mesh, set by CollisionScene.AddMesh
        public int collisionType;

        private CollisionTreeNode tree;
        private uint recurseId = 0;

        public CollisionMesh(Model model, uint subdivLevel)
        {
            Vector3[] vertices;
            int[] indices;
            BEPUphysics.DataStructures.TriangleMesh.GetVerticesAndIndicesFromModel(model, out vertices, out indices);

            List<CollisionFace> faces = new List<CollisionFace>();
            Vector3 min = new Vector3(float.MaxValue), max = new Vector3(float.MinValue);
            for (int i = 0; i + 2 < indices.Length; i += 3)
            {
                Vector3 v0 = vertices[indices[i]], v1 = vertices[indices[i + 1]], v2 = vertices[indices[i + 2]];
                // Skip triangles without area: they have no normal
                if (Vector3.Cross(v1 - v0, v2 - v0).LengthSquared() == 0)
                    continue;

                CollisionFace face = new CollisionFace(v0, v1, v2);
                faces.Add(face);
                min = Vector3.Min(min, face.box.min);
                max = Vector3.Max(max, face.box.max);
            }

            tree = new CollisionTreeNode(new CollisionBox(min, max), subdivLevel);
            foreach (CollisionFace face in faces)
                tree.AddElement(face);
        }

        // Adds to e every face whose box meets b, each once
        public void GetElements(CollisionBox b, List<CollisionTreeElem> e)
        {
            recurseId++;
            tree.GetElements(b, e, recurseId);
        }
    }
}
