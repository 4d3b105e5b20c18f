/*
 * Vertex layout for camera-facing quads. Each vertex carries its corner, a shared centre position,
 * a size and a face-camera value. Implementing IVertexType lets XNA read the declaration from the
 * struct type itself.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Graphics.PackedVector;

namespace Engine
{
    public struct QuadVertex : IVertexType
    {

        //This declares how the vertices are laid out in memory. We use this flexible Corner
        //technique to reduce the amount of data that must be uploaded from the CPU
        //with each new particle. By sending only 1 position for each particle instead
        //of 4, the expensive CPU to GPU transfers are much smaller.
        public const int SizeInBytes = 24;

        public Short2 Corner;
        public Vector3 Position;
        public float size;
        public float FaceCamera;

        public QuadVertex(Short2 corner, Vector3 position, float size, float faceCamera)
        {
            Corner = corner;
            Position = position;
            this.size = size;
            this.FaceCamera = faceCamera;
        }


        VertexDeclaration IVertexType.VertexDeclaration
        {
            get { return VertexDeclaration; }
        }

        /// <summary>
        /// The offsets are Corner (4 bytes) at 0, Position (12) at 4, size (4) at 16 and FaceCamera
        /// (4) at 20. Corner uses Position index 1 and the centre uses index 0, the reverse of
        /// ParticleVertex, so shaders must expect that order.
        /// </summary>
        public static readonly VertexDeclaration VertexDeclaration = new VertexDeclaration
        (
            new VertexElement(0, VertexElementFormat.Short2, VertexElementUsage.Position, 1),// Corner
            new VertexElement(4, VertexElementFormat.Vector3, VertexElementUsage.Position, 0),// position
            new VertexElement(16, VertexElementFormat.Single, VertexElementUsage.PointSize, 0),// size
            new VertexElement(20, VertexElementFormat.Single, VertexElementUsage.PointSize, 1) // Face camera
        );

    }
}
