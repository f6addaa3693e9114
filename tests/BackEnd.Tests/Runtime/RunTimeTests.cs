using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Caliburn.Micro;
using Ionic.Zip;
using MetCalConfigurationLib;
using MetConnect.Storage;
using Metcal.Storage;
using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Configuration;
using Selmetra.Calibration.Metcal.Enums;
using Selmetra.Calibration.Metcal.Events;
using Selmetra.Calibration.Metcal.ViewModels;
using Xunit;
using Zaltevik;

namespace BackEnd.Tests.Runtime
{
    [Collection("Runtime session")]
    public class RunTimeTests
    {
        private static string NewTempDir()
        {
            var dir = Path.Combine(Path.GetTempPath(), "backend-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>The engine starts only with a metcal.ini; one without a back end is made when the machine has none.</summary>
        private static void EnsureMetcalIni()
        {
            if (!File.Exists(MetcalPath.MetcalIni))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(MetcalPath.MetcalIni));
                File.WriteAllText(MetcalPath.MetcalIni, "[RunTime]\r\nmode=real\r\n");
            }
        }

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
            EnsureMetcalIni();
            var dir = NewTempDir();
            var historyFile = Path.Combine(dir, "RunHistory.xml");
            RunHistoryReader.Instance.FileName = historyFile;
            RunHistoryWriter.Instance.FileName = historyFile;
            var runner = new CommandRunner(new EventAggregator());
            var history = new RunHistoryViewModel(null);
            runner.Subscribe<EventRunHistory>(history);

            var engine = new RunTime(runner);
            Assert.Equal(RunTime.ScriptInvalid, engine.StartProcedureExecution(IntPtr.Zero));

            Assert.True(engine.SetAsset("UUT-7"));
            Assert.False(engine.SetSelectedProcedureExecutable(Path.Combine(dir, "missing.pxe"), null));
            string pxe = MakePxe(dir);
            Assert.True(engine.SetSelectedProcedureExecutable(pxe, "tpd-1"));
            Assert.Equal(pxe, engine.SelectedProcedureName);

            Assert.Equal(RunTime.ScriptFinished, engine.StartProcedureExecution(IntPtr.Zero));
            Assert.False(engine.IsRunning);

            Assert.True(RunHistoryReader.Instance.ReadRunHistoryFile(true));
            var item = RunHistoryReader.Instance.GetHistoryItem(0);
            Assert.Equal("UUT-7", item.UUTAssetNumber);
            Assert.Equal(pxe, item.Procedure);
            Assert.Equal("tpd-1", item.TpdUid);
            Assert.Equal("Meter.pxe", item.ProcedureNoPath);
            Assert.Null(RunHistoryReader.Instance.GetHistoryItem(1));

            engine.VoidSelectedProcedure();
            Assert.Equal(RunTime.ScriptInvalid, engine.StartProcedureExecution(IntPtr.Zero));
        }

        [Fact]
        public void RunHistory_IsReadBackNewestFirst_AndAMissingFolderFails()
        {
            var dir = NewTempDir();
            var writer = RunHistoryWriter.Instance;
            writer.FileName = Path.Combine(dir, "RunHistory.xml");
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
            Assert.Equal("B", reader.GetHistoryItem(0).UUTAssetNumber);
            Assert.Equal(2, reader.GetHistoryItem(1).SectionsChosen);
            Assert.Equal(5, reader.GetHistoryItem(1).TotalSections);
            Assert.Contains("2", reader.GetHistoryItem(1).SectionText);

            writer.FileName = Path.Combine(dir, "no such folder", "RunHistory.xml");
            Assert.False(writer.WriteRunHistoryFile());
            reader.FileName = writer.FileName;
            Assert.False(reader.ReadRunHistoryFile(true));
        }

        [Fact]
        public void WithoutLicenceDatabase_NoLicenceIsInForce_AndUsersCannotBeChanged()
        {
            EnsureMetcalIni();
            var engine = new RunTime(new CommandRunner(new EventAggregator()));
            Assert.Null(McRegistry.MetcalStorage);
            Assert.False(RunTime.IsLicenseStillValid());
            Assert.True(RunTime.IsLicenseExpired());
            Assert.Equal(DateTime.MinValue, RunTime.GetLicenseExpirationDate());
            Assert.Empty(engine.GetAllUserAccounts(true, false));
            Assert.False(engine.AddUpdateUserAccount(new UserAccount { ID = Guid.NewGuid(), UserName = "u" }, true));
            Assert.False(engine.ApplyLicenses("any text"));
            Assert.Equal(0, engine.SelectAssetViaWorkOrder());
        }

