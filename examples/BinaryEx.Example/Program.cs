using System;
using System.IO;

namespace BinaryEx.Example {
    /// <summary>
    /// Writes a few values to a MemoryStream, prints its bytes, then reads the values back.
    /// </summary>
    public static class Program {
        public static void Main() {
            MemoryStream stream = new MemoryStream();
            stream.WriteUInt16BE(0x1234);
            stream.WriteInt32LE(-2);
            stream.WriteInt24BE(-8388608);
            stream.WriteDoubleLE(1.5);
            stream.WriteCountLE(new[] { 1, 2, 3 }, 3);
            Console.WriteLine("Bytes:    " + BitConverter.ToString(stream.ToArray()));

            stream.Position = 0;
            Console.WriteLine("UInt16BE: 0x" + stream.ReadUInt16BE().ToString("X4"));
            Console.WriteLine("Int32LE:  " + stream.ReadInt32LE());
            Console.WriteLine("Int24BE:  " + stream.ReadInt24BE());
            Console.WriteLine("DoubleLE: " + stream.ReadDoubleLE());
            int[] values = new int[3];
            int read = stream.ReadCountLE(values, values.Length);
            Console.WriteLine("Ints:     " + string.Join(", ", values) + " (" + read + " bytes)");

            Console.WriteLine("SwapEndianess(0x11223344): 0x" + Endian.SwapEndianess(0x11223344u).ToString("X8"));
        }
    }
}
