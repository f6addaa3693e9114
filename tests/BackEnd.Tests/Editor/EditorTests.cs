/*
 * Tests for the procedure editor's parts: reading procedure files, tagging their text, gathering
 * duplicate files, checking build dependencies, writing the procedure map, filtering PXE mappings,
 * filling in a template's author, checking an opened procedure, cleaning up projects and the
 * options page. None of them need the Visual Studio host. Each test works in its own temporary
 * folder, made in the constructor and deleted in Dispose. Host installs a package instance whose
 * output pane is a Pane that collects text, so tests assert on Pane.Text. LoadProject writes and
 * loads an MSBuild project file. Answer and Accepting are remoting proxies that pose as storage,
 * DTE or host interfaces; tests that swap McRegistry.MetcalStorage put it back in a finally block.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Serialization;
using System.Text;
using Metcal.Storage;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Text;
using Selmetra.Metcal.Editor.PackageUtilities;
using Selmetra.Metcal.Editor.Project;
using Selmetra.Metcal.Editor.Project.Classification;
using Selmetra.Calibration.Metcal;
using Xunit;
using Zaltevik;

namespace BackEnd.Tests.Editor
{
    /// <summary>
    /// Tests in one xunit collection don't run in parallel with each other, which these need
    /// because METCALProjectPackage.Instance, its services and McRegistry.MetcalStorage are static
    /// and shared by the whole process.
    /// </summary>
    [Collection("Runtime session")]
    public class EditorTests : IDisposable
    {
        /// <summary>
        /// xunit makes a new instance for each test, so each test gets a folder of its own; the "N"
        /// format gives 32 hex digits with no dashes, which keeps the name a single safe path
        /// segment.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "editor-tests-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Four steps use four different functions (DISP, PIC, CALL, DOS), so each of the call
        /// lists that McFileInfo builds should get exactly one entry; the comment lines after the
        /// header carry the tested-with model and serial.
        /// </summary>
        private const string Procedure =
            "#----------------------------------------------------------------\r\n" +
            "#  Selmetra calibration procedure\r\n" +
            "INSTRUMENT:            Selmetra 87V: (1Y) VER IEEE\r\n" +
            "INSTRUMENT:            Selmetra 87V Sub\r\n" +
            "DATE:                  2024-05-01\r\n" +
            "AUTHOR:                J. Tester\r\n" +
            "REVISION:              $Revision: 12 $\r\n" +
            "ADJUSTMENT THRESHOLD:  70%\r\n" +
            "NUMBER OF TESTS:       2\r\n" +
            "NUMBER OF LINES:       6\r\n" +
            "CONFIGURATION:         Selmetra 5522A\r\n" +
            "STANDARD:              Selmetra 732B\r\n" +
            "#@ run time 10 min\r\n" +
            "#  tested using\r\n" +
            "#  Model: 87V\r\n" +
            "#  Serial: 12345\r\n" +
            "\r\n" +
            "#  Step    FSC    RANGE NOMINAL        TOLERANCE     MOD1        MOD2  3  4 CON\r\n" +
            "  1.001  DISP   Connect the meter\r\n" +
            "  1.002  PIC    connect.bmp\r\n" +
            "  1.003  CALL   Selmetra 87V Sub Check\r\n" +
            "  1.004  DOS    -n setup.exe [s1]\r\n";

        static EditorTests()
        {
            // Under Mono, Microsoft.Build evaluates a project only once MSBUILD_EXE_PATH names Mono's own xbuild
            // (beside the runtime's lib folder); it is set here for the test host alone, because the dotnet CLI's
            // own MSBuild reads the same variable.
            if (Type.GetType("Mono.Runtime") != null && Environment.GetEnvironmentVariable("MSBUILD_EXE_PATH") == null)
            {
                // The path runs from the folder holding the core library up one level and into
                // xbuild/14.0/bin; GetFullPath folds the "..", and the check above leaves any
                // value already in the environment alone.
                Environment.SetEnvironmentVariable("MSBUILD_EXE_PATH", Path.GetFullPath(Path.Combine(
                    Path.GetDirectoryName(typeof(object).Assembly.Location), "..", "xbuild", "14.0", "bin", "xbuild.exe")));
            }
        }

        public EditorTests()
        {
            // Runs before every test, so LoadProject and the file writes can assume the folder
            // exists.
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            // The delete is recursive; an IOException, such as one raised for a file still held
            // open, is swallowed so teardown can't fail a test that passed, but any other
            // exception still propagates.
            try { Directory.Delete(dir, true); } catch (IOException) { }
        }

        [Fact]
        public void McFileInfo_ParsesHeaderTestsetsInstrumentsAndCalls()
        {
            var path = Path.Combine(dir, "meter.mc");
            File.WriteAllText(path, Procedure);

            // The dictionary maps a manufacturer prefix of an instrument line to the full name
            // that uut.Manufacturer is expected to return.
            var info = new McFileInfo(path, new Dictionary<string, string> { { "Selmetra", "Selmetra Corporation" } });

            // The first instrument line carries "(1Y) VER IEEE" after its colon, and the next
            // three assertions expect that to read as interval 1Y, type Verification and interface
            // IEEE.
            Assert.Equal(new[] { "Selmetra 87V: (1Y) VER IEEE", "Selmetra 87V Sub" }, info.InstrumentLines.ToArray());
            Assert.Equal("1Y", info.Interval);
            Assert.Equal("Verification", info.ProcedureType);
            Assert.Equal("IEEE", info.RemoteInterface);
            // The expected revision is only the number inside the "$Revision: 12 $" keyword.
            Assert.Equal("12", info.Revision);
            Assert.Equal("J. Tester", info.Author);
            Assert.Equal(new[] { "Selmetra 5522A" }, info.AutomatedReferences.ToArray());
            Assert.Equal(new[] { "Selmetra 732B" }, info.ManualReferences.ToArray());
            // Two INSTRUMENT lines are read, yet exactly one UUT entry is expected, with its model
            // taken from the first line and its manufacturer expanded through the dictionary.
            var uut = Assert.Single(info.UutInfo);
            Assert.Equal("Selmetra Corporation", uut.Manufacturer);
            Assert.Equal("87V", uut.Model);
            Assert.Equal("87V", info.TestedWithModel);
            Assert.Equal("12345", info.TestedWithSerialNum);
            Assert.Equal(new[] { "Selmetra 87V Sub Check" }, info.SubCalls.ToArray());
            Assert.Equal(new[] { "connect.bmp" }, info.PicCalls.ToArray());
            // The DOS step text is "-n setup.exe [s1]", yet only "setup.exe" is expected, so the
            // option before the name and the bracketed argument after it must not be part of the
            // call.
            Assert.Equal(new[] { "setup.exe" }, info.DosCalls.ToArray());

            // A file whose third line is not an INSTRUMENT line is not parsed.
            File.WriteAllText(path, "   INSTRUMENT: X\r\nfoo\r\nbar\r\n");
            Assert.Empty(new McFileInfo(path).InstrumentLines);
        }

        [Fact]
        public void McFileInfo_LoadsAFileWithAStepNumberAlone()
        {
            var path = Path.Combine(dir, "meter.mc");
            // The added last line has a step number and no function; the test passes if the loader
            // doesn't throw and still finds the CALL step read before it.
            File.WriteAllText(path, Procedure + "  1.005\r\n");

            var info = new McFileInfo(path);

            Assert.Equal(new[] { "Selmetra 87V Sub Check" }, info.SubCalls.ToArray());
        }

        [Fact]
        public void Tagger_TurnsProcedureTextIntoTokens()
        {
            // Four CR LF-ended lines: a header, a comment, a DISP step and a separator comment.
            // The final CR LF also gives the snapshot an empty fifth line.
            var snapshot = new TextSnapshot("   INSTRUMENT: Selmetra 87V\r\n# a comment\r\n  1.001  DISP  Hello\r\n#=====\r\n");
            var tagger = new METCALTokenTagger(snapshot.TextBuffer);

            // Each line's extent, without its line break, is tagged on its own and the results are
            // flattened in line order, so tags[0] comes from the first line.
            var tags = snapshot.Lines.SelectMany(l => tagger.GetTags(new NormalizedSnapshotSpanCollection(l.Extent))).ToList();

            var header = tags[0];
            Assert.Equal(METCALTokenType.headerBlue, header.Tag.Type);
            // The header tag must cover the whole first line, from its leading spaces to just
            // before its CR LF.
            Assert.Equal(snapshot.Lines[0].Extent.Span, header.Span.Span);
            Assert.Equal(METCALTokenType.comment, tags[1].Tag.Type);
            // Single also requires that exactly one tag is named "disp"; the name is lower case
            // while the tagged span keeps the text's upper case.
            var disp = tags.Single(t => t.Tag.Name == "disp");
            Assert.Equal(METCALTokenType.fscDISP, disp.Tag.Type);
            Assert.Equal("DISP", disp.Span.GetText());
            Assert.Equal(METCALTokenType.comment, tags.Last().Tag.Type);
        }

        [Fact]
        public void Consolidator_GathersIdenticalProjectFilesIntoCommon()
        {
            // Host is called only to get the pane, because Consolidator writes its progress lines
            // to the package's output pane.
            var pane = Host();
            var files = new[] { "p1", "p2", "p3" }.Select(p => Path.Combine(dir, p, "common.mc")).ToList();
            files.ForEach(f => Directory.CreateDirectory(Path.GetDirectoryName(f)));
            File.WriteAllText(files[0], "INSTRUMENT: Common\r\n");
            File.WriteAllText(files[1], "INSTRUMENT: Common\r\n");
            // The third copy differs by a few characters, so only the first two are identical.
            File.WriteAllText(files[2], "INSTRUMENT: Common, changed\r\n");
            var unique = Path.Combine(dir, "p1", "unique.mc");
            File.WriteAllText(unique, "INSTRUMENT: Unique\r\n");
            var common = Path.Combine(dir, "Common");
            var log = Path.Combine(dir, "consolidate.log");

            Dictionary<string, string> moved;
            using (var output = new OutputHelper(log))
            {
                // Consolidator's private static output field is set by reflection; the log is read
                // only after the using block, once the helper is disposed.
                typeof(Consolidator).GetField("output", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, output);
                // The list ends with files[0] a second time, and the expected results show that a
                // path listed twice is gathered once and adds no second duplicate group.
                moved = Consolidator.ExtractCommonFiles(files.Concat(new[] { unique, files[0] }).ToList(), common);
            }

            // The two identical copies now point at one shared file; the changed copy and the unique file stay.
            var shared = Path.Combine(common, "common.mc");
            Assert.Equal(new[] { files[0], files[1] }, moved.Keys.OrderBy(k => k).ToArray());
            Assert.All(moved.Values, v => Assert.Equal(shared, v));
            Assert.Equal("INSTRUMENT: Common\r\n", File.ReadAllText(shared));
            Assert.False(File.Exists(files[0]) || File.Exists(files[1]));
            Assert.True(File.Exists(files[2]) && File.Exists(unique));
            Assert.Contains("Number of Duplicate files found:1", File.ReadAllText(log));
            Assert.Contains("Copying Duplicate files to " + common, pane.Text.ToString());
            // From p2/p2.mcproj, the shared file at Common/common.mc is one level up: ".." then
            // Common, joined with the platform's own separator.
            Assert.Equal(Path.Combine("..", "Common", "common.mc"), Consolidator.MakeRelative(shared, Path.Combine(dir, "p2", "p2.mcproj")));
        }

        [Fact]
        public void BuildDependencyChecker_ReportsDuplicateProceduresAndCallsWithoutTarget()
        {
            var pane = Host();
            // GetUninitializedObject makes the node without running any constructor, and only
            // CompiledMap is set on it; SuppressFinalize keeps the finalizer from running on
            // fields the constructor never set.
            var project = (McProjectNode)FormatterServices.GetUninitializedObject(typeof(McProjectNode));
            GC.SuppressFinalize(project);
            // main.mc and copy.mc declare Meter and meter, which differ only in case; main.mc
            // calls "sub one", which sub.mc declares as "Sub One", and "Missing Sub", which no
            // file declares.
            var procs = new Dictionary<string, Proc>
            {
                ["main.mc"] = Compiled("INSTRUMENT: Meter\r\n  1.001  CALL   sub one\r\n  1.002  CALL   Missing Sub\r\n"),
                ["sub.mc"] = Compiled("INSTRUMENT: Sub One\r\nINSTRUMENT: Sub Two\r\n  1.001  DISP   Hello\r\n"),
                ["copy.mc"] = Compiled("INSTRUMENT: meter\r\n  1.001  CALL   Sub Two\r\n"),
            };
            // CompiledMap is a non-public instance property, so it is reached by reflection.
            typeof(McProjectNode).GetProperty("CompiledMap", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(project, procs);

            try
            {
                // Check returns false once it has reported an error.
                Assert.False(new BuildDependencyChecker(project, pane).Check());
            }
            finally
            {
                // Each Proc is disposed even when Check throws.
                procs.Values.ToList().ForEach(p => p.Dispose());
            }

            // Names match without case; the first failed check stops the later ones (no main-procedure check).
            var text = pane.Text.ToString();
            Assert.Contains("ERROR: found duplicate procedures for: meter", text);
            Assert.Contains("ERROR: checking: main.mc, cannot find: Missing Sub", text);
            Assert.DoesNotContain("sub one", text);
            Assert.DoesNotContain("Sub Two", text);
            Assert.DoesNotContain("main\"", text);
            // Host gives the package a new error list on each call, so this count holds only this
            // test's tasks, one for each ERROR line asserted above.
            Assert.Equal(2, METCALProjectPackage.Instance.ErrorList.Tasks.Count);
        }

        /// <summary>
        /// Case 1: the main procedure is marked and the picture exists, so there is no error. Case
        /// 2: no file is marked main. Case 3: the project's Content item is other.bmp while the PIC
        /// step names connect.bmp.
        /// </summary>
        [Theory]
        [InlineData("True", "connect.bmp", null)]
        [InlineData("False", "connect.bmp", "ERROR: There are no procedures marked as \"main\" in the project.")]
        [InlineData("True", "other.bmp", "ERROR: picture not found in project: connect.bmp")]
        public void BuildDependencyChecker_ChecksTheMainProcedureAndPicturesOfAProjectFile(string main, string picture, string error)
        {
            var pane = Host();
            // The Content file is written under the name of the picture parameter, so in the third
            // case connect.bmp is neither on disk nor in the project.
            File.WriteAllBytes(Path.Combine(dir, picture), new byte[] { 0x42, 0x4D });
            using (var project = LoadProject(
                "<Compile Include=\"Main.mc\"><MainProcedure>" + main + "</MainProcedure></Compile><Compile Include=\"Sub.mc\" /><Content Include=\"" + picture + "\" />",
                string.Empty,
                ("Main.mc", "#---\r\n#  Selmetra calibration procedure\r\nINSTRUMENT:            Selmetra 87V\r\n  1.001  PIC    connect.bmp\r\n  1.002  CALL   Selmetra 87V Sub\r\n"),
                ("Sub.mc", "INSTRUMENT: Selmetra 87V Sub\r\n  1.001  DISP   Hello\r\n")))
            {
                // As the build's full compile does, every Compile item of the project is read into the compiled map.
                foreach (var item in project.BuildProject.GetItems("Compile"))
                {
                    var proc = new Proc();
                    proc.ReadFile(Path.Combine(dir, item.EvaluatedInclude));
                    // Each map key is the item's include exactly as written in the project file,
                    // such as "Main.mc", which is also its path relative to dir.
                    project.CompiledMap.Add(item.EvaluatedInclude, proc);
                }

                // Check must pass exactly in the case that expects no error.
                Assert.Equal(error == null, new BuildDependencyChecker(project, pane).Check());

                var text = pane.Text.ToString();
                if (error == null)
                {
                    Assert.Contains("Main procedure file: Main.mc", text);
                    // On success the checker sets the project property InstrumentLine1 from the
                    // main procedure's first instrument line.
                    Assert.Equal("Selmetra 87V", project.GetProjectProperty("InstrumentLine1"));
                    Assert.DoesNotContain("ERROR", text);
                }
                else
                {
                    Assert.Contains(error, text);
                }
            }
        }

        [Fact]
        public void BuildProcedureMap_WritesTheMapOfTheSectionedProcedureTags()
        {
            var pane = Host();
            var map = Path.Combine(dir, "proceduremap.mpf");
            // A non-XML leftover is written first, so the LoadXml below only succeeds if
            // BuildProcedureMap really rewrites the file.
            File.WriteAllText(map, "stale");
            // The package is used as its own service container, so services added here are what
            // the publisher finds.
            var services = (IServiceContainer)METCALProjectPackage.Instance;
            using (var project = LoadProject(
                "<Compile Include=\"Main.mc\"><MainProcedure>True</MainProcedure></Compile><Compile Include=\"Meter.mc\"><SectionedProcedure>True</SectionedProcedure></Compile>",
                "<PublishFileType>pxe</PublishFileType>",
                ("Main.mc", "INSTRUMENT: Selmetra 87V\r\n  1.001  DISP   Hello\r\n"),
                ("Meter.mc", "INSTRUMENT: Selmetra 87V Meter\r\n#  Tag.Name = Warmup\r\n#  Tag.Start = WARM_S\r\n#  Tag.End = WARM_E\r\n" +
                    "  1.001  LABEL        WARM_S\r\n  1.002  LABEL        WARM_E\r\n")))
            {
                // The host's active project is this one; the compile is the editor's own.
                services.AddService(typeof(EnvDTE.DTE), new Answer("get_ActiveSolutionProjects", new object[] { project.GetAutomationObject() }, typeof(EnvDTE80.DTE2)).GetTransparentProxy());
                // Metcal is a non-public property, so it is set by reflection, with a new compile
                // object for the publisher to use.
                typeof(METCALProjectPackage).GetProperty("Metcal", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(METCALProjectPackage.Instance, new METCAL());
                try
                {
                    Assert.True(Publisher.BuildProcedureMap(project, pane));
                }
                finally
                {
                    // The DTE service is removed even if the publish throws, so no later test
                    // finds this disposed project as the active one.
                    services.RemoveService(typeof(EnvDTE.DTE));
                }
            }

            Assert.Contains("Procedure map validated.", pane.Text.ToString());
            // TagMap.LoadXml reads back the file written during publishing, so this checks what is
            // on disk and not an in-memory value.
            var written = new Zaltevik.ProcedureSplitter.TagMap();
            written.LoadXml(File.ReadAllText(map));
            Assert.Equal("Meter", written.Name);
            // The tag's procedure name combines the sectioned file's base name with the
            // PublishFileType extension: Meter plus pxe gives Meter.pxe.
            Assert.Equal("Meter.pxe", written["Warmup"].ProcedureName);
        }

        [Fact]
        public void ConvertProctoPXE_UploadsOnlyMappingsKnownToTheDatabaseAndFlagsConflicts()
        {
            // ResolveMappingConflicts itself can't be compiled here (its conflict dialog needs the WPF DataGrid):
            // its two filters run in the order it calls them.
            var filter = typeof(ConvertProctoPXE).GetMethod("FilterMappingsToFoundInVellaVan", BindingFlags.NonPublic | BindingFlags.Static);
            // Both filters are private static methods, called by reflection in the same order that
            // ResolveMappingConflicts uses.
            var duplicates = typeof(ConvertProctoPXE).GetMethod("FilterMappingsToDuplicates", BindingFlags.NonPublic | BindingFlags.Static);
            // The first line appears at indexes 0 and 3; each mapping's PXE path is built from its
            // own instrument line.
            var mappings = new[] { "Selmetra 87V", "Selmetra 45", "Selmetra 99", "Selmetra 87V" }
                .Select(l => new ImportPXEMapping { InstrumentLine = l, PXEPath = Path.Combine(dir, l + ".pxe"), PXEVersion = "1" }).ToList();
            // The storage is static, so it is saved here and put back in the finally block, which
            // keeps later tests unaffected.
            var saved = McRegistry.MetcalStorage;
            try
            {
                // The storage knows three lines, but the mappings don't include "Other", and the
                // storage doesn't know "45", so the filter keeps indexes 0, 2 and 3 in their
                // original order.
                McRegistry.MetcalStorage = (IMetcalStorage)new Answer("GetProceduresToUpdate", new List<string> { "Selmetra 87V", "Selmetra 99", "Other" }).GetTransparentProxy();
                var found = (List<ImportPXEMapping>)filter.Invoke(null, new object[] { mappings });
                Assert.Equal(new[] { "Selmetra 87V", "Selmetra 99", "Selmetra 87V" }, found.Select(m => m.InstrumentLine).ToArray());

                // Both copies of an instrument line are conflicts for the user to resolve.
                var conflicts = (List<ImportPXEMapping>)duplicates.Invoke(null, new object[] { found });
                // The line that appears once is not a conflict; both copies of the repeated line
                // are returned, in their original order.
                Assert.Equal(new[] { mappings[0], mappings[3] }, conflicts.ToArray());

                // Without a database to look in, nothing is uploaded.
                McRegistry.MetcalStorage = null;
                Assert.Empty((List<ImportPXEMapping>)filter.Invoke(null, new object[] { mappings }));
            }
            finally
            {
                // Restores the storage that was there before the test.
                McRegistry.MetcalStorage = saved;
            }
        }

        [Fact]
        public void NewProcedure_FromTheTemplate_NamesTheSignedInUserAsAuthor()
        {
            // As the File, New procedure command does: the package's template copied out, then the author put in.
            var path = Path.Combine(dir, "Procedure1.mc");
            // The template is a resource embedded in the package assembly; OpenWrite on a new file
            // leaves no old bytes behind the copied template.
            using (var template = typeof(METCALProjectPackage).Assembly.GetManifestResourceStream("Selmetra.Metcal.Editor.Project.Resources.Procedure.mc"))
            using (var file = File.OpenWrite(path))
            {
                template.CopyTo(file);
            }
            // InsertAuthorIntoProcedure is called on METCALProjectPackage.Instance, which Host
            // makes sure exists; the pane it returns isn't needed here.
            Host();
            var saved = McRegistry.MetcalStorage;
            try
            {
                // A property read reaches the proxy as its getter method, so the name to answer is
                // get_UserFullName.
                McRegistry.MetcalStorage = (IMetcalStorage)new Answer("get_UserFullName", "Ada Admin").GetTransparentProxy();
                METCALProjectPackage.Instance.InsertAuthorIntoProcedure(path);
            }
            finally
            {
                McRegistry.MetcalStorage = saved;
            }

            var info = new McFileInfo(path);
            // The file must still read as a procedure once the author has been written into it.
            Assert.True(info.IsMetcalProcedure());
            Assert.Equal("Ada Admin", info.Author);
        }

        [Fact]
        public void OpenProcedureChecker_WarnsOfAProjectFileMissingOnDiskAndChecksTheOthers()
        {
            var pane = Host();
            // Procedure has no public constructor, so Activator is asked for a non-public one; its
            // instrument lines are set through a non-public property as a single text with " | "
            // between the lines.
            var procedure = Activator.CreateInstance(typeof(Selmetra.Calibration.ProcedureSelector.Procedure), true);
            typeof(Selmetra.Calibration.ProcedureSelector.Procedure).GetProperty("PipedInstrumentLines", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(procedure, "Selmetra 87V | Selmetra 87V Sub");
            // The proxy stands for the procedure picked by its first instrument line.
            var proxy = new Selmetra.Calibration.ProcedureSelector.ProcedureProxy("Selmetra 87V", (Selmetra.Calibration.ProcedureSelector.Procedure)procedure);
            // Gone.mc is listed in the project but was deleted from disk.
            using (var project = LoadProject("<Compile Include=\"Gone.mc\" /><Compile Include=\"Main.mc\" />", string.Empty,
                ("Main.mc", "INSTRUMENT:            Selmetra 87V\r\n  1.001  DISP   Hello\r\n")))
            {
                // Run writes its findings to the pane: the project file missing from disk and the
                // instrument line that the open project already holds.
                OpenProcedureChecker.Run(METCALProjectPackage.Instance, project, pane, proxy);
            }

            var text = pane.Text.ToString();
            Assert.Contains("Gone.mc", text);
            // The expected message quotes the instrument line in lower case.
            Assert.Contains("Instrument line: selmetra 87v already part of current project", text);
            Assert.Contains("Check complete.", text);
        }

        [Fact]
        public void ProjectFactory_Cleanup_DisposesEveryProjectAndItsFiles()
        {
            Host();
            // No using block here, because Cleanup is expected to dispose the project itself.
            var project = LoadProject("<Compile Include=\"Main.mc\" />", string.Empty, ("Main.mc", "INSTRUMENT: Selmetra 87V\r\n"));
            // The first child is the node of Main.mc; a reference is kept so its disposal can be
            // checked after Cleanup.
            var file = project.FirstChild;
            var factory = new McProjectFactory(METCALProjectPackage.Instance);
            factory.Projects.Add(project);

            factory.Cleanup();

            Assert.NotNull(file);
            Assert.True(file.IsDisposed && project.IsDisposed);
            // Cleanup must also empty the factory's project list, so nothing disposed stays in it.
            Assert.Empty(factory.Projects);
        }

        [Fact]
        public void OptionsPage_CheckboxShowsTheSavedSettingAndTogglingItChangesTheSetting()
        {
            // The host's page base needs the host's threading to construct, so the page is made without it.
            var page = (METCALOptionsPage)FormatterServices.GetUninitializedObject(typeof(METCALOptionsPage));
            // The setting is set to true first, so a checked box shows that the control reads the
            // stored value.
            page.SaveProcAfterHeaderChange = true;
            using (var control = new METCALOptionsControl(page, System.Drawing.Point.Empty))
            {
                // Single requires that the control's direct children hold exactly one Windows
                // Forms check box.
                var checkBox = control.Controls.OfType<System.Windows.Forms.CheckBox>().Single();
                Assert.True(checkBox.Checked);

                checkBox.Checked = false;

                // Unchecking the box writes to the page at once, without any save step.
                Assert.False(page.SaveProcAfterHeaderChange);
            }
        }

        /// <summary>Writes a procedure project file with its files into the test folder and loads it as the project factory does.</summary>
        private McProjectNode LoadProject(string items, string properties, params (string Name, string Text)[] files)
        {
            foreach (var file in files)
            {
                // Files go straight into dir, beside the project file, so each include name is
                // also a relative path from the project.
                File.WriteAllText(Path.Combine(dir, file.Name), file.Text);
            }

            var path = Path.Combine(dir, "Meter.mcproj");
            // Every call writes Meter.mcproj with the Name property Meter, the caller's extra
            // properties and all items in one ItemGroup; a second call in the same test would
            // overwrite the first project file.
            File.WriteAllText(path, "<Project ToolsVersion=\"4.0\" xmlns=\"http://schemas.microsoft.com/developer/msbuild/2003\">\r\n" +
                "  <PropertyGroup><Name>Meter</Name>" + properties + "</PropertyGroup>\r\n  <ItemGroup>" + items + "</ItemGroup>\r\n</Project>\r\n");
            var project = new McProjectNode();
            // Loading evaluates the file through MSBuild, which under Mono needs the variable set
            // in the static constructor; the caller owns the node and disposes it.
            project.Load(path);
            return project;
        }

        private static Proc Compiled(string text)
        {
            var proc = new Proc();
            // The procedure is read from text and never written to disk, and the caller must
            // dispose it.
            proc.ReadString(text);
            return proc;
        }

        /// <summary>A storage (or another interface) that answers one call (by its method name) with the given value, and every other call with null.</summary>
        private sealed class Answer : RealProxy
        {
            private readonly string method;
            private readonly object value;

            /// <summary>
            /// The type argument lets the same proxy pose as another interface, such as DTE2,
            /// instead of the storage.
            /// </summary>
            public Answer(string method, object value, Type type = null) : base(type ?? typeof(IMetcalStorage))
            {
                this.method = method;
                this.value = value;
            }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                // Matching is by method name alone, so every overload of that name gets the value;
                // the call returns no out arguments.
                return new ReturnMessage(call.MethodName == method ? value : null, null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>
        /// The package as the editor's classes reach it (METCALProjectPackage.Instance) without the
        /// Visual Studio host, which does not run here: only its Metcal output pane and an error list without a task window are there.
        /// </summary>
        private static Pane Host()
        {
            // The catch treats a NullReferenceException from Instance as "no package yet"; once
            // Instance is set below, later calls skip the set-up and reuse the same package and
            // services.
            METCALProjectPackage package;
            try
            {
                package = METCALProjectPackage.Instance;
            }
            catch (NullReferenceException)
            {
                package = (METCALProjectPackage)FormatterServices.GetUninitializedObject(typeof(METCALProjectPackage));
                // The package is made without its constructor, and its finalizer is suppressed so
                // it never runs over fields that were never set.
                GC.SuppressFinalize(package);
                METCALProjectPackage.Instance = package;
                // The package's services: a menu command service with no commands (the command table is the host's) and a status bar.
                foreach (var lockField in new[] { "_servicesLock", "_providerLock" })
                {
                    // On an object made without a constructor these private lock fields are null;
                    // each gets a plain object before the service calls below use it.
                    typeof(Package).GetField(lockField, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(package, new object());
                }

                var servicesField = typeof(Package).GetField("_services", BindingFlags.NonPublic | BindingFlags.Instance);
                // The services field is filled with a new instance of its own declared type, made
                // through a non-public constructor.
                servicesField.SetValue(package, Activator.CreateInstance(servicesField.FieldType, true));
                ((IServiceContainer)package).AddService(typeof(IMenuCommandService), new OleMenuCommandService(new ServiceContainer()));
                ((IServiceContainer)package).AddService(typeof(IVsStatusbar), new Accepting(typeof(IVsStatusbar)).GetTransparentProxy());
            }

            // Every call makes a new pane and a new error list, so a test sees only its own output
            // and task count, while the package and its services are shared.
            var pane = new Pane();
            // The provider is given an Accepting proxy as its service provider, and that proxy
            // hands out itself as the task list.
            typeof(METCALProjectPackage).GetField("errorList", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(package, new ErrorListProvider(new Accepting(typeof(IVsTaskList))));
            typeof(METCALProjectPackage).GetField("outputPaneMetcal", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(package, pane);
            return pane;
        }

        /// <summary>Serves a host interface (IVsTaskList, IVsStatusbar) that accepts every call (the Error List window and the status bar are not there).</summary>
        private sealed class Accepting : RealProxy, IServiceProvider
        {
            public Accepting(Type type) : base(type) { }

            /// <summary>
            /// Only SVsTaskList is served, by this proxy itself; any other service comes back null.
            /// </summary>
            public object GetService(Type serviceType) => serviceType == typeof(SVsTaskList) ? GetTransparentProxy() : null;

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                // A ref or out parameter's type is a by-ref type, whose element type is the
                // value's type; any other parameter keeps its own type.
                var types = call.MethodBase.GetParameters().Select(p => p.ParameterType.GetElementType() ?? p.ParameterType).ToArray();
                // A null argument of a value type is replaced by that type's default, so out
                // parameters come back as zero or default structs.
                var args = call.Args.Select((a, i) => a ?? (types[i].IsValueType ? Activator.CreateInstance(types[i]) : null)).ToArray();
                // Every call returns 0, which is S_OK for the HRESULT-returning host interfaces,
                // with all arguments returned as out arguments.
                return new ReturnMessage(0, args, args.Length, call.LogicalCallContext, call);
            }
        }

        /// <summary>
        /// Every output method, including the task-item ones, appends to Text, so error lines show
        /// up in the text that the tests read.
        /// </summary>
        private sealed class Pane : IVsOutputWindowPane
        {
            public StringBuilder Text { get; } = new StringBuilder();
            public int OutputString(string pszOutputString) { Text.Append(pszOutputString); return 0; }
            public int Activate() => 0;
            public int Hide() => 0;
            public int Clear() { Text.Clear(); return 0; }
            public int FlushToTaskList() => 0;
            public int OutputTaskItemString(string pszOutputString, VSTASKPRIORITY nPriority, VSTASKCATEGORY nCategory, string pszSubcategory, int nBitmap, string pszFilename, uint nLineNum, string pszTaskItemText) => OutputString(pszOutputString);
            public int OutputTaskItemStringEx(string pszOutputString, VSTASKPRIORITY nPriority, VSTASKCATEGORY nCategory, string pszSubcategory, int nBitmap, string pszFilename, uint nLineNum, string pszTaskItemText, string pszLookupKwd) => OutputString(pszOutputString);
            public int GetName(ref string pbstrPaneName) { pbstrPaneName = "MET/CAL"; return 0; }
            public int SetName(string pszPaneName) => 0;
            public int OutputStringThreadSafe(string pszOutputString) => OutputString(pszOutputString);
        }

        /// <summary>A minimal text buffer snapshot over a string, lines split at CR LF.</summary>
        private sealed class TextSnapshot : ITextSnapshot
        {
            private readonly string text;

            /// <summary>
            /// Splits the text into lines at each CR LF. The piece after the last CR LF becomes a
            /// line with a break length of 0, so "a\r\nb" gives [0,1) with a break of 2 and [3,4)
            /// with a break of 0, and text ending in CR LF gets an empty last line.
            /// </summary>
            public TextSnapshot(string text)
            {
                this.text = text;
                var lines = new List<Line>();
                int start = 0;
                for (int i = 0; ; i++)
                {
                    // Ordinal search matches only the two characters CR and LF together; a lone LF
                    // does not end a line.
                    int end = text.IndexOf("\r\n", start, StringComparison.Ordinal);
                    if (end < 0)
                    {
                        lines.Add(new Line(this, i, start, text.Length, 0));
                        break;
                    }

                    lines.Add(new Line(this, i, start, end, 2));
                    start = end + 2;
                }

                Lines = lines;
                // The buffer is made last, once Lines is set, so its CurrentSnapshot is complete.
                TextBuffer = new Buffer(this);
            }

            public IList<Line> Lines { get; }

            public ITextBuffer TextBuffer { get; }
            public Microsoft.VisualStudio.Utilities.IContentType ContentType => null;
            public ITextVersion Version => null;
            public int Length => text.Length;
            public int LineCount => Lines.Count;
            public char this[int position] => text[position];
            IEnumerable<ITextSnapshotLine> ITextSnapshot.Lines => Lines;
            public string GetText(Span span) => text.Substring(span.Start, span.Length);
            public string GetText(int startIndex, int length) => text.Substring(startIndex, length);
            public string GetText() => text;
            public char[] ToCharArray(int startIndex, int length) => text.ToCharArray(startIndex, length);
            public void CopyTo(int sourceIndex, char[] destination, int destinationIndex, int count) => text.CopyTo(sourceIndex, destination, destinationIndex, count);
            /// <summary>
            /// Tracking points and spans are not supported, and the tagger under test must not ask
            /// for them.
            /// </summary>
            public ITrackingPoint CreateTrackingPoint(int position, PointTrackingMode trackingMode) => throw new NotSupportedException();
            public ITrackingPoint CreateTrackingPoint(int position, PointTrackingMode trackingMode, TrackingFidelityMode trackingFidelity) => throw new NotSupportedException();
            public ITrackingSpan CreateTrackingSpan(Span span, SpanTrackingMode trackingMode) => throw new NotSupportedException();
            public ITrackingSpan CreateTrackingSpan(Span span, SpanTrackingMode trackingMode, TrackingFidelityMode trackingFidelity) => throw new NotSupportedException();
            public ITrackingSpan CreateTrackingSpan(int start, int length, SpanTrackingMode trackingMode) => throw new NotSupportedException();
            public ITrackingSpan CreateTrackingSpan(int start, int length, SpanTrackingMode trackingMode, TrackingFidelityMode trackingFidelity) => throw new NotSupportedException();
            public ITextSnapshotLine GetLineFromLineNumber(int lineNumber) => Lines[lineNumber];
            public ITextSnapshotLine GetLineFromPosition(int position) => Lines.Last(l => l.Start.Position <= position);
            public int GetLineNumberFromPosition(int position) => GetLineFromPosition(position).LineNumber;
            public void Write(TextWriter writer, Span span) => writer.Write(GetText(span));
            public void Write(TextWriter writer) => writer.Write(text);

            internal sealed class Line : ITextSnapshotLine
            {
                private readonly int start;
                private readonly int end;

                public Line(TextSnapshot snapshot, int number, int start, int end, int breakLength)
                {
                    TextSnapshot = snapshot;
                    LineNumber = number;
                    this.start = start;
                    this.end = end;
                    LineBreakLength = breakLength;
                }

                private TextSnapshot TextSnapshot { get; }
                public ITextSnapshot Snapshot => TextSnapshot;
                /// <summary>
                /// Extent runs from start to end, without the line break; ExtentIncludingLineBreak
                /// adds LineBreakLength.
                /// </summary>
                public SnapshotSpan Extent => new SnapshotSpan(Snapshot, start, end - start);
                public SnapshotSpan ExtentIncludingLineBreak => new SnapshotSpan(Snapshot, start, end - start + LineBreakLength);
                public int LineNumber { get; }
                public SnapshotPoint Start => new SnapshotPoint(Snapshot, start);
                public int Length => end - start;
                public int LengthIncludingLineBreak => Length + LineBreakLength;
                public SnapshotPoint End => new SnapshotPoint(Snapshot, end);
                public SnapshotPoint EndIncludingLineBreak => new SnapshotPoint(Snapshot, end + LineBreakLength);
                public int LineBreakLength { get; }
                public string GetText() => Snapshot.GetText(start, Length);
                public string GetTextIncludingLineBreak() => Snapshot.GetText(start, LengthIncludingLineBreak);
                public string GetLineBreakText() => Snapshot.GetText(end, LineBreakLength);
            }

            /// <summary>
            /// A read-only buffer: subscriptions to its events are ignored, every edit throws, and
            /// CheckEditAccess and IsReadOnly always say it can't be changed.
            /// </summary>
            private sealed class Buffer : ITextBuffer
            {
                public Buffer(ITextSnapshot snapshot) => CurrentSnapshot = snapshot;
                public ITextSnapshot CurrentSnapshot { get; }
                public Microsoft.VisualStudio.Utilities.IContentType ContentType => null;
                public Microsoft.VisualStudio.Utilities.PropertyCollection Properties { get; } = new Microsoft.VisualStudio.Utilities.PropertyCollection();
                public bool EditInProgress => false;
                public event EventHandler<SnapshotSpanEventArgs> ReadOnlyRegionsChanged { add { } remove { } }
                public event EventHandler<TextContentChangedEventArgs> Changed { add { } remove { } }
                public event EventHandler<TextContentChangedEventArgs> ChangedLowPriority { add { } remove { } }
                public event EventHandler<TextContentChangedEventArgs> ChangedHighPriority { add { } remove { } }
                public event EventHandler<TextContentChangingEventArgs> Changing { add { } remove { } }
                public event EventHandler PostChanged { add { } remove { } }
                public event EventHandler<ContentTypeChangedEventArgs> ContentTypeChanged { add { } remove { } }
                public void ChangeContentType(Microsoft.VisualStudio.Utilities.IContentType newContentType, object editTag) => throw new NotSupportedException();
                public bool CheckEditAccess() => false;
                public ITextEdit CreateEdit(EditOptions options, int? reiteratedVersionNumber, object editTag) => throw new NotSupportedException();
                public ITextEdit CreateEdit() => throw new NotSupportedException();
                public IReadOnlyRegionEdit CreateReadOnlyRegionEdit() => throw new NotSupportedException();
                public ITextSnapshot Delete(Span deleteSpan) => throw new NotSupportedException();
                public NormalizedSpanCollection GetReadOnlyExtents(Span span) => throw new NotSupportedException();
                public ITextSnapshot Insert(int position, string text) => throw new NotSupportedException();
                public bool IsReadOnly(int position) => true;
                public bool IsReadOnly(int position, bool isEdit) => true;
                public bool IsReadOnly(Span span) => true;
                public bool IsReadOnly(Span span, bool isEdit) => true;
                public ITextSnapshot Replace(Span replaceSpan, string replaceWith) => throw new NotSupportedException();
                public void TakeThreadOwnership() { }
            }
        }
    }
}
