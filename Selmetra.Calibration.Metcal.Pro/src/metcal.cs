/*
 * Reads a calibration project's XML to list the procedures flagged as main or sectioned, and to
 * rewrite item paths to bare file names in a new stream. It also walks a binary package's table
 * directory to recover each embedded file's path, data length and offset. It defines a record that
 * pairs an entry name with an in-memory stream of its contents. The project functions each parse
 * the whole XML from the stream's current position. The package reader seeks by absolute positions
 * throughout.
 */
using Ionic.Zip;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml.Linq;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;

namespace Selmetra.Calibration.Metcal {
  /// <summary>
  /// Every project function loads the XML with XDocument.Load, so the caller must position the
  /// stream at the start of the document.
  /// </summary>
  [CompilationMapping(SourceConstructFlags.Module)]
  public static class McProj {
    /// <summary>
    /// A MainProcedure element whose text is "True" in any letter case marks its parent item. That
    /// parent's Include value is percent-decoded and collected in document order, and parents
    /// without Include are skipped. For example, Include="My%20Proc.mc" with
    /// &lt;MainProcedure&gt;true&lt;/MainProcedure&gt; inside yields "My Proc.mc".
    /// </summary>
    public static List<string> MainProcedures(Stream mcproj) {
      var mains = new List<string>();
      var doc = XDocument.Load(mcproj);
      // Flag elements are matched in the root's namespace so a default xmlns still matches, while
      // Include is looked up with no namespace because unprefixed attributes carry none.
      var ns = doc.Root.Name.NamespaceName;
      Microsoft.FSharp.Collections.SeqModule.Iterate<XAttribute>(FSharpFunc<XAttribute, Unit>.FromConverter(at => { mains.Add(Uri.UnescapeDataString(at.Value)); return null; }), Microsoft.FSharp.Collections.SeqModule.Filter<XAttribute>(FSharpFunc<XAttribute, bool>.FromConverter(at => !(object.ReferenceEquals(at, null))), Microsoft.FSharp.Collections.SeqModule.Map<XElement, XAttribute>(FSharpFunc<XElement, XAttribute>.FromConverter(el => el.Attribute(XName.Get("Include", XNamespace.None.NamespaceName))), Microsoft.FSharp.Collections.SeqModule.Map<XElement, XElement>(FSharpFunc<XElement, XElement>.FromConverter(el => el.Parent), Microsoft.FSharp.Collections.SeqModule.Filter<XElement>(FSharpFunc<XElement, bool>.FromConverter(el => string.Equals(el.Value, "True", StringComparison.OrdinalIgnoreCase)), doc.Descendants(XName.Get("MainProcedure", ns)))))));
      return mains;
    }

    /// <summary>
    /// Uses the same pipeline as MainProcedures but keys on SectionedProcedure flags. Calling both
    /// functions on one stream needs a rewind in between, since each reads it through.
    /// </summary>
    public static List<string> SectionedProcedures(Stream mcproj) {
      var sections = new List<string>();
      var doc = XDocument.Load(mcproj);
      var ns = doc.Root.Name.NamespaceName;
      Microsoft.FSharp.Collections.SeqModule.Iterate<XAttribute>(FSharpFunc<XAttribute, Unit>.FromConverter(at => { sections.Add(Uri.UnescapeDataString(at.Value)); return null; }), Microsoft.FSharp.Collections.SeqModule.Filter<XAttribute>(FSharpFunc<XAttribute, bool>.FromConverter(at => !(object.ReferenceEquals(at, null))), Microsoft.FSharp.Collections.SeqModule.Map<XElement, XAttribute>(FSharpFunc<XElement, XAttribute>.FromConverter(el => el.Attribute(XName.Get("Include", XNamespace.None.NamespaceName))), Microsoft.FSharp.Collections.SeqModule.Map<XElement, XElement>(FSharpFunc<XElement, XElement>.FromConverter(el => el.Parent), Microsoft.FSharp.Collections.SeqModule.Filter<XElement>(FSharpFunc<XElement, bool>.FromConverter(el => string.Equals(el.Value, "True", StringComparison.OrdinalIgnoreCase)), doc.Descendants(XName.Get("SectionedProcedure", ns)))))));
      return sections;
    }

