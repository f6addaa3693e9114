/*
 * Builds compiled procedure files, package files and a project file in memory and checks that the
 * Pro, Pkm and McProj readers take them apart as expected. MakePro and MakePkm seek to fixed
 * offsets in a MemoryStream and write there, so gaps between fields stay zero. Every reader call
 * gets its own BinaryReader or MemoryStream because reading consumes the stream. The refusal tests
 * start from one good file and spoil a single byte each, so each failure message can be tied to
 * one header field.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Selmetra.Calibration.Metcal;
using Xunit;

namespace BackEnd.Tests.Runtime
{
    public class ProcedureFileTests
    {
        // A compiled procedure as the readers expect it: header bytes 0/12/13, counts at 17 and 19,
        // records from 182 (V1), 3479 (V2) or after a table of 16-bit lengths at 3479 (V3).
        private static byte[] MakePro(byte version, params (uint type, uint code, string text)[] records)
        {
            // Version 10 is the third layout: code and type become 32-bit, each record header is
            // 24 bytes long, and a table of record lengths comes before the records.
            var v3 = version == 10;
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            // The first byte and the bytes at 12 and 13 are the header fields the reader checks;
            // the refusal test changes each of them in turn.
            w.Write((byte)26);
            ms.Position = 12; w.Write(version); w.Write((byte)18);
            // The short at 17 holds the record count minus one, so five records give 4, followed
            // by a short 1 at 19.
            ms.Position = 17; w.Write((short)(records.Length - 1)); w.Write((short)1);
            // Version 8 records begin at 182; versions 9 and 10 begin at 3479, where version 10
            // puts its length table.
            ms.Position = version == 8 ? 182 : 3479;
            // Each text is ASCII with a trailing NUL, so "X" becomes 2 bytes.
            var bodies = records.Select(r => Encoding.ASCII.GetBytes(r.text + "\0")).ToArray();
            // Each length counts the 24-byte header plus the body, so "X" gives 26; the records
            // then follow the table directly.
            if (v3)
                foreach (var b in bodies) w.Write((ushort)(24 + b.Length));
            for (int i = 0; i < records.Length; i++)
            {
                var start = ms.Position;
                // Code is written before type, although the tuple lists type first.
                if (v3) { w.Write(records[i].code); w.Write(records[i].type); }
                else { w.Write((ushort)records[i].code); w.Write((ushort)records[i].type); }
                // The body starts right after the header: 24 bytes in for version 10 and 12 bytes
                // for the older layouts.
                ms.Position = start + (v3 ? 24 : 12);
                w.Write(bodies[i]);
                // Older records sit in fixed 92-byte slots, so a body must fit in 80 bytes;
                // version 10 records are packed one after another.
                if (!v3) { ms.Position = start + 92; }
            }
            // The last older-layout slot was only seeked past, never written, so the length is
            // extended with zeros to include it; ToArray returns only up to Length.
            if (ms.Length < ms.Position) ms.SetLength(ms.Position);
            return ms.ToArray();
        }

        /// <summary>
        /// A new reader on a new stream for each call, because every Pro function reads from
        /// position 0.
        /// </summary>
        private static BinaryReader Reader(byte[] bytes) => new BinaryReader(new MemoryStream(bytes));

        [Theory]
        [InlineData((byte)8, 0)]
        [InlineData((byte)9, 1)]
        [InlineData((byte)10, 2)]
        public void Pro_ReadsHeaderOfEachVersion(byte version, int expectedTag)
        {
            var pro = MakePro(version,
                (4u, 1u, "Selmetra 45: (Sub) DC volts   "),
                (4u, 2u, "2020-01-01"),
                (4u, 4u, "Rev 2.10.3"),
                (5u, 7u, "MATH  x = 1"),
                (4u, 1u, "after the header"));

            // The tag runs 0, 1, 2 for versions 8, 9, 10.
            Assert.Equal(expectedTag, Pro.readVersion(Reader(pro)).Tag);
            // The type-5 record at index 3 comes back as its text without the trailing NUL.
            var all = Pro.read(Reader(pro)).ToList();
            Assert.Equal(5, all.Count);
            Assert.Equal("MATH  x = 1", Pro.fscAsAscii(all[3]));
            // Three header records are expected; the type-4 record placed after the type-5 one is
            // not counted.
            Assert.Equal(3, Pro.readHeader(Reader(pro)).Count());
            var lines = Pro.readInstrumentLines(Reader(pro)).ToList();
            // Only one instrument line is returned, and its trailing spaces are trimmed.
            Assert.Equal(new[] { "Selmetra 45: (Sub) DC volts" }, lines);
            Assert.Equal("Selmetra 45", Pro.parseUut(lines[0]));
            // "Rev 2.10.3" gives a four-part Version with 0 as the last part.
            Assert.Equal(new Version(2, 10, 3, 0), Pro.readRevision(Reader(pro)));
        }

        [Fact]
        public void Pro_RefusesBadHeaders_AndParsesUutForms()
        {
            var good = MakePro(9, (4u, 1u, "X"));
            // Each copy changes a single byte, so each failure can only come from that one field.
            var badFirst = (byte[])good.Clone(); badFirst[0] = 27;
            var badVersion = (byte[])good.Clone(); badVersion[12] = 11;
            var notExecutable = (byte[])good.Clone(); notExecutable[13] = 17;
            // ToList forces enumeration, so the check runs inside the Throws lambda whether read
            // validates eagerly or lazily.
            Assert.Contains("first bytes", Assert.Throws<Exception>(() => Pro.read(Reader(badFirst)).ToList()).Message);
            Assert.Contains("version", Assert.Throws<Exception>(() => Pro.read(Reader(badVersion)).ToList()).Message);
            Assert.Contains("not an executable", Assert.Throws<Exception>(() => Pro.read(Reader(notExecutable)).ToList()).Message);
            Assert.Equal(new Version(0, 0, 0, 0), Pro.readRevision(Reader(good)));

            // The UUT name ends at the first " (" or ":", whichever comes first. Both strings in
            // these tests yield the text before the parenthesis.
            Assert.Equal("HP 34401A", Pro.parseUut("HP 34401A (rear) \"x\": tests"));
            Assert.Equal("Meter", Pro.parseUut("Meter (front)"));
            Assert.Throws<Exception>(() => Pro.parseUut("no separators"));
        }

        // A package: table start at 8, table count at 24; each table is a 16-byte header followed by
        // entry offsets; each entry holds data length (12), data offset (16), path length (20), path (36).
        private static byte[] MakePkm(bool badCount, params (string path, string data)[] files)
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            var entryOffsets = new List<uint>();
            // Entries begin at 64, which leaves the header words at 8 and 24 free.
            ms.Position = 64;
            foreach (var f in files)
            {
                var entry = (uint)ms.Position;
                entryOffsets.Add(entry);
                var data = Encoding.ASCII.GetBytes(f.data);
                // The data follows the path directly. For "Procs\Main.pro" (14 chars) at 64, the
                // data starts at 64+36+14=114, and the 10 data bytes end at 124, where the next
                // entry begins.
                var dataAt = entry + 36 + (uint)f.path.Length;
                // Length of the data at +12, its offset at +16, and the path length at +20; the
                // other bytes before the path at +36 stay zero.
                ms.Position = entry + 12; w.Write((uint)data.Length); w.Write(dataAt); w.Write((uint)f.path.Length);
                ms.Position = entry + 36; w.Write(Encoding.ASCII.GetBytes(f.path)); w.Write(data);
            }
            // The tables begin right after the last file's data.
            var tableStart = (uint)ms.Position;
            // Two tables; the second lists the first file again.
            var tables = new[] { entryOffsets.ToArray(), new[] { entryOffsets[0] } };
            foreach (var t in tables)
            {
                // Table header: the table's size (16 plus 4 per offset), two zero words, then the
                // count. A bad count claims one offset more than is written.
                w.Write((uint)(16 + 4 * t.Length)); w.Write(0u); w.Write(0u);
                w.Write((uint)(t.Length + (badCount ? 1 : 0)));
                foreach (var o in t) w.Write(o);
            }
            // The package header is written last, once the table start and table count are known.
            ms.Position = 8; w.Write(tableStart);
            ms.Position = 24; w.Write((uint)tables.Length);
            return ms.ToArray();
        }

        [Fact]
        public void Pkm_ReadsEachPackagedFileOnce_AndRefusesABadTable()
        {
            var pkm = MakePkm(false, ("Procs\\Main.pro", "main bytes"), ("Docs\\Read me.txt", "hello"));

            var files = Pkm.readAll(Reader(pkm)).ToList();
            // The first file is listed in both tables but is returned once, and the order follows
            // the first table.
            Assert.Equal(new[] { "Procs\\Main.pro", "Docs\\Read me.txt" }, files.Select(f => f.Name));
            Assert.Equal("hello", Encoding.ASCII.GetString(files[1].Stream.ToArray()));

            // Pkm.read takes an F# function, so the C# lambda is wrapped with
            // FSharpFunc.FromConverter.
            var onlyPro = Pkm.read(Reader(pkm), Microsoft.FSharp.Core.FSharpFunc<string, bool>.FromConverter(n => n.EndsWith(".pro"))).ToList();
            Assert.Equal("main bytes", Encoding.ASCII.GetString(onlyPro.Single().Stream.ToArray()));

            // ThrowsAny, because the exception type a count that overruns its table produces is
            // not pinned down.
            Assert.ThrowsAny<Exception>(() => Pkm.readAll(Reader(MakePkm(true, ("a", "b")))).ToList());
        }

        [Fact]
        public void McProj_FindsFlaggedProcedures_AndMakesPathsRelative()
        {
            // The items must be in the MSBuild namespace for the readers to find them.
            XNamespace ns = "http://schemas.microsoft.com/developer/msbuild/2003";
            var doc = new XDocument(new XElement(ns + "Project", new XElement(ns + "ItemGroup",
                new XElement(ns + "Compile", new XAttribute("Include", "Sub/Cal%20One.txt"), new XElement(ns + "MainProcedure", "true")),
                new XElement(ns + "Compile", new XAttribute("Include", "Sub/Part.txt"), new XElement(ns + "SectionedProcedure", "True"),
                    new XElement(ns + "MainProcedure", "False")),
                new XElement(ns + "Compile", new XAttribute("Include", "Done.mc")),
                new XElement(ns + "Content", new XAttribute("Include", "Docs/a.pdf")))));
            var bytes = Encoding.UTF8.GetBytes(doc.ToString());

            // "true" and "True" both count, MainProcedure "False" leaves Part out, and %20 is
            // decoded in the returned path.
            Assert.Equal(new[] { "Sub/Cal One.txt" }, McProj.MainProcedures(new MemoryStream(bytes)));
            Assert.Equal(new[] { "Sub/Part.txt" }, McProj.SectionedProcedures(new MemoryStream(bytes)));

            // MakeRelative returns a stream; each Include becomes its bare file name, .txt becomes
            // .mc, and %20 stays encoded.
            var rel = XDocument.Load(McProj.MakeRelative(new MemoryStream(bytes)));
            var items = rel.Descendants().Where(e => e.Attribute("Include") != null).ToList();
            Assert.Equal(new[] { "Cal%20One.mc", "Part.mc", "Done.mc", "a.pdf" }, items.Select(e => e.Attribute("Include").Value));
            // A rewritten item keeps its old Include as its last child comment.
            Assert.Equal("Sub/Cal%20One.txt", ((XComment)items[0].Nodes().Last()).Value);
            // Done.mc already had the relative name, and it comes back with no child nodes.
            Assert.Empty(items[2].Nodes());
        }
    }
}
