using System;
using System.Collections.Generic;
using System.Linq;

namespace Selmetra.Calibration.Metcal.Helpers
{
    /// <summary>
    /// General-purpose extension methods.
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>
        /// Gets indexes of all matching bytes in a byte array.
        /// </summary>
        /// <param name="buffer">Buffer to search.</param>
        /// <param name="pattern">Pattern to search.</param>
        /// <param name="startIndex">Index to start the search.</param>
        /// <returns>List of indexes.</returns>
        public static List<int> IndexOfSequence(this byte[] buffer, byte[] pattern, int startIndex)
        {
            List<int> positions = new List<int>();
            // pattern[0] is read without a length check, so an empty pattern throws. Only
            // candidates that start with the first byte are compared in full.
            int i = Array.IndexOf(buffer, pattern[0], startIndex);

            // Stops once a full pattern can no longer fit. For a 10-byte buffer and a 3-byte
            // pattern, the last candidate index is 7.
            while (i >= 0 && i <= buffer.Length - pattern.Length)
            {
                byte[] segment = new byte[pattern.Length];
                Buffer.BlockCopy(buffer, i, segment, 0, pattern.Length);

                if (segment.SequenceEqual(pattern))
                    positions.Add(i);

                // Advances by one byte, so overlapping matches are reported. Pattern "AA" in "AAA"
                // gives 0 and 1.
                i = Array.IndexOf(buffer, pattern[0], i + 1);
            }

            return positions;
        }
    }
}
