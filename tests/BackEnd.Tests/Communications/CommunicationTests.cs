/*
 * Drives CommunicationBase ports end to end: each test configures a port from an address spec,
 * opens it and checks replies, error codes and messages. The instruments are played by the
 * simulated GPIB and VISA registries or, for the serial port, by a background thread on the master
 * side of a pseudo-terminal. The constructor resets those registries and creates a per-test folder
 * that Dispose deletes, so each test registers its own instruments. CommunicationManager is one
 * shared instance, so tests that change it put it back in finally blocks. A port is configured
 * before Open, and opened before Query, Send or Receive.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Metcal.DeviceCommTestWrapper;
using Newtonsoft.Json;
using Selmetra.Calibration.Communications;
using Selmetra.Calibration.Communications.Helpers;
using Selmetra.Communications;
using Selmetra.Communications.Enumerations;
using Selmetra.Communications.Settings;
using Xunit;
using Gpib = NationalInstruments.NI4882.SimulatedInstruments;
using Visa = NationalInstruments.Visa.SimulatedInstruments;

namespace BackEnd.Tests.Communications
{
    /// <summary>
    /// Instrument communication through CommunicationManager and the ports of 007: a serial port over a
    /// real pseudo-terminal pair, GPIB and VISA through the driver stand-ins of stubs/.
    /// </summary>
    public class CommunicationTests : IDisposable
    {
        /// <summary>
        /// The manager is a single shared instance, so whatever one test leaves in it (interfaces,
        /// simulation mode, loaded default settings) is seen by the next.
        /// </summary>
        private static CommunicationManager Manager => CommunicationManager.Instance;
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "comm-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Runs before every test: the GPIB registry is emptied and set back to one board, and the
        /// VISA registry is emptied, so a test sees only the instruments it adds.
        /// </summary>
        public CommunicationTests()
        {
            Directory.CreateDirectory(_dir);
            Gpib.Clear();
            Gpib.BoardCount = 1;
            Visa.Clear();
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// Builds a port and applies the spec but does not open it, so callers still call Open; a
        /// spec the settings reject throws here, which the bad-address case relies on.
        /// </summary>
        private static CommunicationBase Open(InterfaceType type, string spec)
        {
            var port = new CommunicationBase();
            port.ConfigureCommSettings(type, spec);
            return port;
        }

        /// <summary>
        /// Reply function for the simulated instruments: only the exact line "*IDN?\n" is answered,
        /// with a reply that carries its own newline; any other command gives null, which
        /// PseudoTerminal.Answer turns into no reply.
        /// </summary>
        private static string Idn(string command) => command == "*IDN?\n" ? "SIM,INSTRUMENT,1\n" : null;

        [Fact]
        public void SerialPort_QueriesInstrumentOverPseudoTerminal()
        {
            using (var pty = new PseudoTerminal())
            {
                // The settings only accept COMn names: link one to the pty's slave side in a temp folder.
                Assert.Equal(0, PseudoTerminal.symlink(pty.SlaveName, Path.Combine(_dir, "COM91")));
                // The instrument runs on its own thread because its read loop blocks waiting for
                // commands; as a background thread it cannot keep the test process alive.
                var instrument = new Thread(() => pty.Answer(Idn)) { IsBackground = true };
                instrument.Start();

                var port = new CommunicationBase();
                // The terminators are passed as the two characters backslash and n, not as a
                // newline; the reply coming back without its newline at the Query check shows they
                // act as one.
                port.ConfigureCommSettings(InterfaceType.Serial, "COM91:9600,N,8,1,N", "\\n", "\\n", 3000);
                var cwd = Environment.CurrentDirectory;
                // The current directory is process-wide, so it points at the folder holding the
                // COM91 link only while Open runs, and is restored even when Open fails.
                Environment.CurrentDirectory = _dir;
                try { Assert.True(port.Open(), port.LastErrorMessage); }
                finally { Environment.CurrentDirectory = cwd; }

                // Query writes the command and reads the reply; 0 means success, and the response
                // comes back without the newline the instrument sent.
                Assert.Equal(0, port.Query("*IDN?\n", out var response, false));
                Assert.Equal("SIM,INSTRUMENT,1", response);
                Assert.Equal("COM91:9600,N,8,1,N", port.Settings.AsString);
                Assert.True(port.Close());
            }
        }

        [Fact]
        public void Gpib_OpensQueriesAndReportsBadAddressNoListenerAndTimeout()
        {
            // The first two arguments are the board and primary address, matching the spec GPIB0:5
            // and Received(0, 5) below.
            Gpib.Add(0, 5, 0, Idn);
            Gpib.Add(0, 9, 0, null); // present on the bus but never takes data

            var port = Open(InterfaceType.GPIB, "GPIB0:5");
            Assert.True(port.Open(), port.LastErrorMessage);
            Assert.Equal(0, port.Query("*IDN?\n", out var response, false));
            Assert.Equal("SIM,INSTRUMENT,1", response);
            Assert.Equal(new[] { "*IDN?\n" }, Gpib.Received(0, 5));

            var missing = Open(InterfaceType.GPIB, "GPIB0:7");
            // Nothing is registered at address 7, so Open fails and reports it through
            // LastErrorMessage and LastErrorCode instead of throwing.
            Assert.False(missing.Open());
            Assert.Equal("No listener found at address 7 on board 0.", missing.LastErrorMessage);
            Assert.Equal(65535u, missing.LastErrorCode);

            var busy = Open(InterfaceType.GPIB, "GPIB0:9");
            // Address 9 is present, so Open succeeds; the failure shows only on the first write,
            // as return value 1, error code 21 and a write-timeout message.
            Assert.True(busy.Open());
            Assert.Equal(1, busy.Send("*RST\n", false));
            Assert.Equal(21u, busy.LastErrorCode);
            Assert.StartsWith("Write timeout", busy.LastErrorMessage);

            // A spec without the GPIB prefix is rejected while configuring, as a plain Exception,
            // before any port is opened.
            var bad = Assert.Throws<Exception>(() => Open(InterfaceType.GPIB, "0:45"));
            Assert.Equal("Invalid address format: 0:45", bad.Message);
        }

        [Fact]
        public void Gpib_ReadWithNothingToSend_ReportsReadTimeout()
        {
            Gpib.Add(0, 5, 0, Idn);
            var port = Open(InterfaceType.GPIB, "GPIB0:5");
            Assert.True(port.Open(), port.LastErrorMessage);

            // The port rereads for its 30 s read timeout before it reports one.
            Assert.Equal(3, port.Receive(out _, false));
            // Read and write timeouts carry the same code 21, so the message and the return value
            // (3 here, 1 for the write timeout) tell them apart.
            Assert.Equal(21u, port.LastErrorCode);
            Assert.StartsWith("Read timeout", port.LastErrorMessage);
        }

        [Fact]
        public void Gpib_SendsOnlyTheCountedBytesOfABuffer()
        {
            Gpib.Add(0, 5, 0, Idn);
            var port = Open(InterfaceType.GPIB, "GPIB0:5");
            Assert.True(port.Open(), port.LastErrorMessage);

            // The count 5 covers exactly "*RST\n"; the six X bytes after it stay in the buffer and
            // must not reach the instrument.
            Assert.Equal(0, port.Send(Encoding.ASCII.GetBytes("*RST\nXXXXXX"), 5, false));
            Assert.Equal(new[] { "*RST\n" }, Gpib.Received(0, 5));
        }

        [Fact]
        public void DeviceCheck_FindsGpibInstrumentAtItsAddressOnly()
        {
            Gpib.Add(0, 5, 0, Idn);
            Manager.GpibEnumerateBoards(true); // the boards as the program finds them: not yet configured

            // The options page's "Check" button for a GPIB device.
            var check = new DeviceCommTestWrapper();
            // Only the interface and primary address are filled in; the check succeeds for the
            // instrument registered at 5 and fails for 7, where nothing is registered.
            Assert.True(check.TestDeviceCommunication(new ManagedAddr { dev_interface = (short)InterfaceType.GPIB, primaryAddress = 5 }));
            Assert.False(check.TestDeviceCommunication(new ManagedAddr { dev_interface = (short)InterfaceType.GPIB, primaryAddress = 7 }));
        }

        [Fact]
        public void Visa_OpensQueriesAndReportsUnknownResource()
        {
            const string usb = "USB0::0x1234::0x5678::SN1::INSTR";
            Visa.Add(usb, Idn);

            var port = Open(InterfaceType.VISA, usb);
            Assert.True(port.Open(), port.LastErrorMessage);
            // A USB INSTR resource id yields the USBTMC resource type in the port's VISA settings.
            Assert.Equal(VisaResourceType.USBTMC, ((VisaSettings)port.Settings).ResourceType);
            Assert.Equal(0, port.Query("*IDN?\n", out var response, false));
            Assert.Equal("SIM,INSTRUMENT,1", response);

            var missing = Open(InterfaceType.VISA, "TCPIP0::localhost::inst0::INSTR");
            // No resource is registered under this TCPIP id, so Open fails and leaves the status
            // code in LastErrorCode rather than throwing.
            Assert.False(missing.Open());
            Assert.Contains("No devices detected at this address", missing.LastErrorMessage);
            Assert.Equal(0xBFFF0011u, missing.LastErrorCode);
        }

        [Fact]
        public void Manager_GivesVisaSettingsForResourceWithComInHostName()
        {
            const string id = "TCPIP0::meter.example.com::inst0::INSTR";
            // The host name contains "com", which must not make the manager read the id as a
            // serial COM port; removing the interface in finally keeps the shared manager from
            // carrying it into other tests.
            try
            {
                Assert.IsType<VisaSettings>(Manager.GetCommunicationsInterface(id).Settings);
            }
            finally { Manager.RemoveCommunicationsInterface(id); }
        }

        [Fact]
        public void Manager_ListsBoardsListenersAndVisaResources()
        {
            Gpib.BoardCount = 2;
            Gpib.Add(0, 8, 0, Idn);
            Gpib.Add(1, 22, 0, Idn);
            Visa.Add("USB0::0x1::0x2::A::INSTR", Idn);
            Visa.Add("USB0::0x1::0x2::B::INSTR", Idn);
            Visa.Add("TCPIP0::localhost::5025::SOCKET", Idn);
            Visa.Add("USB0::0x1::0x2::C::RAW", Idn); // not an instrument resource: filtered out

            Assert.Equal(new List<int> { 0, 1 }, InterfacesInfo.GetAllAvailableIEEEBoardNumbers());
            Assert.True(Manager.GpibConfigureAllBoards());
            // Listeners come back as board:address with the address padded to two digits, so
            // address 8 on board 0 gives 0:08.
            Assert.Equal(new List<string> { "0:08", "1:22" }, Manager.GpibGetAllListeners());
            Assert.True(Manager.GpibFindListener(1, 22));
            // With two boards the valid numbers are 0 and 1, so board 2 throws
            // ArgumentOutOfRangeException rather than returning false.
            Assert.Throws<ArgumentOutOfRangeException>(() => Manager.GpibFindListener(2, 22));

            Assert.Equal(new List<string> { "TCPIP0::localhost::5025::SOCKET" }, Manager.VisaGetTcpipResourceIds());
            InterfacesInfo.SetUpUSBTMCResourceIds(new List<string> { "USB0::0x1::0x2::A::INSTR" }, null);
            // After A is passed to SetUpUSBTMCResourceIds only B is left as available: A is no
            // longer offered, and the RAW resource is filtered out.
            Assert.Equal(new List<string> { "USB0::0x1::0x2::B::INSTR" }, InterfacesInfo.GetAllAvailableUSBTMCResourceIds());

            // Simulation mode answers from the demo lists, whatever the drivers report.
            Manager.SimulationMode = true;
            // No instrument is simulated at board 0 address 13, so this entry comes from the demo
            // list; the mode is switched back in finally because the manager is shared.
            try { Assert.Contains("0:13", Manager.GpibGetAllListeners()); }
            finally { Manager.SimulationMode = false; }
        }

        [Fact]
        public void DefaultCommSettingsFile_SavesLoadsAndAppliesDefaults()
        {
            var serial = new DefaultCommSettings(InterfaceType.Serial)
            {
                SerialPort = "COM3", BaudRate = BaudRate._19200, Parity = System.IO.Ports.Parity.Even,
                HandShake = HandshakeOptions.RtsCts, CommandTerminator = Terminator.CRLF, Timeout = 5000
            };
            var gpib = new DefaultCommSettings(InterfaceType.GPIB) { PrimaryAddress = 4, SecondaryAddress = 2 };
            var file = new Dictionary<string, DefaultCommSettings> { { "Meter A", serial }, { "Meter B", gpib } };
            // The file is JSON keyed by instrument name, written under the file name the manager
            // looks for in the folder it is given.
            File.WriteAllText(Path.Combine(_dir, "instrument_default_comm_settings.json"), JsonConvert.SerializeObject(file));

            Manager.LoadDefaultCommSettingsConfigurationFile(_dir);

            var loaded = Manager.GetDefaultCommSettings("Meter A");
            // The short form is port:baud,parity,data bits,stop bits,handshake: Even gives E and
            // RtsCts gives H, while 8 and 1 are the settings' own defaults.
            Assert.Equal("COM3:19200,E,8,1,H", loaded.ToString());
            Assert.Equal(Terminator.CRLF, loaded.CommandTerminator);
            // Converting to interface settings and back through CommSettings keeps terminators and
            // timeout: CRLF shows as <CR><LF>, the unset reply terminator as <LF>, and 5000 as
            // 5000ms.
            var roundTrip = (SerialSettings)new CommSettings(loaded.ToInterfaceSettings()).ToInterfaceSettings();
            Assert.Equal("COM3:19200,E,8,1,H,<CR><LF>,<LF>,5000ms", roundTrip.AllSettings);

            // An unknown name gives settings of type None rather than null or an exception, so
            // callers check InterfaceType.
            Assert.Equal(InterfaceType.None, Manager.GetDefaultCommSettings("Unknown meter").InterfaceType);
            Assert.Equal(InterfaceType.UserConfigured, Manager.GetDefaultCommSettings("Meter A", true).InterfaceType);

            // Defaults fill only what the device's settings leave unset.
            var settings = new GpibSettings { PrimaryAddress = 12, Timeout = 100 };
            // The device keeps its own primary address 12 over Meter B's 4 and takes the secondary
            // address 2, which it left unset.
            Manager.ApplyMissingDefaultCommSettings("Meter B", settings);
            Assert.Equal("0:12,<LF>,<LF>,2000ms", settings.AllSettings);
            Assert.Equal(2, settings.SecondaryAddress);

            // A folder without the file makes the load throw a plain Exception whose message says
            // the file was not found.
            var missing = Assert.Throws<Exception>(() => Manager.LoadDefaultCommSettingsConfigurationFile(Path.Combine(_dir, "none")));
            Assert.Contains("was not found", missing.Message);
        }

        /// <summary>A pseudo-terminal pair: the test plays the instrument on the master side.</summary>
        private sealed class PseudoTerminal : IDisposable
        {
            [DllImport("libc", SetLastError = true)] private static extern int posix_openpt(int flags);
            [DllImport("libc", SetLastError = true)] private static extern int grantpt(int fd);
            [DllImport("libc", SetLastError = true)] private static extern int unlockpt(int fd);
            [DllImport("libc")] private static extern IntPtr ptsname(int fd);
            [DllImport("libc", SetLastError = true)] private static extern IntPtr read(int fd, byte[] buffer, IntPtr count);
            [DllImport("libc", SetLastError = true)] private static extern IntPtr write(int fd, byte[] buffer, IntPtr count);
            [DllImport("libc")] private static extern int close(int fd);
            [DllImport("libc", SetLastError = true)] internal static extern int symlink(string target, string link);

            private readonly int _master;

            public PseudoTerminal()
            {
                _master = posix_openpt(2 | 0x100); // O_RDWR | O_NOCTTY
                // The checks run in order and stop at the first failure; grantpt and unlockpt must
                // succeed before the slave side can be opened by its name.
                Assert.True(_master >= 0 && grantpt(_master) == 0 && unlockpt(_master) == 0, "no pseudo-terminal");
                // ptsname returns text in a static buffer, so it is copied into a managed string
                // at once.
                SlaveName = Marshal.PtrToStringAnsi(ptsname(_master));
            }

            public string SlaveName { get; }

            /// <summary>Reads commands line by line and writes each reply, until the port closes.</summary>
            public void Answer(Func<string, string> reply)
            {
                var line = new StringBuilder();
                var buffer = new byte[1];
                // Reading one byte at a time ends each command exactly at its newline without
                // taking bytes of the next; the loop stops when read returns anything but 1, such
                // as 0 at end of file or -1 on error.
                while ((long)read(_master, buffer, (IntPtr)1) == 1)
                {
                    line.Append((char)buffer[0]);
                    if (buffer[0] != '\n') continue;
                    var answer = reply(line.ToString());
                    line.Clear();
                    // A null reply sends nothing, so the port sees no answer to that command.
                    if (answer == null) continue;
                    var bytes = Encoding.ASCII.GetBytes(answer);
                    write(_master, bytes, (IntPtr)bytes.Length);
                }
            }

            public void Dispose() => close(_master);
        }
    }
}
