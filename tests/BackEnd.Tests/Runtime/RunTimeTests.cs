/*
 * Defines the "Runtime session" collection, whose fixture makes sure a metcal.ini exists, and
 * tests the RunTime engine. The tests cover selecting an asset and a .pxe, running it without a
 * database session so its history lands in RunHistory.xml, writing and reading the history,
 * licence and user calls with no storage, command-line asset selection, and run prompts answered
 * through a proxy storage. They set process-wide state (the RunHistoryReader/Writer singletons'
 * file, McRegistry.MetcalStorage, Cmd, MetcalConfigurationManager), and xUnit runs tests of one
 * collection one after another, so they do not overlap.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Caliburn.Micro;
using Ionic.Zip;
using MetConnect.Storage;
using Metcal.Storage;
using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Configuration;
using Selmetra.Calibration.Metcal.Events;
using Selmetra.Calibration.Metcal.ViewModels;
using Xunit;
using Zaltevik;
using static BackEnd.Tests.TestSupport;

namespace BackEnd.Tests.Runtime
{
    /// <summary>
    /// The engine starts only with a metcal.ini: for the tests of this collection one without a back end is made
    /// when the machine has none, and the metcal.ini found is put back after them.
    /// </summary>
    [CollectionDefinition("Runtime session")]
    public class RuntimeSession : ICollectionFixture<MetcalIniFound>
    {
    }

    /// <summary>
    /// xUnit creates this once before the first test of the collection and disposes it after the
    /// last.
    /// </summary>
    public sealed class MetcalIniFound : IDisposable
    {
        /// <summary>
        /// Null when no metcal.ini existed; Dispose then deletes the file this fixture wrote.
        /// </summary>
        private readonly string _saved;

        public MetcalIniFound()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(MetcalPath.MetcalIni));
            _saved = File.Exists(MetcalPath.MetcalIni) ? File.ReadAllText(MetcalPath.MetcalIni) : null;
            // An existing metcal.ini is left untouched; only a missing one is replaced by this
            // minimal one.
            if (_saved == null) File.WriteAllText(MetcalPath.MetcalIni, "[RunTime]\r\nmode=real\r\n");
        }

        public void Dispose()
        {
            if (_saved != null) File.WriteAllText(MetcalPath.MetcalIni, _saved);
            else File.Delete(MetcalPath.MetcalIni);
        }
    }

    [Collection("Runtime session")]
    public class RunTimeTests
    {
        /// <summary>
        /// A .pxe is a zip; this one holds a project file and two compiled entries, one of them in
        /// a subfolder, saved as Meter.pxe in the given folder.
        /// </summary>
        private static string MakePxe(string dir)
        {
            var path = Path.Combine(dir, "Meter.pxe");
            using (var zip = new ZipFile())
            {
                zip.AddEntry("Meter.mcproj", "<Project />");
                zip.AddEntry("Meter.mc", new byte[] { 1, 2, 3 });
                zip.AddEntry("Sub/Ranges.mc", new byte[] { 4 });
                zip.Save(path);
            }
            return path;
        }

        [Fact]
        public void RunOfSelectedPxe_WithoutDatabaseSession_GoesIntoTheRunHistoryFile()
        {
            // A fresh folder for each test, so the history file starts out absent.
            var dir = NewTempDir();
            var historyFile = Path.Combine(dir, "RunHistory.xml");
            // The reader and writer are singletons shared by the whole process, so both are
            // pointed at this test's file.
            RunHistoryReader.Instance.FileName = historyFile;
            RunHistoryWriter.Instance.FileName = historyFile;
            var runner = new CommandRunner(new EventAggregator());
            var history = new RunHistoryViewModel(null);
            // The run's EventRunHistory goes through this runner to the history view model.
            runner.Subscribe<EventRunHistory>(history);

            var engine = new RunTime(runner);
            // Nothing is selected yet, so starting returns ScriptInvalid.
            Assert.Equal(RunTime.ScriptInvalid, engine.StartProcedureExecution(IntPtr.Zero));

            Assert.True(engine.SetAsset("UUT-7"));
            // A path that does not exist is refused and does not replace the selection.
            Assert.False(engine.SetSelectedProcedureExecutable(Path.Combine(dir, "missing.pxe"), null));
            string pxe = MakePxe(dir);
            // The id passed here comes back as the history item's TpdUid.
            Assert.True(engine.SetSelectedProcedureExecutable(pxe, "tpd-1"));
            Assert.Equal(pxe, engine.SelectedProcedureName);

            // StartProcedureExecution returns only when the run has ended, so IsRunning is already
            // false.
            Assert.Equal(RunTime.ScriptFinished, engine.StartProcedureExecution(IntPtr.Zero));
            Assert.False(engine.IsRunning);

            Assert.True(RunHistoryReader.Instance.ReadRunHistoryFile(true));
            var item = RunHistoryReader.Instance.GetHistoryItem(0);
            Assert.Equal("UUT-7", item.UUTAssetNumber);
            Assert.Equal(pxe, item.Procedure);
            Assert.Equal("tpd-1", item.TpdUid);
            Assert.Equal("Meter.pxe", item.ProcedureNoPath);
            // Exactly one entry exists; asking past the end returns null and does not throw.
            Assert.Null(RunHistoryReader.Instance.GetHistoryItem(1));

            // Voiding the selection makes a start invalid again.
            engine.VoidSelectedProcedure();
            Assert.Equal(RunTime.ScriptInvalid, engine.StartProcedureExecution(IntPtr.Zero));
        }

        [Fact]
        public void RunHistory_IsReadBackNewestFirst_AndAMissingFolderFails()
        {
            var dir = NewTempDir();
            var writer = RunHistoryWriter.Instance;
            writer.FileName = Path.Combine(dir, "RunHistory.xml");
            // The writer is a shared singleton and may still hold items from an earlier test, so
            // it is cleared first.
            writer.ClearData();
            writer.AddRunHistoryList(new[]
            {
                new RunHistoryItem { DateTimeItem = new DateTime(2024, 3, 1, 9, 0, 0), UUTAssetNumber = "A", Procedure = @"C:\p\a.pxe", SectionsChosen = 2, TotalSections = 5 },
                new RunHistoryItem { DateTimeItem = new DateTime(2024, 3, 2, 9, 0, 0), UUTAssetNumber = "B", Procedure = @"C:\p\b.pxe" },
            }.ToList());
            Assert.True(writer.WriteRunHistoryFile());

            var reader = RunHistoryReader.Instance;
            reader.FileName = writer.FileName;
            Assert.True(reader.ReadRunHistoryFile(true));
            Assert.Equal(2, reader.HistoryNodesCount);
            // B, dated 2 March, is read back before A, dated 1 March.
            Assert.Equal("B", reader.GetHistoryItem(0).UUTAssetNumber);
            Assert.Equal(2, reader.GetHistoryItem(1).SectionsChosen);
            Assert.Equal(5, reader.GetHistoryItem(1).TotalSections);
            // SectionText is built from SectionsChosen and TotalSections, here 2 of 5.
            Assert.Contains("2", reader.GetHistoryItem(1).SectionText);

            writer.FileName = Path.Combine(dir, "no such folder", "RunHistory.xml");
            // A missing folder makes writing return false, not throw, and reading the missing file
            // fails the same way.
            Assert.False(writer.WriteRunHistoryFile());
            reader.FileName = writer.FileName;
            Assert.False(reader.ReadRunHistoryFile(true));
        }

        [Fact]
        public void WithoutLicenceDatabase_NoLicenceIsInForce_AndUsersCannotBeChanged()
        {
            var engine = new RunTime(new CommandRunner(new EventAggregator()));
            // This holds only because the other tests of the collection put
            // McRegistry.MetcalStorage back after using it.
            Assert.Null(McRegistry.MetcalStorage);
            Assert.False(RunTime.IsLicenseStillValid());
            Assert.True(RunTime.IsLicenseExpired());
            // With no licence store the date comes back as DateTime.MaxValue, yet the licence
            // still counts as expired.
            Assert.Equal(DateTime.MaxValue, RunTime.GetLicenseExpirationDate());
            Assert.Empty(engine.GetAllUserAccounts(true, false));
            Assert.False(engine.AddUpdateUserAccount(new UserAccount { ID = Guid.NewGuid(), UserName = "u" }, true));
            Assert.False(engine.ApplyLicenses("any text"));
            Assert.Equal(0, engine.SelectAssetViaWorkOrder());
        }

        /// <summary>The local start (-p pxe -n asset): the setup's asset selection takes the command line's asset.</summary>
        [Fact]
        public void LocalStart_SelectsTheAssetTheCommandLineNames()
        {
            var engine = new RunTime(new CommandRunner(new EventAggregator()));
            // Cmd holds the parsed command line for the whole process; the finally block clears it
            // so later tests do not see -n.
            Cmd.Parse(new[] { "-p", "Local.pxe", "-n", "UUT-9" });
            try
            {
                // With no storage, selection takes the asset number straight from -n and reports
                // Selected.
                Assert.Equal(RunTime.Selected, engine.SelectAsset(IntPtr.Zero));
                Assert.Equal("UUT-9", engine.SelectedAsset.Number);
            }
            finally
            {
                Cmd.Clear();
            }
        }

        /// <summary>
        /// A storage that has every asset and notes each prompt it is asked ("file pre|post asset"), the
        /// operator cancelling the file named in Cancel (only GetAsset and Prompt answer).
        /// </summary>
        private class SessionStorage : RealProxy
        {
            public string Cancel;
            public readonly List<string> Prompts = new List<string>();

            public SessionStorage() : base(typeof(IMetcalStorage)) { }

            /// <summary>
            /// The transparent proxy routes every IMetcalStorage call here; calls other than
            /// GetAsset and Prompt get a null result.
            /// </summary>
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                var args = call.Args;
                object result = null;
                // GetAsset's first argument is the number, and the asset returned carries it.
                if (call.MethodName == "GetAsset") result = new ConAsset { Number = (string)args[0] };
                else if (call.MethodName == "Prompt")
                {
                    // Prompt's arguments: index 1 the asset, 2 the prompt file, 4 pre or post; a
                    // pre-test prompt on "pre.json" for UUT-7 is noted as "pre.json pre UUT-7".
                    Prompts.Add($"{args[2]} {((bool)args[4] ? "pre" : "post")} {((IAsset)args[1]).Number}");
                    // Index 6 is the out flag for cancelling; it is true only for the file named
                    // in Cancel.
                    args[6] = Equals(args[2], Cancel);
                }
                // The args array is handed back as the out arguments, so the value set at index 6
                // reaches the caller's out parameter.
                return new ReturnMessage(result, args, args.Length, call.LogicalCallContext, call);
            }
        }

        [Fact]
        public void Run_AsksThePromptsMetcalIniNames_AndACancelledPreTestPromptStopsIt()
        {
            var dir = NewTempDir();
            RunHistoryWriter.Instance.FileName = RunHistoryReader.Instance.FileName = Path.Combine(dir, "RunHistory.xml");
            var runner = new CommandRunner(new EventAggregator());
            runner.Subscribe<EventRunHistory>(new RunHistoryViewModel(null));
            var mcm = MetcalConfigurationManager.Instance;
            // Four process-wide settings are saved together and put back in the finally block.
            var saved = (McRegistry.MetcalStorage, mcm.PreTestPrompt, mcm.PassPrompt, mcm.FailPrompt);
            var session = new SessionStorage();
            try
            {
                // The transparent proxy is an IMetcalStorage whose calls all land in
                // SessionStorage.Invoke.
                McRegistry.MetcalStorage = (IMetcalStorage)session.GetTransparentProxy();
                mcm.PreTestPrompt = "pre.json";
                mcm.PassPrompt = "pass.json";
                mcm.FailPrompt = "fail.json";
                var engine = new RunTime(runner);
                Assert.True(engine.SetAsset("UUT-7"));
                Assert.True(engine.SetSelectedProcedureExecutable(MakePxe(dir), null));

                session.Cancel = "pre.json";
                // Cancelling the pre-test prompt aborts the run before any history is written, so
                // the file never appears.
                Assert.Equal(RunTime.ScriptAborted, engine.StartProcedureExecution(IntPtr.Zero));
                Assert.Equal(new[] { "pre.json pre UUT-7" }, session.Prompts);
                Assert.False(File.Exists(RunHistoryWriter.Instance.FileName));

                session.Cancel = null;
                Assert.Equal(RunTime.ScriptFinished, engine.StartProcedureExecution(IntPtr.Zero));
                // The list keeps growing across runs: the second run asks the pre-test prompt
                // again and then the pass prompt; the fail prompt is not asked.
                Assert.Equal(new[] { "pre.json pre UUT-7", "pre.json pre UUT-7", "pass.json post UUT-7" }, session.Prompts);
                Assert.True(RunHistoryReader.Instance.ReadRunHistoryFile(true));
            }
            finally
            {
                (McRegistry.MetcalStorage, mcm.PreTestPrompt, mcm.PassPrompt, mcm.FailPrompt) = saved;
            }
        }
    }
}
