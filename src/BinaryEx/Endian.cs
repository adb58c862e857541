/*
 * Reverses the byte order of 16-, 32- and 64-bit integers using shifts and masks. Signed overloads
 * cast to the unsigned type of the same width, swap it and cast back, keeping the bit pattern. The
 * 64-bit swap reverses each 32-bit half and exchanges the halves.
 */
using System.Runtime;
using System.Runtime.CompilerServices;

namespace BinaryEx {
    public static class Endian {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [TargetedPatchingOptOut("Inline across assemplies")]
        public static short SwapEndianess(short val) {
            return (short)SwapEndianess((ushort)val);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [TargetedPatchingOptOut("Inline across assemplies")]
        public static int SwapEndianess(int val) {
            return (int)SwapEndianess((uint)val);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [TargetedPatchingOptOut("Inline across assemplies")]
        public static long SwapEndianess(long val) {
            return (long)SwapEndianess((ulong)val);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [TargetedPatchingOptOut("Inline across assemplies")]
        public static ushort SwapEndianess(ushort val) {
            // The shift happens in int, so 0x1234 becomes 0x123400 | 0x12 = 0x123412, and the
            // ushort cast drops the top byte, leaving 0x3412.
            return (ushort)((val << 8) | (val >> 8));
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [TargetedPatchingOptOut("Inline across assemplies")]
        public static uint SwapEndianess(uint val) {
            // First swaps the bytes inside each 16-bit half, then exchanges the halves: 0x11223344
            // becomes 0x22114433, then 0x44332211.
            val = ((val << 8) & 0xff00ff00) | ((val >> 8) & 0x00ff00ff);
            return (val << 16) | (val >> 16);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [TargetedPatchingOptOut("Inline across assemplies")]
        public static ulong SwapEndianess(ulong val) {
            return ((ulong)SwapEndianess((uint)val) << 32) | SwapEndianess((uint)(val >> 32));
        }
    }
}
