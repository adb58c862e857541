using System;
using System.IO;
using System.Runtime.InteropServices;
using Xunit;

namespace BinaryEx.Tests {
    public class BinaryExStreamTests {
        /// <summary>
        /// The bytes of the values that the read and write tests go through, in their order.
        /// </summary>
        private static readonly byte[] Sequence = {
            0x34, 0x12, 0x12, 0x34, 0xFE, 0xFF, 0xFF, 0xFE,
            0x56, 0x34, 0x12, 0x12, 0x34, 0x56, 0xFE, 0xFF, 0xFF, 0xFF, 0xFF, 0xFE,
            0x78, 0x56, 0x34, 0x12, 0x12, 0x34, 0x56, 0x78, 0xFE, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFE,
            8, 7, 6, 5, 4, 3, 2, 1, 1, 2, 3, 4, 5, 6, 7, 8,
            0xFE, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFE,
            0x00, 0x00, 0x80, 0x3F, 0x3F, 0x80, 0x00, 0x00,
            0, 0, 0, 0, 0, 0, 0xF0, 0x3F, 0x3F, 0xF0, 0, 0, 0, 0, 0, 0,
            0xFE, 0x7F,
        };

        [Fact]
        public void MixedReadsGiveTheValuesInTurnAndAdvanceThePosition() {
            MemoryStream stream = new MemoryStream(Sequence);
            Assert.Equal(0x1234, stream.ReadUInt16LE());
            Assert.Equal(0x1234, stream.ReadUInt16BE());
            Assert.Equal(-2, stream.ReadInt16LE());
            Assert.Equal(-2, stream.ReadInt16BE());
            Assert.Equal(0x123456u, stream.ReadUInt24LE());
            Assert.Equal(0x123456u, stream.ReadUInt24BE());
            Assert.Equal(-2, stream.ReadInt24LE());
            Assert.Equal(-2, stream.ReadInt24BE());
            Assert.Equal(0x12345678u, stream.ReadUInt32LE());
            Assert.Equal(0x12345678u, stream.ReadUInt32BE());
            Assert.Equal(-2, stream.ReadInt32LE());
            Assert.Equal(-2, stream.ReadInt32BE());
            Assert.Equal(0x0102030405060708ul, stream.ReadUInt64LE());
            Assert.Equal(0x0102030405060708ul, stream.ReadUInt64BE());
            Assert.Equal(-2L, stream.ReadInt64LE());
            Assert.Equal(-2L, stream.ReadInt64BE());
            Assert.Equal(1.0f, stream.ReadFloatLE());
            Assert.Equal(1.0f, stream.ReadFloatBE());
            Assert.Equal(1.0, stream.ReadDoubleLE());
            Assert.Equal(1.0, stream.ReadDoubleBE());
            Assert.Equal(-2, stream.ReadSByte());
            Assert.Equal(0x7F, BinaryExStream.ReadByte(stream));
            Assert.Equal(Sequence.Length, stream.Position);
            // An ended stream gives no value made from earlier bytes.
            Assert.Throws<EndOfStreamException>(() => stream.ReadSByte());
            Assert.Throws<EndOfStreamException>(() => new MemoryStream(Sequence, 0, 7).ReadInt64LE());
        }

        [Fact]
        public void WritesPutTheExactBytes() {
            MemoryStream stream = new MemoryStream();
            stream.WriteUInt16LE(0x1234);
            stream.WriteUInt16BE(0x1234);
            stream.WriteInt16LE(-2);
            stream.WriteInt16BE(-2);
            stream.WriteUInt24LE(0x123456);
            stream.WriteUInt24BE(0x123456);
            stream.WriteInt24LE(-2);
            stream.WriteInt24BE(-2);
            stream.WriteUInt32LE(0x12345678);
            stream.WriteUInt32BE(0x12345678);
            stream.WriteInt32LE(-2);
            stream.WriteInt32BE(-2);
            stream.WriteUInt64LE(0x0102030405060708);
            stream.WriteUInt64BE(0x0102030405060708);
            stream.WriteInt64LE(-2);
            stream.WriteInt64BE(-2);
            stream.WriteFloatLE(1.0f);
            stream.WriteFloatBE(1.0f);
            stream.WriteDoubleLE(1.0);
            stream.WriteDoubleBE(1.0);
            stream.WriteSByte(-2);
            BinaryExStream.WriteByte(stream, 0x7F);
            Assert.Equal(Sequence, stream.ToArray());
        }

        [Fact]
        public void ReadCountLEFillsElementsInHostLayoutAndReturnsAByteCount() {
            int[] source = { 1, -2, 0x12345678 };
            MemoryStream stream = new MemoryStream(MemoryMarshal.AsBytes(source.AsSpan()).ToArray());
            int[] span = new int[2];
            Assert.Equal(8, stream.ReadCountLE(span.AsSpan()));
            Assert.Equal(new[] { 1, -2 }, span);
            // Only 4 bytes are left for the 2 elements asked for.
            int[] array = new int[3];
            Assert.Equal(4, stream.ReadCountLE(array, 2));
            Assert.Equal(new[] { 0x12345678, 0, 0 }, array);
            Assert.Throws<ArgumentOutOfRangeException>(() => stream.ReadCountLE(array, 4));
        }

        [Fact]
        public void WriteCountLEWritesTheRawBytesAndClampsTheArrayCount() {
            ushort[] values = { 1, 0xFF00, 3 };
            MemoryStream stream = new MemoryStream();
            stream.WriteCountLE<ushort>(values.AsSpan());
            Assert.Equal(MemoryMarshal.AsBytes(values.AsSpan()).ToArray(), stream.ToArray());
            int[] ints = { 1, 2, 3, 4 };
            stream = new MemoryStream();
            stream.WriteCountLE(ints, 10);
            Assert.Equal(MemoryMarshal.AsBytes(ints.AsSpan()).ToArray(), stream.ToArray());
            stream.WriteCountLE(ints, -1);
            stream.WriteCountLE<int>(null!, 3);
            Assert.Equal(16, stream.Length);
        }
    }
}
