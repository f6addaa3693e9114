using System;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Caliburn.Micro;
using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Helpers;
using Xunit;

namespace BackEnd.Tests.Runtime
{
    /// <summary>
    /// The program's start as App.xaml makes it: the bootstrapper's constructor and Configure (with no WPF
    /// application object, so nothing hooks Startup) and GetInstance through Caliburn's IoC. metcal.ini names a
    /// shared folder holding the communication defaults; the test puts back the metcal.ini that was there. Every
    /// test that loads metcal.ini or moves the log is in this collection, so none does so in between.
    /// </summary>
    [Collection("Runtime session")]
    public class BootstrapperTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "backend-tests", Guid.NewGuid().ToString("N"));
        private readonly string _savedIni;

        public BootstrapperTests()
        {
            Directory.CreateDirectory(_dir);
            File.WriteAllText(Path.Combine(_dir, "instrument_default_comm_settings.json"), "{}");
            Directory.CreateDirectory(Path.GetDirectoryName(MetcalPath.MetcalIni));
            _savedIni = File.Exists(MetcalPath.MetcalIni) ? File.ReadAllText(MetcalPath.MetcalIni) : null;
            File.WriteAllText(MetcalPath.MetcalIni, "[startup]\r\nshareddir=" + _dir + "\r\n");
        }

        public void Dispose()
        {
            if (_savedIni != null) File.WriteAllText(MetcalPath.MetcalIni, _savedIni);
            else File.Delete(MetcalPath.MetcalIni);
        }

        [Fact]
        public void Start_LogsBanner_LoadsSettings_AndResolvesOnlyComposedExports()
        {
            var logs = MetcalPath.LogFilesPath();
            var before = Directory.GetFiles(logs, "metcal_*.log").ToDictionary(f => f, f => new FileInfo(f).Length);
            // A failed start ends in a message box that nobody closes here: the start runs beside the test.
            var startup = new Thread(() => new MCRBootstrapper()) { IsBackground = true };
            startup.Start();
            Assert.True(startup.Join(TimeSpan.FromMinutes(2)), "the start stopped at its error message");
            MCLogger.Flush();
            // The log this start made: what its logs gained past their length before it.
            var log = string.Concat(Directory.GetFiles(logs, "metcal_*.log").Select(f =>
                Encoding.UTF8.GetString(File.ReadAllBytes(f).Skip(before.TryGetValue(f, out var n) ? (int)n : 0).ToArray())));
            var banner = log.LastIndexOf("Runtime Startup", StringComparison.Ordinal);
            Assert.True(banner >= 0);
            Assert.Contains("Loading default communication settings", log.Substring(banner));
            Assert.DoesNotContain("ctor() Exception", log.Substring(banner));

            Assert.IsType<EventAggregator>(IoC.Get<IEventAggregator>());
            Assert.NotNull(IoC.Get<CompositionContainer>());
            var missing = Assert.Throws<Exception>(() => IoC.GetInstance(typeof(IDisposable), null));
            Assert.Contains("System.IDisposable", missing.Message);
        }
    }
}
