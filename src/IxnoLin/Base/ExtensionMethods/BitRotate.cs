using System;

namespace IxnoLin.Base.ExtensionMethods
{
    public static class BitRotate
    {
        /// <summary>Rotate _x left nBits.</summary>
        /// <param name="x"> UInt32, base on which the bit rotation will be made.</param>
        /// <returns>UInt32.</returns>
        public static UInt32 RotateLeft(this UInt32 x, int nBits)
        {
            // Masking keeps the count in 0..31, so -1 rotates left by 31, which is the same as
            // right by 1. With nBits 0, C# masks the shift count of x >> 32 to 0, so the result is
            // x | x == x.
            nBits &= 31;
            return (x << nBits) | (x >> (32 - nBits));
        }

        /// <summary>Rotate _x left nBits.</summary>
        /// <param name="x"> Int32, base on which the bit rotation will be made.</param>
        /// <returns>Int32.</returns>
        public static Int32 RotateLeft(this Int32 x, int nBits)
        {
            // Rotates on the unsigned value so the right shift brings in zeros rather than copies
            // of the sign bit. For example, -2 (0xFFFFFFFE) rotated left by 1 gives -3
            // (0xFFFFFFFD).
            return (Int32)RotateLeft((uint)x, nBits);
        }

        /// <summary>Rotate _x left nBits.</summary>
        /// <param name="x"> UInt64, base on which the bit rotation will be made.</param>
        /// <returns>UInt64.</returns>
        public static UInt64 RotateLeft(this UInt64 x, int nBits)
        {
            // Same masking as the 32-bit version, over 0..63. C# masks 64-bit shift counts to 6
            // bits, so nBits 0 returns x.
            nBits &= 63;
            return (x << nBits) | (x >> (64 - nBits));
        }

        /// <summary>Rotate _x left nBits.</summary>
        /// <param name="x"> Int64, base on which the bit rotation will be made.</param>
        /// <returns>Int64.</returns>
        public static Int64 RotateLeft(this Int64 x, int nBits)
        {
            return (Int64)RotateLeft((ulong)x, nBits);
        }

        /// <summary>Rotate _x right nBits.</summary>
        /// <param name="x"> UInt32, base on which the bit rotation will be made.</param>
        /// <returns>UInt32.</returns>
        public static UInt32 RotateRight(this UInt32 x, int nBits)
        {
            // Right rotation by n equals left rotation by 32 - n. For example, 0x00000001 rotated
            // right by 1 gives 0x80000000.
            nBits &= 31;
            return (x >> nBits) | (x << (32 - nBits));
        }

        /// <summary>Rotate _x right nBits.</summary>
        /// <param name="x"> Int32, base on which the bit rotation will be made.</param>
        /// <returns>Int32.</returns>
        public static Int32 RotateRight(this Int32 x, int nBits)
        {
            return (Int32)RotateRight((uint)x, nBits);
        }

        /// <summary>Rotate _x right nBits.</summary>
        /// <param name="x"> UInt64, base on which the bit rotation will be made.</param>
        /// <returns>UInt64.</returns>
        public static UInt64 RotateRight(this UInt64 x, int nBits)
        {
            nBits &= 63;
            return (x >> nBits) | (x << (64 - nBits));
        }

        /// <summary>Rotate _x right nBits.</summary>
        /// <param name="x"> Int64, base on which the bit rotation will be made.</param>
        /// <returns>Int64.</returns>
        public static Int64 RotateRight(this Int64 x, int nBits)
        {
            return (Int64)RotateRight((ulong)x, nBits);
        }
    }
}
