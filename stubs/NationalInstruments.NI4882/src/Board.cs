// Stands in for NI-488.2's Board and Device classes: a GPIB controller board and a device on it,
// talking to the simulated instruments of SimulatedInstruments.
using System;

namespace NationalInstruments.NI4882
{
    public class Board : IDisposable
    {
        private bool _serialPollMode;

        public Board() : this(0) { }

        public Board(int boardNumber)
        {
            if (boardNumber < 0 || boardNumber >= SimulatedInstruments.BoardCount)
                throw new ArgumentException($"GPIB board {boardNumber} is not installed.", nameof(boardNumber));
            BoardNumber = boardNumber;
        }

        public int BoardNumber { get; }
        public int SerialNumber => 0x5A000 + BoardNumber;
        public int DefaultBufferSize { get; set; } = 4096;
        public int PrimaryAddress { get; set; }
        public int SecondaryAddress { get; set; }
        public bool SetEndOnWrite { get; set; }
        public bool UseAutomaticSerialPolling { get; set; }
        public bool IsSystemController { get; set; }
        public bool TerminateReadOnEndOfString { get; set; }
        public bool SetEndOnEndOfString { get; set; }
        public EndOfStringComparison EndOfStringComparison { get; set; }
        public byte EndOfStringCharacter { get; set; }
        public ParallelPollConfigurationMode ParallelPollConfigurationMode { get; set; }
        public BusTimingType BusTiming { get; set; }
        public bool UseDma { get; set; }
        public bool EnableLocalLockout { get; set; }
        public ParallelPollTimeoutValue ParallelPollTimeoutValue { get; set; }
        public bool EndBitIsNormal { get; set; }
        public TimeoutValue IOTimeout { get; set; } = TimeoutValue.T10s;

        /// <summary>
        /// Notify never stores the callback, so it is never called; the NI-488.2 Board calls it
        /// when a status bit in the mask is set.
        /// </summary>
        public void Notify(GpibStatusFlags mask, NotifyCallback callback, object userData) { }
        public bool CheckForSrq() => false;
        /// <summary>
        /// SendInterfaceClear only ends serial poll mode here, and no interface clear goes out on a
        /// bus.
        /// </summary>
        public void SendInterfaceClear() => _serialPollMode = false;
        public void SetRemoteEnableLine() { }
        public void EnableRemote() { }
        public void EnableRemote(Address address) => Instrument(address);
        public void EnableLocal() { }
        public void SetRemoteWithLockout(Address address) => Instrument(address);
        public void SetConfigurationOption(int option, int value) { }

        public void SendCommands(byte[] commands)
        {
            // SPE (0x18) turns serial poll mode on and SPD (0x19) off.
            foreach (var b in commands)
            {
                if (b == 0x18) _serialPollMode = true;
                if (b == 0x19) _serialPollMode = false;
            }
        }

        /// <summary>Throws InvalidOperationException when no listener answers, as the driver does.</summary>
        public AddressCollection FindListeners()
        {
            var collection = new AddressCollection();
            foreach (var instrument in SimulatedInstruments.OnBoard(BoardNumber))
                collection.Add(new Address(instrument.Primary, instrument.Secondary));
            if (collection.Count == 0) throw new InvalidOperationException("No listeners found on the bus.");
            return collection;
        }

        public void Write(Address address, string data) => Write(address, data, DataTerminationMode.None);
        public void Write(Address address, string data, DataTerminationMode mode) => Write(address, System.Text.Encoding.ASCII.GetBytes(data), mode);
        /// <summary>
        /// The termination mode is ignored here, while the driver uses it to send EOI or the EOS
        /// byte with the data.
        /// </summary>
        public void Write(Address address, byte[] data, DataTerminationMode mode) => Done(() => Instrument(address).Write(data));

        public byte[] ReadByteArray(Address address) => ReadByteArray(address, DefaultBufferSize, -1);
        public byte[] ReadByteArray(Address address, int terminationByte) => ReadByteArray(address, DefaultBufferSize, terminationByte);

        public byte[] ReadByteArray(Address address, int count, int terminationByte)
        {
            var instrument = Instrument(address);
            if (_serialPollMode) return new[] { instrument.StatusByte };
            byte[] data = null;
            Done(() => data = instrument.Read(count, terminationByte));
            GpibStatus.LastStatus = GpibStatusFlags.End;
            return data;
        }

        /// <summary>
        /// The status byte here only shows whether replies are pending, where the driver reads the
        /// byte from the device.
        /// </summary>
        public byte SerialPoll(Address address) => Instrument(address).StatusByte;
        public void Clear(Address address) => Instrument(address).ClearOutput();
        public void Dispose() { }

        internal SimulatedInstruments.Instrument Instrument(Address address)
        {
            return SimulatedInstruments.Find(BoardNumber, address)
                ?? throw new GpibException($"No listener at address {address} on board {BoardNumber}.", GpibError.ENOL);
        }

        private static void Done(Action action)
        {
            GpibStatus.LastStatus = GpibStatusFlags.None;
            GpibStatus.LastError = GpibError.NoError;
            try
            {
                action();
            }
            catch (GpibException ex)
            {
                GpibStatus.LastStatus = GpibStatusFlags.Error | (ex.ErrorCode == GpibError.EABO ? GpibStatusFlags.Timeout : 0);
                GpibStatus.LastError = ex.ErrorCode;
                throw;
            }
        }

        public override string ToString() => $"GPIB{BoardNumber}";
    }

    public class Device : IDisposable
    {
        private readonly Board _board;

        public Device(int boardNumber, Address address)
        {
            _board = new Board(boardNumber);
            Address = address;
        }

        public Address Address { get; }
        public int DefaultBufferSize { get; set; } = 4096;
        public TimeoutValue IOTimeout { get; set; } = TimeoutValue.T10s;

        public void Clear() => _board.Clear(Address);
        /// <summary>
        /// GoToLocal and Trigger only check that an instrument is listening, and no go-to-local or
        /// trigger message reaches it.
        /// </summary>
        public void GoToLocal() => _board.Instrument(Address);
        public void Trigger() => _board.Instrument(Address);
        public void Dispose() { }

        public override string ToString() => $"{_board}:{Address}";
    }
}
