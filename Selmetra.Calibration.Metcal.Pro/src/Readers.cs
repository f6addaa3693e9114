using System.Collections.Generic;
using System.IO;
using System.Text;
using Microsoft.FSharp.Core;

namespace Selmetra.Calibration.Metcal
{
    public static partial class Pro
    {
        // Codes of the header (type 4) records, numbered in the order a procedure header lists them:
        // INSTRUMENT, DATE, AUTHOR, REVISION.
        internal const uint InstrumentCode = 1u;
        internal const uint RevisionCode = 4u;

        /// <summary>Reads one field of a record header: 32 bits in V3 (24-byte header), 16 bits otherwise.</summary>
        internal static uint readHeaderField(BinaryReader br, Versions v)
        {
            return v.IsV3 ? br.ReadUInt32() : br.ReadUInt16();
        }

        internal static bool isInstrumentLine(FscBytes fsc)
        {
            return fsc.Type == 4u && fsc.Code == InstrumentCode;
        }

        internal static bool isRevision(FscBytes fsc)
        {
            return fsc.Type == 4u && fsc.Code == RevisionCode;
        }
    }

    internal static class IO
    {
        internal static readonly Encoding encodingAscii = Encoding.ASCII;

        internal static void seekSkip(BinaryReader br, long count)
        {
            br.BaseStream.Seek(count, SeekOrigin.Current);
        }
    }

    public static partial class Pkm
    {
        /// <summary>Reads the packaged files whose path the filter accepts, each into its own stream.</summary>
        public static IEnumerable<FileInPkm> read(BinaryReader br, FSharpFunc<string, bool> filter)
        {
            var files = new List<FileInPkm>();
            foreach (var info in fileInfos(br))
            {
                if (!filter.Invoke(info.Item1))
                    continue;
                br.BaseStream.Position = info.Item3;
                files.Add(new FileInPkm(info.Item1, new MemoryStream(br.ReadBytes((int)info.Item2))));
            }
            return files;
        }
    }
}
