/*
 * Tests engine tools: vector packing into packets and single bytes, rounding, the game-time
 * performance timer, and bit printing captured from Trace.
 */
using System;
using System.Diagnostics;
using System.IO;
using Engine.Tools;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Net;
using Xunit;

namespace Tests
{
    public class ToolsTests
    {
        [Fact]
        public void VectorsSurviveBeingPackedIntoPackets()
        {
            PacketWriter writer = new PacketWriter();
            ALNOVIAMath.CompressSendVector3(new Vector3(1.5f, -2.25f, 100), writer);
            // Six bytes for three components means two bytes each.
            Assert.Equal(6, writer.ToArray().Length);
            Assert.Equal(new Vector3(1.5f, -2.25f, 100), ALNOVIAMath.ReadDecompressVector3(new PacketReader(writer.ToArray())));

            Vector2 unpacked = ALNOVIAMath.ByteToVector2(ALNOVIAMath.Vector2ToByte(new Vector2(-1, 0.5f)));
            Assert.Equal(-1, unpacked.X);
            // Packing into a byte may lose up to 2/16 of Y, and only downward.
            Assert.InRange(unpacked.Y, 0.5f - 2f / 16, 0.5f);
            // Each component rounds to one decimal: 1.23 to 1.2, -3.46 to -3.5, 0.04 to 0.
            Assert.Equal(new Vector3(1.2f, -3.5f, 0), ALNOVIAMath.RoundVector3(new Vector3(1.23f, -3.46f, 0.04f)));
        }

        [Fact]
        public void PerformanceTimesWholeMillisecondsOfGameTime()
        {
            Engine.Engine.GameTime = new GameTime(TimeSpan.FromMilliseconds(1000.4), TimeSpan.Zero);
            Performance.StartTimer();
            Engine.Engine.GameTime = new GameTime(TimeSpan.FromMilliseconds(1016.9), TimeSpan.Zero);
            Performance.EndTimer();
            // 16.5 ms passed, but 16 is expected: whole milliseconds, 1016 minus 1000.
            Assert.Equal(TimeSpan.FromMilliseconds(16), Performance.DeltaTime);
        }

        [Fact]
        public void WriteBitsWritesTheByteMostSignificantBitFirst()
        {
            StringWriter output = new StringWriter();
            TextWriterTraceListener listener = new TextWriterTraceListener(output);
            Trace.Listeners.Add(listener);
            try
            {
                ALNOVIAMath.WriteBits(0x0F);
            }
            finally
            {
                // Removed in finally so the listener never captures later tests' output, even if
                // WriteBits throws.
                Trace.Listeners.Remove(listener);
            }
            // 0x0F prints high bit first as 00001111, then a space and a newline.
            Assert.Equal("00001111 " + Environment.NewLine, output.ToString());
        }
    }
}