    /// <summary>
    /// Rewrites Include values of Compile and Content items to bare file names, keeping each
    /// replaced path as an XML comment inside its element, and returns the result as a new stream.
    /// </summary>
    public static MemoryStream MakeRelative(Stream mcproj) {
      var doc = XDocument.Load(mcproj);
      var ns = doc.Root.Name.NamespaceName;
      Microsoft.FSharp.Collections.SeqModule.Iterate<XElement>(FSharpFunc<XElement, Unit>.FromConverter(el => {
        var hasInclude = el.Attribute(XName.Get("Include", XNamespace.None.NamespaceName));
        if (!(object.ReferenceEquals(hasInclude, null))) {
          var path = hasInclude.Value;
          // Compile items are forced to a .mc extension, so "Sub/Cal.prc" becomes "Cal.mc". An
          // Include already equal to its result gets no comment.
          var fileName = Path.GetFileNameWithoutExtension(path) + ".mc";
          if (!string.Equals(path, fileName)) {
            hasInclude.Value = fileName;
            var comment = new XComment(path);
            el.Add(comment);
            return null;
          } else
            return null;
        } else
          return null;
      }), (doc.Descendants(XName.Get("Compile", ns))));
      Microsoft.FSharp.Collections.SeqModule.Iterate<XElement>(FSharpFunc<XElement, Unit>.FromConverter(el => {
        var hasInclude = el.Attribute(XName.Get("Include", XNamespace.None.NamespaceName));
        if (!(object.ReferenceEquals(hasInclude, null))) {
          var path = hasInclude.Value;
          // Content items keep their extension, so "Docs/a.pdf" becomes "a.pdf".
          var fileName = Path.GetFileName(path);
          if (!string.Equals(path, fileName)) {
            hasInclude.Value = fileName;
            var comment = new XComment(path);
            el.Add(comment);
            return null;
          } else
            return null;
        } else
          return null;
      }), (doc.Descendants(XName.Get("Content", ns))));
      // Resetting Position to 0 after Save lets the caller read the rewritten XML at once; the
      // input stream is only read.
      var ms = new MemoryStream();
      doc.Save(ms);
      ms.Position = 0L;
      return ms;
    }
  }

  [CompilationMapping(SourceConstructFlags.Module)]
  public static partial class Pkm {
    /// <summary>
    /// Collects file record offsets from every table, then reads each record as (path, data length,
    /// file offset).
    /// </summary>
    internal static FSharpList<Tuple<string, long, int>> fileInfos(BinaryReader br) {
      // Record fields lie at fixed distances from the record offset: data length at +12, file
      // offset at +16, path length at +20, path bytes at +36. A record at 1000 thus has its path
      // length at 1020 and its path from 1036. Each field is reached by absolute seek, so the
      // prior position does not matter.
      var readPathLenDataLen = FSharpFunc<long, Tuple<string, long, int>>.FromConverter(offset => {
        var dataOffset = offset + 12L;
        br.BaseStream.Position = dataOffset;
        long dataLen = br.ReadUInt32();
        dataOffset = offset + 16L;
        br.BaseStream.Position = dataOffset;
        var fileOffset = (int)br.ReadUInt32();
        dataOffset = offset + 20L;
        br.BaseStream.Position = dataOffset;
        var pathLen = (int)br.ReadUInt32();
        dataOffset = offset + 36L;
        br.BaseStream.Position = dataOffset;
        var path = IO.encodingAscii.GetString(br.ReadBytes(pathLen));
        return Tuple.Create(path, dataLen, fileOffset);
      });
      // The header holds the start of the tables at byte 8 and their count at byte 24. Tables are
      // then read back to back with no seek between them, each giving a uint32, the file count
      // after the seekSkip call, and that many uint32 record offsets.
      IEnumerable<long> allDataTables(BinaryReader r) {
        r.BaseStream.Position = 8L;
        var tableOffset = (int)r.ReadUInt32();
        r.BaseStream.Position = 24L;
        var numTables = (int)r.ReadUInt32();
        var tableStart = (long)tableOffset;
        r.BaseStream.Position = tableStart;
        // A count of zero tables or zero files gives an empty range, so nothing is yielded for it.
        foreach (var i in Operators.OperatorIntrinsics.RangeInt32(0, 1, numTables - 1)) {
          var pkOffsetsOffset = r.ReadUInt32();
          IO.seekSkip(r, 8);
          var numFilesInSubpackage = (int)r.ReadUInt32();
          // The first uint32 must equal 16 plus 4 per file. A value of 24 allows exactly (24 - 16)
          // / 4 = 2 files; any other count fails with an exception whose message names the count.
          if (numFilesInSubpackage != (int)(pkOffsetsOffset - 16u) / 4) {
            PrintfModule.PrintFormatToStringThenFail<FSharpFunc<int, Unit>, Unit>(new PrintfFormat<FSharpFunc<int, Unit>, Unit, string, Unit, int>("numberOfFilesInSubpackage: %d")).Invoke(numFilesInSubpackage);
          }
          foreach (var j in Operators.OperatorIntrinsics.RangeInt32(0, 1, numFilesInSubpackage - 1))
            yield return r.ReadUInt32();
        }
      }
      // Building the set enumerates the lazy sequence fully before any record is read. This order
      // matters because readPathLenDataLen seeks elsewhere and would break the sequential table
      // walk if the two were interleaved. The set also drops offsets listed twice and orders them
      // ascending, so the list follows record offset rather than table order.
      var offsets = new FSharpSet<long>(allDataTables(br));
      return ListModule.Map<long, Tuple<string, long, int>>(readPathLenDataLen, SeqModule.ToList<long>(offsets));
    }

