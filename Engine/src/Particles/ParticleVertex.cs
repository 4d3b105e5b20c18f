/*
 * Vertex layout for particles, in which each vertex carries its corner plus the particle's shared
 * position, velocity, random value and time, with byte offsets the GPU reads from a declaration.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Graphics.PackedVector;

namespace Engine.Particles
{
    struct ParticleVertex
    {
        //This declares how the vertices are laid out in memory. We use this flexible Corner
        //technique to reduce the amount of data that must be uploaded from the CPU
        //with each new particle. By sending only 1 position for each particle instead
        //of 4, the expensive CPU to GPU transfers are much smaller.
        //Similary, we store a random value once instead of 4 times, and the total time
        //once instead of 4 times.
        public const int SizeInBytes = 36;

        public Short2 Corner;
        public Vector3 Position;
        public Vector3 Velocity;
        public Color Random;
        public float Time;

        /// <summary>
        /// Offsets follow the field sizes: Corner takes 4 bytes at 0, Position 12 at 4, Velocity 12
        /// at 16 (sent as a normal), Random 4 at 28 and Time 4 at 32, ending at 36 to match
        /// SizeInBytes.
        /// </summary>
        public static readonly VertexDeclaration VertexDeclaration = new VertexDeclaration
        (
            new VertexElement(0, VertexElementFormat.Short2, VertexElementUsage.Position, 0),
            new VertexElement(4, VertexElementFormat.Vector3, VertexElementUsage.Position, 1),
            new VertexElement(16, VertexElementFormat.Vector3, VertexElementUsage.Normal, 0),
            new VertexElement(28, VertexElementFormat.Color, VertexElementUsage.Color, 0),
            new VertexElement(32, VertexElementFormat.Single, VertexElementUsage.TextureCoordinate, 0)
        );
    }
}
