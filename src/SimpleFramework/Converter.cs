/*
 * Converts numbers between the host's byte order and big-endian or little-endian order.
 * BitConverter.IsLittleEndian decides whether the bytes need reversing. Each GetBigEndian overload
 * swaps only on a little-endian host, and each GetLittleEndian overload swaps only on a big-endian
 * host, so on any host one of the two families returns its input unchanged. Integer types are
 * swapped with shifts and masks, while double and float reverse the array from
 * BitConverter.GetBytes and read it back.
 */
using System.Linq;
using System.Text;
using System;

namespace SimpleFramework {
    /// <summary>
    /// 转换工具。字节倒序
    /// </summary>
    public class Converter {

        /// <summary>
        /// On a little-endian host, for example, 0x12345678 comes back as 0x78563412, and calling
        /// the method again restores 0x12345678.
        /// </summary>
        public static int GetBigEndian(int value) {
            if (BitConverter.IsLittleEndian) {
                return swapByteOrder(value);
            }
            return value;
        }

        public static ushort GetBigEndian(ushort value) {
            if (BitConverter.IsLittleEndian) {
                return swapByteOrder(value);
            }
            return value;
        }

        public static uint GetBigEndian(uint value) {
            if (BitConverter.IsLittleEndian) {
                return swapByteOrder(value);
            }
            return value;
        }

        public static long GetBigEndian(long value) {
            if (BitConverter.IsLittleEndian) {
                return swapByteOrder(value);
            }
            return value;
        }

        public static double GetBigEndian(double value) {
            if (BitConverter.IsLittleEndian) {
                return swapByteOrder(value);
            }
            return value;
        }

        /// <summary>
        /// Float has no private swap overload, so the byte reversal is done inline here, the same
        /// way as in the double swap.
        /// </summary>
        public static float GetBigEndian(float value) {
            if (BitConverter.IsLittleEndian) {
                byte[] inArray = BitConverter.GetBytes(value);
                Array.Reverse(inArray, 0, inArray.Length);
                return BitConverter.ToSingle(inArray, 0);
            }
            return value;
        }

        public static int GetLittleEndian(int value) {
            if (BitConverter.IsLittleEndian) {
                return value;
            }
            return swapByteOrder(value);
        }

        public static uint GetLittleEndian(uint value) {
            if (BitConverter.IsLittleEndian) {
                return value;
            }
            return swapByteOrder(value);
        }

        public static ushort GetLittleEndian(ushort value) {
            if (BitConverter.IsLittleEndian) {
                return value;
            }
            return swapByteOrder(value);
        }

        public static double GetLittleEndian(double value) {
            if (BitConverter.IsLittleEndian) {
                return value;
            }
            return swapByteOrder(value);
        }
        //swap bytes in a 32-bit value
        private static int swapByteOrder(int value) {
            int returnValue;
            // Each term moves one byte to its mirrored position. The 0xFF mask on the first term
            // also removes the copies of the sign bit that >> brings in for negative values.
            // Example: 0x12345678 gives 0x78 | 0x5600 | 0x340000 | 0x12000000 = 0x78563412.
            returnValue = (int)((0xFF & (value >> 24)) |
                                (0xFF00 & (value >> 8)) |
                                (0xFF0000 & (value << 8)) |
                                (0xFF000000 & (value << 24)));
            return returnValue;
        }

        private static long swapByteOrder(long value) {
            unchecked {
                ulong x = (ulong)value;
                // The value is shifted as ulong, so right shifts bring in zeros. The eight masked
                // terms mirror the bytes, with byte 0 swapping with byte 7, byte 1 with byte 6,
                // and so on.
                ulong y =
                 0x00000000000000FF & (x >> 56) |
                 0x000000000000FF00 & (x >> 40) |
                 0x0000000000FF0000 & (x >> 24) |
                 0x00000000FF000000 & (x >> 8) |
                 0x000000FF00000000 & (x << 8) |
                 0x0000FF0000000000 & (x << 24) |
                 0x00FF000000000000 & (x << 40) |
                 0xFF00000000000000 & (x << 56);
                return (long)y;
            }
        }
        //swap bytes in 16 bit value
        private static ushort swapByteOrder(ushort value) {
            // Example: 0x1234 gives 0x12 | 0x3400 = 0x3412.
            return (ushort)((0xFF & (value >> 8)) |
                            (0xFF00 & (value << 8)));
        }

        //swap bytes in 32 bit value
        private static uint swapByteOrder(uint value) {
            unchecked {
                uint returnValue;
                returnValue = 0xFF & (value >> 24) |
                         0xFF00 & (value >> 8) |
                         0xFF0000 & (value << 8) |
                         0xFF000000 & (value << 24);
                return returnValue;
            }
        }
        //swap Bytes in a double
        private static double swapByteOrder(double value) {
            // Reversing all eight bytes of the IEEE 754 representation mirrors the byte order
            // without doing any arithmetic on the value.
            byte[] inArray = BitConverter.GetBytes(value);
            Array.Reverse(inArray, 0, inArray.Length);
            return BitConverter.ToDouble(inArray, 0);
        }
    }
}
