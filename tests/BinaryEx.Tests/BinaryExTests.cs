using System;
using Xunit;

namespace BinaryEx.Tests {
    public class BinaryExTests {
        /// <summary>
        /// Writes value at offset 1 of an array filled with 0xAA, checks its bytes and the untouched
        /// bytes on both sides, then reads it back.
        /// </summary>
        private static void AtOffset<T>(Action<byte[], int, T> write, Func<byte[], int, T> read, T value, params byte[] expected) {
            byte[] data = new byte[expected.Length + 2];
            Array.Fill(data, (byte)0xAA);
            write(data, 1, value);
            Assert.Equal(expected, data[1..^1]);
            Assert.Equal(0xAA, data[0]);
            Assert.Equal(0xAA, data[^1]);
            Assert.Equal(value, read(data, 1));
        }

        [Fact]
        public void WritesTheExactBytesAtAnOffsetAndReadsTheValueBack() {
            AtOffset<ushort>(BinaryEx.WriteUInt16LE, BinaryEx.ReadUInt16LE, 0x1234, 0x34, 0x12);
            AtOffset<ushort>(BinaryEx.WriteUInt16BE, BinaryEx.ReadUInt16BE, 0x1234, 0x12, 0x34);
            AtOffset<short>(BinaryEx.WriteInt16LE, BinaryEx.ReadInt16LE, -2, 0xFE, 0xFF);
            AtOffset<short>(BinaryEx.WriteInt16BE, BinaryEx.ReadInt16BE, -2, 0xFF, 0xFE);
            AtOffset<uint>(BinaryEx.WriteUInt24LE, BinaryEx.ReadUInt24LE, 0x123456, 0x56, 0x34, 0x12);
            AtOffset<uint>(BinaryEx.WriteUInt24BE, BinaryEx.ReadUInt24BE, 0x123456, 0x12, 0x34, 0x56);
            AtOffset<int>(BinaryEx.WriteInt24LE, BinaryEx.ReadInt24LE, -2, 0xFE, 0xFF, 0xFF);
            AtOffset<int>(BinaryEx.WriteInt24BE, BinaryEx.ReadInt24BE, -2, 0xFF, 0xFF, 0xFE);
            AtOffset<uint>(BinaryEx.WriteUInt32LE, BinaryEx.ReadUInt32LE, 0x12345678, 0x78, 0x56, 0x34, 0x12);
            AtOffset<uint>(BinaryEx.WriteUInt32BE, BinaryEx.ReadUInt32BE, 0x12345678, 0x12, 0x34, 0x56, 0x78);
            AtOffset<int>(BinaryEx.WriteInt32LE, BinaryEx.ReadInt32LE, -2, 0xFE, 0xFF, 0xFF, 0xFF);
            AtOffset<int>(BinaryEx.WriteInt32BE, BinaryEx.ReadInt32BE, -2, 0xFF, 0xFF, 0xFF, 0xFE);
            AtOffset<ulong>(BinaryEx.WriteUInt64LE, BinaryEx.ReadUInt64LE, 0x0102030405060708, 8, 7, 6, 5, 4, 3, 2, 1);
            AtOffset<ulong>(BinaryEx.WriteUInt64BE, BinaryEx.ReadUInt64BE, 0x0102030405060708, 1, 2, 3, 4, 5, 6, 7, 8);
            AtOffset<long>(BinaryEx.WriteInt64LE, BinaryEx.ReadInt64LE, -2, 0xFE, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF);
            AtOffset<long>(BinaryEx.WriteInt64BE, BinaryEx.ReadInt64BE, -2, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFE);
            AtOffset<float>(BinaryEx.WriteFloatLE, BinaryEx.ReadFloatLE, 1.0f, 0x00, 0x00, 0x80, 0x3F);
            AtOffset<float>(BinaryEx.WriteFloatBE, BinaryEx.ReadFloatBE, 1.0f, 0x3F, 0x80, 0x00, 0x00);
            AtOffset<double>(BinaryEx.WriteDoubleLE, BinaryEx.ReadDoubleLE, 1.0, 0, 0, 0, 0, 0, 0, 0xF0, 0x3F);
            AtOffset<double>(BinaryEx.WriteDoubleBE, BinaryEx.ReadDoubleBE, 1.0, 0x3F, 0xF0, 0, 0, 0, 0, 0, 0);
            Assert.Equal(-2, BinaryEx.ReadSByte(new byte[] { 0, 0xFE }, 1));
            Assert.Equal(0xFE, BinaryEx.ReadByte(new byte[] { 0, 0xFE }, 1));
        }

        [Fact]
        public void Int24SignExtendsFromBit23AndWritesTheLow24Bits() {
            Assert.Equal(-1, BinaryEx.ReadInt24LE(new byte[] { 0xFF, 0xFF, 0xFF }, 0));
            Assert.Equal(-8388608, BinaryEx.ReadInt24LE(new byte[] { 0x00, 0x00, 0x80 }, 0));
            Assert.Equal(8388607, BinaryEx.ReadInt24LE(new byte[] { 0xFF, 0xFF, 0x7F }, 0));
            Assert.Equal(-8388608, BinaryEx.ReadInt24BE(new byte[] { 0x80, 0x00, 0x00 }, 0));
            Assert.Equal(8388607, BinaryEx.ReadInt24BE(new byte[] { 0x7F, 0xFF, 0xFF }, 0));
            byte[] data = new byte[3];
            BinaryEx.WriteUInt24LE(data, 0, 0x12345678);
            Assert.Equal(new byte[] { 0x78, 0x56, 0x34 }, data);
            BinaryEx.WriteInt24BE(data, 0, 0x12345678);
            Assert.Equal(new byte[] { 0x34, 0x56, 0x78 }, data);
        }

        [Fact]
        public void AValueThatRunsPastTheEndOfTheArrayThrows() {
            byte[] data = new byte[4];
            Assert.ThrowsAny<SystemException>(() => BinaryEx.ReadUInt32LE(data, 1));
            Assert.ThrowsAny<SystemException>(() => BinaryEx.WriteUInt64BE(data, 0, 1));
            Assert.ThrowsAny<SystemException>(() => BinaryEx.ReadUInt24BE(data, 2));
        }
    }
}
