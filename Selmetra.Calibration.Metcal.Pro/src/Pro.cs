/*
 * Reads a binary .pro file through a BinaryReader and turns its fixed-layout records into FscBytes
 * values. readVersion checks a leading marker byte and maps a version byte to one of three
 * Versions cases. read then checks a status byte, sums two record counts, picks a start offset and
 * header size for that version, builds the list of (start, length) segments and maps each one to a
 * record by seeking into the stream. readHeader, readInstrumentLines and readRevision take the
 * leading run of records whose Type is 4 and then filter, decode or parse them, while parseUut and
 * parseVersion work on the decoded text. FscBytes and Versions compare, hash and order by value.
 */
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace Selmetra.Calibration.Metcal
{
    public static partial class Pro
    {
        /// <summary>
        /// Seeks absolutely, so it works wherever the stream stands, and leaves the position just
        /// past offset 12. A first byte other than 26, or a version byte other than 8, 9 or 10,
        /// throws.
        /// </summary>
        public static Versions readVersion(BinaryReader br)
        {
            Stream s = br.BaseStream;

            s.Position = 0L;                    // Seek start of file.
            var b = br.ReadByte();              // Compare first byte.
            if (b != 26)
            {
                var msg = $"invalid first bytes of .pro: {b}";
                throw new Exception(msg);
            }

            const int versionOffset = 12;
            s.Position = versionOffset; // Seek last byte of pro version.
            var version = br.ReadByte();
            switch (version)                    // Compare last byte.
            {
                case 8:
                    return Versions.V1;
                case 9:
                    return Versions.V2;
                case 10:
                    return Versions.V3;
                default:
                    {
                        var msg = $"version not recognized: {version}";
                        throw new Exception(msg);
                    }
            }
        }
        /// <summary>
        /// V3 records, whose Tag is 2, carry their own 16-bit length and advance the reader by two
        /// bytes. Every other version uses a fixed 92-byte record and reads nothing.
        /// </summary>
        internal static long readFscLength(BinaryReader br, Versions proVersion)
        {
            // A V3 call consumes two bytes, so successive calls must run with no other reads
            // between them; read arranges this by collecting every segment before any record body
            // is read.
            switch (proVersion.Tag)
            {
                case 2:
                    return br.ReadUInt16();
                default:
                    return 92L;
            }
        }
        /// <summary>
        /// Offsets and lengths are computed before this returns, but each record body is read only
        /// when the result is enumerated. br must therefore stay open and unused elsewhere until
        /// then, and enumerating twice reads the stream twice.
        /// </summary>
        public static IEnumerable<FscBytes> read(BinaryReader br)
        {
            Stream s = br.BaseStream;

            s.Position = 0L;                    // Seek start of file.
            const long statusOffset = 13;
            Versions v = readVersion(br);

            byte c;
            s.Position = statusOffset;
            c = br.ReadByte();

            string msg;
            if (c != 18)
            {
                msg = string.Format("not an executable .pro, status: {0}", c);
                throw new Exception(msg);
            }

            const long countOffset = 17;

            s.Position = countOffset;
            // Two little-endian Int16 counts at offsets 17 and 19 are summed. The cast back to
            // short wraps any sum above 32767 under the default unchecked context, and a total of
            // zero or less yields no segments.
            var firstCount = br.ReadInt16();
            var secondCount = br.ReadInt16();
            short recordCount = (short)(firstCount + secondCount);

            long initGap;
            // Where the first record starts depends on the version's Tag. Tag 1 (V2) starts at
            // 3479. Tag 2 (V3) starts at 3479 plus two bytes per record, for example
            // recordCount=10 gives 3499, and Tag 0 (V1) at 182.
            switch (v.Tag)
            {
                case 1:
                    initGap = 3479L;
                    break;
                case 2:
                    // The V3 lengths are read from offset 3479 and take two bytes per record, so
                    // the records begin right after that table of recordCount*2 bytes.
                    initGap = 3479L + recordCount * 2L;
                    break;
                default:
                    initGap = 182L;
                    break;
            }

            // The header length is the number of bytes skipped at the start of each record before
            // the body. V1 and V2 records are a fixed 92 bytes, so their bodies are 80 bytes.
            long fscHeaderLength;
            switch (v.Tag)
            {
                case 2:
                    fscHeaderLength = 24L;
                    break;
                default:
                    fscHeaderLength = 12L;
                    break;
            }

            // getFscSegments reads V3 lengths from the current stream position, so the stream is
            // placed at the start of the length table first. The other versions read no lengths
            // and need no seek.
            if (v.Equals(Versions.V3, LanguagePrimitives.GenericEqualityComparer))
            {
                s.Position = 3479L;
            }

            // ToList forces every length read here, while the stream still sits in the length
            // table; if the mapping ran first, readFscBytes would seek away between length reads.
            // For example, in V1 record 0 spans bytes 182 to 273 and record 1 starts at 274.
            var segments = SeqModule.ToList(getFscSegments(br, recordCount, initGap, v));
            var mapFunc = FSharpFunc<Tuple<long, long>, FscBytes>.FromConverter(
                segment => readFscBytes(br, s, v, fscHeaderLength, segment));
            // The mapping is lazy, and each record read seeks to its own start, so records do not
            // depend on the order in which they are read.
            return SeqModule.Map(mapFunc, segments);
        }
        /// <summary>
        /// Returns the UUT name as the text before the first colon, cut at the first '(' or '"'
        /// before that colon. With no colon it takes the text before the first '(' and throws if
        /// there is none. For example, "ABC 12 (opt): rest" gives "ABC 12" and "XYZ (a)" gives
        /// "XYZ".
        /// </summary>
        public static string parseUut(string instrumentLine)
        {
            var colonPos = instrumentLine.IndexOf(':');

            // Adding one turns IndexOf's -1 into 0, so case 0 means no colon was found; the
            // switches below use the same pattern.
            switch (colonPos - -1)
            {
                case 0:
                    {
                        var parenPos = instrumentLine.IndexOf('(');
                        switch (parenPos - -1)
                        {
                            case 0:
                                {
                                    var msg =
                                        $"unable to parse UUT from: {instrumentLine}";
                                    throw new Exception(msg);
                                }
                            default:
                                return instrumentLine.Substring(0, parenPos).Trim();
                        }
                    }
                default:
                    {
                        var beforeColon = instrumentLine.Substring(0, colonPos);
                        var cutPos = beforeColon.IndexOfAny(new char[] { '(', '"' });

                        switch (cutPos - -1)
                        {
                            case 0:
                                return beforeColon.Trim();
                            default:
                                return beforeColon.Substring(0, cutPos).Trim();
                        }
                    }
            }
        }
        /// <summary>
        /// Decodes the body with Encoding.Default up to, but not including, the first zero byte, or
        /// the whole body if it has no zero byte. An empty body gives an empty string.
        /// </summary>
        public static string fscAsAscii(FscBytes fsc)
        {
            var s = fsc.Body;
            var zeroPos = Array.IndexOf(s, (byte)0);
            switch (zeroPos - -1)
            {
                case 0:
                    return System.Text.Encoding.Default.GetString(s);
                default:
                    return System.Text.Encoding.Default.GetString(s, 0, zeroPos);
            }
        }
        /// <summary>
        /// Stops at the first record whose Type is not 4, so type-4 records that come after it are
        /// never returned. The result stays as lazy as read's.
        /// </summary>
        public static IEnumerable<FscBytes> readHeader(BinaryReader br)
        {
            return SeqModule.TakeWhile(FSharpFunc<FscBytes, bool>.FromConverter(fsc => fsc.Type == 4u), read(br));
        }
        /// <summary>
        /// Keeps only the instrument lines among the leading type-4 records, decodes them and trims
        /// trailing whitespace. Because the list is built before returning, all stream reading
        /// happens during this call.
        /// </summary>
        public static FSharpList<string> readInstrumentLines(BinaryReader br)
        {
            string trimEnd(string line) => line.TrimEnd();
            string toText(FscBytes fsc) => fscAsAscii(fsc);
            bool isInstrument(FscBytes fsc) => isInstrumentLine(fsc);

            bool isHeader(FscBytes fsc) => fsc.Type == 4u;

            var headerRecords = SeqModule.TakeWhile(FSharpFunc<FscBytes, bool>.FromConverter(isHeader), read(br));
            var instrumentRecords = SeqModule.Filter(FSharpFunc<FscBytes, bool>.FromConverter(isInstrument), headerRecords);
            var texts = SeqModule.Map(FSharpFunc<FscBytes, string>.FromConverter(toText), instrumentRecords);
            var lines = SeqModule.Map(FSharpFunc<string, string>.FromConverter(trimEnd), texts);

            return SeqModule.ToList(lines);
        }

        /// <summary>
        /// Takes the first four runs of digits in s as major, minor, build and revision, and
        /// ignores everything else. For example, "Rev 2.10a build 7" matches 2, 10 and 7 and gives
        /// 2.10.7.0.
        /// </summary>
        public static Version parseVersion(string s)
        {
            int major = 0, minor = 0, build = 0, revision = 0;

            var regex = new Regex(@"\d+");

            int maxParts = 4;

            var matchCollection = regex.Matches(s);

            var matches = SeqModule.Cast<System.Text.RegularExpressions.Match>(matchCollection);
            var firstMatches = SeqModule.Truncate(maxParts, matches);

            var vals = ArrayModule.OfSeq(firstMatches);
            // Parts with no match stay 0, so text without digits gives 0.0.0.0. A digit run too
            // large for int makes int.Parse throw.
            if (vals.Length > 0)
            {
                major = int.Parse(vals[0].Value);
                if (vals.Length > 1)
                {
                    minor = int.Parse(vals[1].Value);
                    if (vals.Length > 2)
                    {
                        build = int.Parse(vals[2].Value);
                        if (vals.Length > 3)
                        {
                            revision = int.Parse(vals[3].Value);
                        }
                    }
                }
            }

            return new Version(major, minor, build, revision);
        }
        /// <summary>
        /// Scans only the leading type-4 records and returns the version parsed from the first one
        /// that isRevision accepts.
        /// </summary>
        public static Version readRevision(BinaryReader br)
        {
            bool revPredicate(FscBytes fsc) => fsc.Type == 4u;

            var revision = SeqModule.TryPick(
                FSharpFunc<FscBytes, FSharpOption<Version>>.FromConverter(fsc => isRevision(fsc)
                    ? FSharpOption<Version>.Some(parseVersion(fscAsAscii(fsc)))
                    : null),
                SeqModule.TakeWhile(FSharpFunc<FscBytes, bool>.FromConverter(revPredicate), read(br)));

            // TryPick represents None as null, so when no record is picked the result is 0.0.0.0.
            return revision != null ? revision.Value : new Version(0, 0, 0, 0);
        }
        /// <summary>
        /// Decodes the same way as fscAsAscii: Encoding.Default up to the first zero byte, or the
        /// whole body if it has none.
        /// </summary>
        public static string fscAsDefault(FscBytes fsc)
        {
            var zeroPos = Array.IndexOf(fsc.Body, (byte)0);
            switch (zeroPos - -1)
            {
                case 0:
                    return System.Text.Encoding.Default.GetString(fsc.Body);
                default:
                    return System.Text.Encoding.Default.GetString(fsc.Body, 0, zeroPos);
            }
        }

        /// <summary>
        /// One record as a type, a code and a body. Equality, hashing and ordering all cover all
        /// three fields, and the body is compared by its contents.
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.RecordType)]
        public sealed class FscBytes : IEquatable<FscBytes>, IStructuralEquatable, IComparable<FscBytes>, IComparable, IStructuralComparable
        {
            internal readonly uint type;
            internal readonly uint code;
            /// <summary>
            /// The array is stored and returned as given, with no copy, so changing its contents
            /// changes the record's equality and hash.
            /// </summary>
            internal readonly byte[] body;

            [CompilationMapping(SourceConstructFlags.Field, 0)]
            public uint Type
            {
                get { return type; }
            }

            [CompilationMapping(SourceConstructFlags.Field, 1)]
            public uint Code
            {
                get { return code; }
            }

            [CompilationMapping(SourceConstructFlags.Field, 2)]
            public byte[] Body
            {
                get { return body; }
            }

            public FscBytes(uint type, uint code, byte[] body)
            {
                this.type = type;
                this.code = code;
                this.body = body;
            }

            public override string ToString()
            {
                return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<FscBytes, string>>(
                    new PrintfFormat<FSharpFunc<FscBytes, string>, Unit, string, string, FscBytes>("%+A")).Invoke(this);
            }

            /// <summary>
            /// Orders by type first, then code, then body contents. A null argument sorts below any
            /// record.
            /// </summary>
            private int compareWith(FscBytes other, IComparer comp)
            {
                if (other == null)
                {
                    return 1;
                }

                int result = type.CompareTo(other.type);
                if (result != 0)
                {
                    return result;
                }

                result = code.CompareTo(other.code);
                if (result != 0)
                {
                    return result;
                }

                return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic(comp, body, other.body);
            }

            public int CompareTo(FscBytes obj)
            {
                return compareWith(obj, LanguagePrimitives.GenericComparer);
            }

            public int CompareTo(object obj)
            {
                return CompareTo((FscBytes)obj);
            }

            public int CompareTo(object obj, IComparer comp)
            {
                return compareWith((FscBytes)obj, comp);
            }

            public int GetHashCode(IEqualityComparer comp)
            {
                int hash = 0;
                // Folds the body, code and type into one hash, each step adding the value and a
                // shifted mix of the running hash, so equal records always hash equally.
                hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, body) + ((hash << 6) + (hash >> 2)));
                hash = -1640531527 + ((int)code + ((hash << 6) + (hash >> 2)));
                hash = -1640531527 + ((int)type + ((hash << 6) + (hash >> 2)));
                return hash;
            }

            public override int GetHashCode()
            {
                return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
            }

            public bool Equals(FscBytes obj, IEqualityComparer comp)
            {
                return obj != null
                    && type == obj.type
                    && code == obj.code
                    && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, body, obj.body);
            }

            public bool Equals(object obj, IEqualityComparer comp)
            {
                var other = obj as FscBytes;
                return other != null && Equals(other, comp);
            }

            /// <summary>
            /// Uses structural equality on the body, so two distinct arrays with the same bytes are
            /// equal.
            /// </summary>
            public bool Equals(FscBytes obj)
            {
                return obj != null
                    && type == obj.type
                    && code == obj.code
                    && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(body, obj.body);
            }

            public override bool Equals(object obj)
            {
                var other = obj as FscBytes;
                return other != null && Equals(other);
            }
        }

        /// <summary>
        /// A three-case union whose cases are shared singletons with tags 0, 1 and 2. read and
        /// readFscLength switch on Tag, so the tag values fix the file layout chosen for each
        /// version.
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.SumType)]
        public sealed class Versions : IEquatable<Versions>, IStructuralEquatable, IComparable<Versions>, IComparable, IStructuralComparable
        {
            internal readonly int tag;

            private static readonly Versions v1 = new Versions(0);
            private static readonly Versions v2 = new Versions(1);
            private static readonly Versions v3 = new Versions(2);

            internal Versions(int tag)
            {
                this.tag = tag;
            }

            public static Versions V1
            {
                [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
                get { return v1; }
            }

            public bool IsV1
            {
                get { return Tag == 0; }
            }

            public static Versions V2
            {
                [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
                get { return v2; }
            }

            public bool IsV2
            {
                get { return Tag == 1; }
            }

            public static Versions V3
            {
                [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
                get { return v3; }
            }

            public bool IsV3
            {
                get { return Tag == 2; }
            }

            public int Tag
            {
                get { return tag; }
            }

            public override string ToString()
            {
                return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<Versions, string>>(
                    new PrintfFormat<FSharpFunc<Versions, string>, Unit, string, string, Versions>("%+A")).Invoke(this);
            }

            public int CompareTo(Versions obj)
            {
                if (obj == null)
                {
                    return 1;
                }
                // Ordering follows the tag, so V1 < V2 < V3.
                return tag == obj.tag ? 0 : tag - obj.tag;
            }

            public int CompareTo(object obj)
            {
                return CompareTo((Versions)obj);
            }

            public int CompareTo(object obj, IComparer comp)
            {
                Versions other = (Versions)obj;
                if (other == null)
                {
                    return 1;
                }
                return tag == other.tag ? 0 : tag - other.tag;
            }

            /// <summary>
            /// The tag alone is the hash, which is consistent with equality by tag.
            /// </summary>
            public int GetHashCode(IEqualityComparer comp)
            {
                return tag;
            }

            public override int GetHashCode()
            {
                return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
            }

            public bool Equals(Versions obj, IEqualityComparer comp)
            {
                return obj != null && tag == obj.tag;
            }

            public bool Equals(object obj, IEqualityComparer comp)
            {
                var other = obj as Versions;
                return other != null && Equals(other, comp);
            }

            public bool Equals(Versions obj)
            {
                return obj != null && tag == obj.tag;
            }

            public override bool Equals(object obj)
            {
                var other = obj as Versions;
                return other != null && Equals(other);
            }
        }
    }
}
