// Stand-in for XNA 4.0's networking (Microsoft.Xna.Framework.Net), which MonoGame does not have:
// packets are plain binary writers and readers over memory streams. No session sends them.
using System.IO;

namespace Microsoft.Xna.Framework.Net
{
    public class PacketWriter : BinaryWriter
    {
        public PacketWriter() : base(new MemoryStream())
        {
        }

        public byte[] ToArray()
        {
            Flush();
            return ((MemoryStream)BaseStream).ToArray();
        }
    }

    public class PacketReader : BinaryReader
    {
        public PacketReader(byte[] data) : base(new MemoryStream(data))
        {
        }
    }
}