    /// <summary>
    /// Delegates to read with a name filter that accepts every entry.
    /// </summary>
    public static IEnumerable<FileInPkm> readAll(BinaryReader br) {
      return read(br, FSharpFunc<string, bool>.FromConverter(name => true));
    }

    /// <summary>
    /// An immutable record of an entry name and its content stream, with equality and hashing built
    /// from both fields.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class FileInPkm : IEquatable<FileInPkm>, IStructuralEquatable {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly string name;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly MemoryStream stream;

      [CompilationMapping(SourceConstructFlags.Field, 0)]
      public string Name { [DebuggerNonUserCode] get { return name; } }

      [CompilationMapping(SourceConstructFlags.Field, 1)]
      public MemoryStream Stream { [DebuggerNonUserCode] get { return stream; } }

      public FileInPkm(string name, MemoryStream stream) {
        this.name = name;
        this.stream = stream;
      }

      /// <summary>
      /// The %+A format prints the record in F# structured form, including field names.
      /// </summary>
      public override string ToString() {
        return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<FileInPkm, string>>(new PrintfFormat<FSharpFunc<FileInPkm, string>, Unit, string, string, FileInPkm>("%+A")).Invoke(this);
      }

      /// <summary>
      /// The stream hash is folded first: with a running value of 0 the shifts add nothing, giving
      /// the constant plus the stream hash. The name hash is then added together with that value
      /// shifted 6 left and 2 right. A null name contributes 0.
      /// </summary>
      public int GetHashCode(IEqualityComparer comp) {
        if (this != null) {
          int hash = 0;
          hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<MemoryStream>(comp, this.stream) + ((hash << 6) + (hash >> 2)));
          int hashSeed = -1640531527;
          string fileName = this.name;
          int nameHash;
          if (fileName == null) {
            nameHash = 0;
          } else {
            nameHash = fileName.GetHashCode();
          }
          hash = hashSeed + (nameHash + ((hash << 6) + (hash >> 2)));
          return hash;
        } else return 0;
      }

      public sealed override int GetHashCode() {
        return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
      }

      /// <summary>
      /// Names must match ordinally before the streams are compared through the supplied comparer,
      /// and a non-null instance never equals null.
      /// </summary>
      public bool Equals(FileInPkm obj, IEqualityComparer comp) {
        if (this != null) {
          if (obj != null) {
            if (string.Equals(this.name, obj.name))
              return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<MemoryStream>(comp, this.stream, obj.stream);
            else
              return false;
          } else
            return false;
        } else
          return obj == null;
      }

      /// <summary>
      /// Anything that is not a FileInPkm, including null, is unequal.
      /// </summary>
      public bool Equals(object obj, IEqualityComparer comp) {
        var other = obj as FileInPkm;
        if (other != null) {
          return this.Equals(other, comp);
        } else
          return false;
      }

      /// <summary>
      /// Matches the comparer overload, except that streams are compared with F#'s ER generic
      /// equality.
      /// </summary>
      public bool Equals(FileInPkm obj) {
        if (this != null) {
          if (obj != null) {
            if (string.Equals(this.name, obj.name))
              return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<MemoryStream>(this.stream, obj.stream);
            else
              return false;
          } else
            return false;
        } else
          return obj == null;
      }

      public sealed override bool Equals(object obj) {
        var other = obj as FileInPkm;
        if (other != null) {
          return this.Equals(other);
        } else
          return false;
      }
    }
  }
}
