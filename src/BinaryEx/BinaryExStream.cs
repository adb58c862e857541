/*
 * Extension methods on Stream that read and write fixed-size integers and floating-point values in
 * little- or big-endian order, plus bulk copies of unmanaged spans and arrays. Each fixed-size
 * read pulls exactly the value's width into a per-thread 8-byte scratch buffer with ReadExactly
 * and hands it to the matching BinaryEx decoder at offset 0. Each write runs the BinaryEx encoder
 * into that same buffer and then writes that many bytes. EnsureScratch creates the buffer the
 * first time a thread needs it and reuses it afterwards, so this class allocates no array per
 * value. Single-byte writes and the bulk methods skip the buffer and go straight to the stream.
 */
using System;
using System.IO;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace BinaryEx {
    public static class BinaryExStream {

        /// <summary>
        /// One buffer per thread, sized 8 bytes because the widest fixed-size values handled here
        /// (long, ulong, double) take 8. ThreadStatic gives each thread its own copy, so calls on
        /// different threads do not overwrite each other's bytes. A field initializer would only
        /// run for the first thread, which is why allocation is left to EnsureScratch.
        /// </summary>
        [ThreadStatic]
        private static byte[]? scratchData;

        /// <summary>
        /// ReadExactly blocks until all 3 bytes arrive and throws EndOfStreamException if the
        /// stream ends first, so a value is never built from bytes left over from an earlier call.
        /// Only indexes 0 to 2 are refilled, and the decoder is pointed at offset 0 where they sit.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [TargetedPatchingOptOut("Inline across assemplies")]
        public static uint ReadUInt24LE(this Stream data) {
            byte[] scratch = EnsureScratch();
            data.ReadExactly(scratch, 0, 3);
            return BinaryEx.ReadUInt24LE(scratch, 0);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [TargetedPatchingOptOut("Inline across assemplies")]
        public static uint ReadUInt24BE(this Stream data) {
            byte[] scratch = EnsureScratch();
            data.ReadExactly(scratch, 0, 3);
            return BinaryEx.ReadUInt24BE(scratch, 0);
        }
        /// <summary>
        /// The signed 24-bit form consumes the same 3 bytes as the unsigned one; turning them into
        /// an int is left entirely to BinaryEx.ReadInt24LE.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [TargetedPatchingOptOut("Inline across assemplies")]
        public static int ReadInt24LE(this Stream data) {
            byte[] scratch = EnsureScratch();
            data.ReadExactly(scratch, 0, 3);
            return BinaryEx.ReadInt24LE(scratch, 0);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [TargetedPatchingOptOut("Inline across assemplies")]
        public static int ReadInt24BE(this Stream data) {
            byte[] scratch = EnsureScratch();
            data.ReadExactly(scratch, 0, 3);
            return BinaryEx.ReadInt24BE(scratch, 0);
        }
        /// <summary>
        /// 8-byte reads fill the whole scratch buffer; this reader, together with the other 64-bit
        /// and double readers, sets the buffer's minimum size.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [TargetedPatchingOptOut("Inline across assemplies")]
        public static long ReadInt64LE(this Stream data) {
            byte[] scratch = EnsureScratch();
            data.ReadExactly(scratch, 0, 8);
            return BinaryEx.ReadInt64LE(scratch, 0);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [TargetedPatchingOptOut("Inline across assemplies")]
        public static long ReadInt64BE(this Stream data) {
            byte[] scratch = EnsureScratch();
            data.ReadExactly(scratch, 0, 8);
            return BinaryEx.ReadInt64BE(scratch, 0);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [TargetedPatchingOptOut("Inline across assemplies")]
        public static int ReadInt32LE(this Stream data) {
            byte[] scratch = EnsureScratch();
            data.ReadExactly(scratch, 0, 4);
            return BinaryEx.ReadInt32LE(scratch, 0);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [TargetedPatchingOptOut("Inline across assemplies")]
        public static int ReadInt32BE(this Stream data) {
            byte[] scratch = EnsureScratch();
            data.ReadExactly(scratch, 0, 4);
            return BinaryEx.ReadInt32BE(scratch, 0);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [TargetedPatchingOptOut("Inline across assemplies")]
        public static short ReadInt16LE(this Stream data) {
            byte[] scratch = EnsureScratch();
            data.ReadExactly(scratch, 0, 2);
            return BinaryEx.ReadInt16LE(scratch, 0);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [TargetedPatchingOptOut("Inline across assemplies")]
        public static short ReadInt16BE(this Stream data) {
            byte[] scratch = EnsureScratch();
            data.ReadExactly(scratch, 0, 2);
            return BinaryEx.ReadInt16BE(scratch, 0);
        }
        /// <summary>
        /// A single byte still goes through the scratch buffer and ReadExactly, so end of stream
        /// throws EndOfStreamException rather than producing a value.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [TargetedPatchingOptOut("Inline across assemplies")]
        public static sbyte ReadSByte(this Stream data) {
            byte[] scratch = EnsureScratch();
            data.ReadExactly(scratch, 0, 1);
            return BinaryEx.ReadSByte(scratch, 0);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [TargetedPatchingOptOut("Inline across assemplies")]
        public static ulong ReadUInt64LE(this Stream data) {
            byte[] scratch = EnsureScratch();
            data.ReadExactly(scratch, 0, 8);
            return BinaryEx.ReadUInt64LE(scratch, 0);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [TargetedPatchingOptOut("Inline across assemplies")]
        public static ulong ReadUInt64BE(this Stream data) {
            byte[] scratch = EnsureScratch();
            data.ReadExactly(scratch, 0, 8);
            return BinaryEx.ReadUInt64BE(scratch, 0);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [TargetedPatchingOptOut("Inline across assemplies")]
        public static uint ReadUInt32LE(this Stream data) {
            byte[] scratch = EnsureScratch();
            data.ReadExactly(scratch, 0, 4);
            return BinaryEx.ReadUInt32LE(scratch, 0);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [TargetedPatchingOptOut("Inline across assemplies")]
        public static uint ReadUInt32BE(this Stream data) {
            byte[] scratch = EnsureScratch();
            data.ReadExactly(scratch, 0, 4);
            return BinaryEx.ReadUInt32BE(scratch, 0);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [TargetedPatchingOptOut("Inline across assemplies")]
        public static ushort ReadUInt16LE(this Stream data) {
            byte[] scratch = EnsureScratch();
            data.ReadExactly(scratch, 0, 2);
            return BinaryEx.ReadUInt16LE(scratch, 0);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [TargetedPatchingOptOut("Inline across assemplies")]
        public static ushort ReadUInt16BE(this Stream data) {
            byte[] scratch = EnsureScratch();
            data.ReadExactly(scratch, 0, 2);
            return BinaryEx.ReadUInt16BE(scratch, 0);
        }
        /// <summary>
        /// The stream only supplies 4 raw bytes here; turning them into a float is done by
        /// BinaryEx.ReadFloatLE.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [TargetedPatchingOptOut("Inline across assemplies")]
        public static float ReadFloatLE(this Stream data) {
            byte[] scratch = EnsureScratch();
            data.ReadExactly(scratch, 0, 4);
            return BinaryEx.ReadFloatLE(scratch, 0);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [TargetedPatchingOptOut("Inline across assemplies")]
        public static float ReadFloatBE(this Stream data) {
            byte[] scratch = EnsureScratch();
            data.ReadExactly(scratch, 0, 4);
            return BinaryEx.ReadFloatBE(scratch, 0);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [TargetedPatchingOptOut("Inline across assemplies")]
        public static double ReadDoubleLE(this Stream data) {
            byte[] scratch = EnsureScratch();
            data.ReadExactly(scratch, 0, 8);
            return BinaryEx.ReadDoubleLE(scratch, 0);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [TargetedPatchingOptOut("Inline across assemplies")]
        public static double ReadDoubleBE(this Stream data) {
            byte[] scratch = EnsureScratch();
            data.ReadExactly(scratch, 0, 8);
            return BinaryEx.ReadDoubleBE(scratch, 0);
        }
        /// <summary>
        /// Instance methods win over extension methods during binding, so data.ReadByte() on a
        /// Stream calls Stream.ReadByte and returns an int, with -1 at end of stream. This version
        /// is reached only as BinaryExStream.ReadByte(data), and it throws at end of stream
        /// instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [TargetedPatchingOptOut("Inline across assemplies")]
        public static byte ReadByte(this Stream data) {
            byte[] scratch = EnsureScratch();
            data.ReadExactly(scratch, 0, 1);
            return BinaryEx.ReadByte(scratch, 0);
        }
        /// <summary>
        /// Reinterprets the span of T as its raw in-memory bytes and fills them with one
        /// Stream.Read call, swapping no bytes per element. The result counts bytes, not elements,
        /// and Read may stop early. For a Span&lt;int&gt; of 4 elements, 16 bytes are requested; a
        /// return of 10 means two whole ints plus half of the third were filled. A return of 0
        /// means end of stream or an empty span.
        /// </summary>
        public static int ReadCountLE<T>(this Stream data, Span<T> output) where T : unmanaged {
            Span<byte> asBinary = MemoryMarshal.AsBytes(output);
            return data.Read(asBinary);
        }
        /// <summary>
        /// Limits the transfer to the first count elements before reinterpreting them as bytes.
        /// AsSpan throws ArgumentOutOfRangeException when count is negative or larger than the
        /// array. The return value is again a byte count, with the same partial reads as the span
        /// overload.
        /// </summary>
        public static int ReadCountLE<T>(this Stream data, T[] output, int count) where T : unmanaged {
            Span<byte> asBin = MemoryMarshal.AsBytes(output.AsSpan(0, count));
            return data.Read(asBin);
        }
        /// <summary>
        /// Reads the field once into a local, so the null test and the return use the same
        /// reference. A caller owns the buffer only between filling it and consuming it within one
        /// call, because the next read or write on the same thread overwrites it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [TargetedPatchingOptOut("Inline across assemplies")]
        private static byte[] EnsureScratch() {
            byte[]? scratch = scratchData;
            if (scratch is null) {
                scratch = scratchData = new byte[8];
            }
            return scratch;
        }

        /// <summary>
        /// The encoder must run before Write: Write sends bytes 0 to 2 of the buffer as they stand,
        /// so swapping the two steps would send whatever the previous call left there.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [TargetedPatchingOptOut("Inline across assemplies")]
        public static void WriteInt24BE(this Stream data, int value) {
            byte[] scratch = EnsureScratch();
            BinaryEx.WriteInt24BE(scratch, 0, value);
            data.Write(scratch, 0, 3);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [TargetedPatchingOptOut("Inline across assemplies")]
        public static void WriteInt24LE(this Stream data, int value) {
            byte[] scratch = EnsureScratch();
            BinaryEx.WriteInt24LE(scratch, 0, value);
            data.Write(scratch, 0, 3);
        }
        /// <summary>
        /// 64-bit writes use all 8 scratch bytes. Like every fixed-size writer here, the Write call
        /// sends only the value's width, starting at offset 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [TargetedPatchingOptOut("Inline across assemplies")]
        public static void WriteInt64BE(this Stream data, long value) {
            byte[] scratch = EnsureScratch();
            BinaryEx.WriteInt64BE(scratch, 0, value);
            data.Write(scratch, 0, 8);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [TargetedPatchingOptOut("Inline across assemplies")]
        public static void WriteInt64LE(this Stream data, long value) {
            byte[] scratch = EnsureScratch();
            BinaryEx.WriteInt64LE(scratch, 0, value);
            data.Write(scratch, 0, 8);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [TargetedPatchingOptOut("Inline across assemplies")]
        public static void WriteInt32BE(this Stream data, int value) {
            byte[] scratch = EnsureScratch();
            BinaryEx.WriteInt32BE(scratch, 0, value);
            data.Write(scratch, 0, 4);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [TargetedPatchingOptOut("Inline across assemplies")]
        public static void WriteInt32LE(this Stream data, int value) {
            byte[] scratch = EnsureScratch();
            BinaryEx.WriteInt32LE(scratch, 0, value);
            data.Write(scratch, 0, 4);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [TargetedPatchingOptOut("Inline across assemplies")]
        public static void WriteInt16BE(this Stream data, short value) {
            byte[] scratch = EnsureScratch();
            BinaryEx.WriteInt16BE(scratch, 0, value);
            data.Write(scratch, 0, 2);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [TargetedPatchingOptOut("Inline across assemplies")]
        public static void WriteInt16LE(this Stream data, short value) {
            byte[] scratch = EnsureScratch();
            BinaryEx.WriteInt16LE(scratch, 0, value);
            data.Write(scratch, 0, 2);
        }
        /// <summary>
        /// No buffer is needed. The cast keeps the same 8 bits, so -1 is written as 0xFF and -128
        /// as 0x80.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [TargetedPatchingOptOut("Inline across assemplies")]
        public static void WriteSByte(this Stream data, sbyte value) {
            data.WriteByte((byte)value);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [TargetedPatchingOptOut("Inline across assemplies")]
        public static void WriteUInt24BE(this Stream data, uint value) {
            byte[] scratch = EnsureScratch();
            BinaryEx.WriteUInt24BE(scratch, 0, value);
            data.Write(scratch, 0, 3);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [TargetedPatchingOptOut("Inline across assemplies")]
        public static void WriteUInt24LE(this Stream data, uint value) {
            byte[] scratch = EnsureScratch();
            BinaryEx.WriteUInt24LE(scratch, 0, value);
            data.Write(scratch, 0, 3);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [TargetedPatchingOptOut("Inline across assemplies")]
        public static void WriteUInt64BE(this Stream data, ulong value) {
            byte[] scratch = EnsureScratch();
            BinaryEx.WriteUInt64BE(scratch, 0, value);
            data.Write(scratch, 0, 8);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [TargetedPatchingOptOut("Inline across assemplies")]
        public static void WriteUInt64LE(this Stream data, ulong value) {
            byte[] scratch = EnsureScratch();
            BinaryEx.WriteUInt64LE(scratch, 0, value);
            data.Write(scratch, 0, 8);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [TargetedPatchingOptOut("Inline across assemplies")]
        public static void WriteUInt32BE(this Stream data, uint value) {
            byte[] scratch = EnsureScratch();
            BinaryEx.WriteUInt32BE(scratch, 0, value);
            data.Write(scratch, 0, 4);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [TargetedPatchingOptOut("Inline across assemplies")]
        public static void WriteUInt32LE(this Stream data, uint value) {
            byte[] scratch = EnsureScratch();
            BinaryEx.WriteUInt32LE(scratch, 0, value);
            data.Write(scratch, 0, 4);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [TargetedPatchingOptOut("Inline across assemplies")]
        public static void WriteUInt16BE(this Stream data, ushort value) {
            byte[] scratch = EnsureScratch();
            BinaryEx.WriteUInt16BE(scratch, 0, value);
            data.Write(scratch, 0, 2);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [TargetedPatchingOptOut("Inline across assemplies")]
        public static void WriteUInt16LE(this Stream data, ushort value) {
            byte[] scratch = EnsureScratch();
            BinaryEx.WriteUInt16LE(scratch, 0, value);
            data.Write(scratch, 0, 2);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [TargetedPatchingOptOut("Inline across assemplies")]
        public static void WriteFloatBE(this Stream data, float value) {
            byte[] scratch = EnsureScratch();
            BinaryEx.WriteFloatBE(scratch, 0, value);
            data.Write(scratch, 0, 4);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [TargetedPatchingOptOut("Inline across assemplies")]
        public static void WriteFloatLE(this Stream data, float value) {
            byte[] scratch = EnsureScratch();
            BinaryEx.WriteFloatLE(scratch, 0, value);
            data.Write(scratch, 0, 4);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [TargetedPatchingOptOut("Inline across assemplies")]
        public static void WriteDoubleBE(this Stream data, double value) {
            byte[] scratch = EnsureScratch();
            BinaryEx.WriteDoubleBE(scratch, 0, value);
            data.Write(scratch, 0, 8);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [TargetedPatchingOptOut("Inline across assemplies")]
        public static void WriteDoubleLE(this Stream data, double value) {
            byte[] scratch = EnsureScratch();
            BinaryEx.WriteDoubleLE(scratch, 0, value);
            data.Write(scratch, 0, 8);
        }
        /// <summary>
        /// Stream has an instance WriteByte(byte) with the same shape, and instance methods win
        /// during binding. So both a caller's data.WriteByte(x) and the call inside here reach
        /// Stream.WriteByte and do not recurse into this method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [TargetedPatchingOptOut("Inline across assemplies")]
        public static void WriteByte(this Stream data, byte value) {
            data.WriteByte(value);
        }
        /// <summary>
        /// Writes the raw in-memory bytes of every element in one Write call, with no byte
        /// swapping. A ReadOnlySpan&lt;long&gt; of 3 elements sends 24 bytes, and an empty span
        /// writes nothing.
        /// </summary>
        public static void WriteCountLE<T>(this Stream data, ReadOnlySpan<T> input) where T : unmanaged {
            ReadOnlySpan<byte> asBinary = MemoryMarshal.AsBytes(input);
            data.Write(asBinary);
        }
        /// <summary>
        /// count is clamped to the range 0 to the array length before slicing, so out-of-range
        /// counts shrink instead of throwing. For an int[4], count 10 writes 4 elements (16 bytes)
        /// and count -2 writes nothing. A null array gives an upper bound of 0 and a zero-length
        /// slice, so nothing is written.
        /// </summary>
        public static void WriteCountLE<T>(this Stream data, T[] input, int count) where T : unmanaged {
            Span<byte> asBin = MemoryMarshal.AsBytes(input.AsSpan(0, Math.Clamp(count, 0, input?.Length ?? 0)));
            data.Write(asBin);
        }
    }
}
