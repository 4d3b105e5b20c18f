using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Graphics.PackedVector;
using System.Diagnostics;

namespace Engine.Tools
{
    public class ALNOVIAMath
    {
        /// <summary>
        /// Method for packing 2 floats into a byte
        /// </summary>
        public static byte Vector2ToByte(Vector2 vector)
        {
            int bitfield = 0;

            // packing and converting to a normalized bit index, bypassing the need to know the bit values of a 4 bit number
            Alpha8 pack = new Alpha8((vector.X + 1f) / 2);
            int x = pack.PackedValue / 16;
            AddToBitfield(ref bitfield, 4, x);

            pack = new Alpha8((vector.Y + 1f) / 2);
            int y = pack.PackedValue / 16;
            AddToBitfield(ref bitfield, 4, y);           

            return (byte)bitfield;
        }

        /// <summary>
        /// Method for unpacking 2 floats from a byte
        /// </summary>
        public static Vector2 ByteToVector2(byte byte_)
        {
            int bitfield = byte_;

            int y = ReadFromBitfield(ref bitfield, 4);
            int x = ReadFromBitfield(ref bitfield, 4);

            Vector2 vector = new Vector2(
                ((float)x / 16 * 2 - 1),
                ((float)y / 16 * 2 - 1)
            );

            return vector;
        }

        /// <summary>
        /// Method for packing 3 floats into 3 Hal Precision floats (6 bytes)
        /// </summary>
        public static void CompressSendVector3(Vector3 vector, PacketWriter packetWriter)
        {
            packetWriter.Write(new HalfSingle(vector.X).PackedValue);
            packetWriter.Write(new HalfSingle(vector.Y).PackedValue);
            packetWriter.Write(new HalfSingle(vector.Z).PackedValue);
        }

        /// <summary>
        /// Method for reading half precision 3 floats from a data packet
        /// </summary>
        public static Vector3 ReadDecompressVector3(PacketReader packetReader)
        {
            HalfSingle x = new HalfSingle();
            x.PackedValue = packetReader.ReadUInt16();

            HalfSingle y = new HalfSingle();
            y.PackedValue = packetReader.ReadUInt16();

            HalfSingle z = new HalfSingle();
            z.PackedValue = packetReader.ReadUInt16();

            return new Vector3(x.ToSingle(), y.ToSingle(), z.ToSingle());
        }




        /// <summary>
        /// Adds a value to a integer where value is a certain number of bits long
        /// </summary>
        public static void AddToBitfield(ref int bitfield, int bitCount, int value)
        {
            bitfield = bitfield << bitCount;
            bitfield = bitfield | value;        
        }

        /// <summary>
        /// Removes and returns a value from a integer
        /// </summary>
        public static int ReadFromBitfield(ref int bitfield, int bitCount)
        {
            int value = bitfield & ((1 << bitCount) - 1);
            bitfield = bitfield >> bitCount;
            return value;
        }

        public static void WriteBits(byte bitfield)
        {
            int[] bits = new int[8];
            for (int i = 0; i < 8; i++)
            {
                bool isValued = (bitfield & 0x1) == 1;
                bitfield >>= 1;
                bits[i] = isValued ? 1 : 0;
            }

            for (int i = 0; i < 8; i += 1)
            {
                Debug.Write(bits[7 - i]);
            }

            Debug.WriteLine(" ");
        }

        /// <summary>
        /// Rounds the 3 values in a vector to the closest 1/10
        /// </summary>
        public static Vector3 RoundVector3(Vector3 vector)
        {
            Vector3 simplifiedVector = new Vector3 
                {
                    X = (float)Math.Round(vector.X, 1), 
                    Y = (float)Math.Round(vector.Y, 1), 
                    Z = (float)Math.Round(vector.Z, 1)
                };

            return simplifiedVector;
        }




    }

}
