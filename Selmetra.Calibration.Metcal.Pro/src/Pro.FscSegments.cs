using System;
using System.Collections.Generic;
using Microsoft.FSharp.Core;
using System.IO;

namespace Selmetra.Calibration.Metcal
{
    public static partial class Pro
    {
        /// <summary>
        /// Yields (start offset, length) for recordCount records laid end to end from firstFscByte.
        /// Each length is read from the stream as the sequence advances, so the stream position at
        /// enumeration time matters for V3. recordCount of zero or less yields nothing.
        /// </summary>
        static private IEnumerable<Tuple<long, long>> getFscSegments(BinaryReader br, int recordCount, long firstFscByte, Versions v)
        {
            FSharpRef<long> position = new FSharpRef<long>(firstFscByte);

            IEnumerable<int> lines = Microsoft.FSharp.Core.Operators.OperatorIntrinsics.RangeInt32(0, 1, recordCount - 1);

            using (IEnumerator<int> lineEnumerator = lines.GetEnumerator())
            {
                while (lineEnumerator.MoveNext())
                {
                    long length = readFscLength(br, v);
                    long start = position.contents;
                    // Create tuple of beginning of packet & bytes length.
                    Tuple<long, long> segment = new Tuple<long, long>(start, length);

                    position.contents += length;

                    yield return segment;
                }
            }
        }

        /// <summary>
        /// Reads the code and then the type at the record start, then copies the rest of the record
        /// after the fixed header. A length smaller than the header makes the byte count negative,
        /// and a short read throws.
        /// </summary>
        private static FscBytes readFscBytes(BinaryReader br, Stream s, Versions v, long fscHeaderLength, Tuple<long, long> segment)
        {
            long start = segment.Item1;
            long length = segment.Item2;

            s.Position = start;
            uint code = readHeaderField(br, v);
            uint type = readHeaderField(br, v);

            s.Position = start + fscHeaderLength;
            int count = (int)(length - fscHeaderLength);
            byte[] body = new byte[count];
            int bytesRead = s.Read(body, 0, count);
            if (bytesRead != count)
            {
                throw new Exception($"bytesRead: {bytesRead}");
            }

            return new FscBytes(type, code, body);
        }
    }
}
