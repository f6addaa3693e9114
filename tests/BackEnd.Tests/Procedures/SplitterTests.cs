/*
 * Tests TagMap from the procedure splitter, which turns '#  Tag.*' comment blocks in procedure
 * source into named sections bounded by start and end labels. The sample procedure below is loaded
 * into a map, with selections made, written as an XML map file and read back. Altered copies of
 * the same lines check that errors for a missing end label, an unknown prerequisite or matching
 * start and end labels are thrown as ApplicationException.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using Zaltevik.ProcedureSplitter;

namespace BackEnd.Tests.Procedures
{
    public class SplitterTests
    {
        /// <summary>
        /// Three tags: Warmup stands alone, and DCV is optional and needs Warmup. DCV_S to DCV_E
        /// encloses the whole DCV 10V block and its labels, which makes DCV 10V a tag nested in
        /// DCV. Entries are counted from zero, so the DCV 10V block begins at index 13.
        /// </summary>
        static readonly string[] Procedure =
        {
            "#  Tag.Name = Warmup",
            "#  Tag.Start = WARM_S",
            "#  Tag.End = WARM_E",
            "#  Tag.ExecutionTimeInMinutes = 5",
            "  1.001  LABEL        WARM_S",
            "  1.002  DISP         Let the unit warm up",
            "  1.003  LABEL        WARM_E",
            "#  Tag.Name = DCV",
            "#  Tag.Start = DCV_S",
            "#  Tag.End = DCV_E",
            "#  Tag.Prerequisites = Warmup",
            "#  Tag.IsRequired = 0",
            "  2.001  LABEL        DCV_S",
            "#  Tag.Name = DCV 10V",
            "#  Tag.Start = D10_S",
            "#  Tag.End = D10_E",
            "#  Tag.ExecutionTimeInMinutes = 12",
            "  2.002  LABEL        D10_S",
            "  2.003  CALIB        10V",
            "  2.004  LABEL        D10_E",
            "  2.005  LABEL        DCV_E",
        };

        [Fact]
        public void ProcedureTagsBecomeNestedSectionsAndTheSelectionSurvivesTheMapFile()
        {
            var map = new TagMap();
            map.LoadProcedureLines("Meter", "Meter.mc", Procedure);

            // Keys follow the order of the Tag.Name lines, so the nested tag comes last.
            Assert.Equal(new[] { "Warmup", "DCV", "DCV 10V" }, map.Keys.ToArray());
            Assert.True(map["Warmup"].IsRequired);                  // comment tags default to required
            Assert.False(map["DCV"].IsRequired);
            Assert.Equal("DCV", map["DCV 10V"].Parent);
            Assert.Same(map["DCV 10V"], map["DCV"].NestedTags["DCV 10V"]);
            Assert.Same(map["Warmup"], map["DCV"].PrerequisiteTags["Warmup"]);
            Assert.Equal("Meter.mc", map["DCV"].ProcedureName);
            Assert.Equal("D10_S", map["DCV 10V"].StartingLabel);

            // The user selects the DCV section; the map file carries the selection to storage.
            map["DCV"].IsSelected = true;
            // The parent and its nested tag are both selected, and the reloaded map must report
            // exactly these two.
            map["DCV 10V"].IsSelected = true;
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".mpf");
            try
            {
                Assert.True(map.SerializeToXmlFile(file));
                // A fresh map is filled from the file's XML text, so nesting and prerequisites
                // must be rebuilt as references to the new map's own tags, as the Assert.Same
                // checks require.
                var read = new TagMap();
                read.LoadXml(File.ReadAllText(file));

                Assert.Equal(map.Keys, read.Keys);
                Assert.Equal(new[] { "DCV", "DCV 10V" }, read.Values.Where(t => t.IsSelected).Select(t => t.Name));
                Assert.Same(read["DCV 10V"], read["DCV"].NestedTags["DCV 10V"]);
                Assert.Same(read["Warmup"], read["DCV"].PrerequisiteTags["Warmup"]);
                Assert.Equal(12, read["DCV 10V"].ExecutionTimeInMinutes);
                Assert.False(read["DCV"].IsRequired);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void WithoutAPackageTheReferenceListIsEmpty()
        {
            // The selector opened with no package has no project file: only the default name is known.
            Assert.Equal(string.Empty, new PxePropertiesViewModel(null).GetAllReferenceModels());
        }

        [Fact]
        public void LabelsAreFoundAndBadTagsAreReportedAtTheirBlock()
        {
            Assert.True(TagMap.IsLabelStatement("  1.001  LABEL        WARM_S"));
            // The keyword matches in lower case, and a line with no step number still yields its
            // label.
            Assert.Equal("D10_E", TagMap.GetLabel("         label   D10_E"));
            // A line starting with '#' is a comment, so the LABEL in it is no statement.
            Assert.False(TagMap.IsLabelStatement("#  1.001  LABEL  X"));
            // LABEL counts only as the statement keyword; as text after DISP it gives an empty
            // label.
            Assert.Equal(string.Empty, TagMap.GetLabel("  1.002  DISP  LABEL"));

            var map = new TagMap();
            // End label never reached: the error names the tag and points at its comment block.
            var noEnd = Procedure.Take(19).ToArray();
            var e = Assert.Throws<ApplicationException>(() => map.LoadProcedureLines("Meter", "Meter.mc", noEnd));
            Assert.Contains("D10_E", e.Message);
            // 13 is the zero-based index of the '#  Tag.Name = DCV 10V' line that opens the
            // failing tag's block.
            Assert.Equal(13, map.StartingTagCommentLineInSource);

            var unknownPrerequisite = Procedure.Select(l => l.Replace("Prerequisites = Warmup", "Prerequisites = Warm")).ToArray();
            Assert.Throws<ApplicationException>(() => map.LoadProcedureLines("Meter", "Meter.mc", unknownPrerequisite));

            // warm_s differs from Warmup's start label WARM_S only in case, and the load rejects
            // it as the same label.
            var sameLabels = Procedure.Select(l => l.Replace("Tag.End = WARM_E", "Tag.End = warm_s")).ToArray();
            e = Assert.Throws<ApplicationException>(() => map.LoadProcedureLines("Meter", "Meter.mc", sameLabels));
            Assert.Contains("same label", e.Message);
            // The failing tag is now Warmup, whose block starts at index 0, so the 13 from the
            // earlier failure has been replaced.
            Assert.Equal(0, map.StartingTagCommentLineInSource);
        }
    }
}