        [Fact]
        public void CommandLine_NamesAssetProcedureWorkOrderAndType()
        {
            Cmd.Parse(new[] { "/@LAuser:pw", "-n", "UUT-1", "-P", "Meter.pxe", "-w", "WO-9", "-t", "1234", "-x" });
            Assert.Equal("UUT-1", Cmd.Asset);
            Assert.Equal("Meter.pxe", Cmd.Pxe);
            Assert.Equal("WO-9", Cmd.WorkOrder);
            Assert.Equal("1234", Cmd.TypeProcedureDefaultUID);
            Cmd.Clear();
            Assert.Null(Cmd.Asset);
            Assert.Null(Cmd.WorkOrder);
        }

        /// <summary>
        /// A storage whose session grants the named permissions, has every asset and notes each prompt
        /// it is asked ("file pre|post asset"), the operator cancelling the file named in Cancel (only
        /// SecurityConfig, SetSecurityConfiguration, GetAsset and Prompt answer).
        /// </summary>
        private class SessionStorage : RealProxy
        {
            public string Granted = string.Empty;
            public int Reads;
            public string Cancel;
            public readonly List<string> Prompts = new List<string>();

            public SessionStorage() : base(typeof(IMetcalStorage)) { }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                var args = call.Args;
                object result = null;
                if (call.MethodName == "get_SecurityConfig") result = Granted;
                else if (call.MethodName == "SetSecurityConfiguration") Reads++;
                else if (call.MethodName == "GetAsset") result = new ConAsset { Number = (string)args[0] };
                else if (call.MethodName == "Prompt")
                {
                    Prompts.Add($"{args[2]} {((bool)args[4] ? "pre" : "post")} {((IAsset)args[1]).Number}");
                    args[6] = Equals(args[2], Cancel);
                }
                return new ReturnMessage(result, args, args.Length, call.LogicalCallContext, call);
            }
        }

        [Fact]
        public void Run_AsksThePromptsMetcalIniNames_AndACancelledPreTestPromptStopsIt()
        {
            EnsureMetcalIni();
            var dir = NewTempDir();
            RunHistoryWriter.Instance.FileName = RunHistoryReader.Instance.FileName = Path.Combine(dir, "RunHistory.xml");
            var runner = new CommandRunner(new EventAggregator());
            runner.Subscribe<EventRunHistory>(new RunHistoryViewModel(null));
            var mcm = MetcalConfigurationManager.Instance;
            var saved = (McRegistry.MetcalStorage, mcm.PreTestPrompt, mcm.PassPrompt, mcm.FailPrompt);
            var session = new SessionStorage();
            try
            {
                McRegistry.MetcalStorage = (IMetcalStorage)session.GetTransparentProxy();
                mcm.PreTestPrompt = "pre.json";
                mcm.PassPrompt = "pass.json";
                mcm.FailPrompt = "fail.json";
                var engine = new RunTime(runner);
                Assert.True(engine.SetAsset("UUT-7"));
                Assert.True(engine.SetSelectedProcedureExecutable(MakePxe(dir), null));

                session.Cancel = "pre.json";
                Assert.Equal(RunTime.ScriptAborted, engine.StartProcedureExecution(IntPtr.Zero));
                Assert.Equal(new[] { "pre.json pre UUT-7" }, session.Prompts);
                Assert.False(File.Exists(RunHistoryWriter.Instance.FileName));

                session.Cancel = null;
                Assert.Equal(RunTime.ScriptFinished, engine.StartProcedureExecution(IntPtr.Zero));
                Assert.Equal(new[] { "pre.json pre UUT-7", "pre.json pre UUT-7", "pass.json post UUT-7" }, session.Prompts);
                Assert.True(RunHistoryReader.Instance.ReadRunHistoryFile(true));
            }
            finally
            {
                (McRegistry.MetcalStorage, mcm.PreTestPrompt, mcm.PassPrompt, mcm.FailPrompt) = saved;
            }
        }

        [Fact]
        public void Permissions_FollowTheSignedInUsersSecurityConfig()
        {
            var config = MetCalConfiguration.GetInstance();
            var saved = McRegistry.MetcalStorage;
            try
            {
                McRegistry.MetcalStorage = null;
                config.ResetPermissions();
                Assert.True(config.IsEnabled(SecurableItem.ManageUsers));

                var session = new SessionStorage { Granted = "Manage Users, Play" };
                McRegistry.MetcalStorage = (IMetcalStorage)session.GetTransparentProxy();
                config.ResetPermissions();
                Assert.True(config.IsVisible(SecurableItem.ManageUsers));
                Assert.True(config.IsEnabled(SecurableItem.Play));
                Assert.False(config.IsEnabled(SecurableItem.ManageLicenses));

                session.Granted = "Manage Licenses";
                Assert.False(config.IsEnabled(SecurableItem.ManageLicenses));
                config.ResetPermissions();
                Assert.True(config.IsEnabled(SecurableItem.ManageLicenses));
                Assert.False(config.IsEnabled(SecurableItem.Play));
                Assert.Equal(2, session.Reads);
            }
            finally
            {
                McRegistry.MetcalStorage = saved;
                config.ResetPermissions();
            }
        }
    }
}
