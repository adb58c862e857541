using Xunit;

namespace BinaryEx.Tests {
    public class EndianTests {
        [Fact]
        public void SwapEndianessReversesTheBytes() {
            Assert.Equal((ushort)0x3412, Endian.SwapEndianess((ushort)0x1234));
            Assert.Equal((short)0x3412, Endian.SwapEndianess((short)0x1234));
            Assert.Equal(0x44332211u, Endian.SwapEndianess(0x11223344u));
            Assert.Equal(0x44332211, Endian.SwapEndianess(0x11223344));
            Assert.Equal(0x0807060504030201ul, Endian.SwapEndianess(0x0102030405060708ul));
            Assert.Equal(0x0807060504030201L, Endian.SwapEndianess(0x0102030405060708L));
        }

        [Fact]
        public void SwapEndianessOfANegativeValueFillsNoSignBits() {
            Assert.Equal((short)-257, Endian.SwapEndianess((short)-2));
            Assert.Equal(unchecked((int)0xFEFFFFFF), Endian.SwapEndianess(-2));
            Assert.Equal(unchecked((long)0xFEFFFFFFFFFFFFFF), Endian.SwapEndianess(-2L));
        }
    }
}
