// Stand-in set-up for the NI-488.2 stand-in: which GPIB boards are "installed" and which instruments
// listen on them. An instrument answers each written command through its reply function (null reply =
// nothing to read); an instrument added without a reply function never takes data, so writes time out.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace NationalInstruments.NI4882
{
    public static class SimulatedInstruments
    {
        private static readonly List<Instrument> _instruments = new List<Instrument>();

        /// <summary>Number of boards the stand-in driver reports (board numbers 0..BoardCount-1).</summary>
        public static int BoardCount { get; set; } = 1;

        public static void Add(int board, byte primaryAddress, byte secondaryAddress, Func<string, string> reply)
        {
            lock (_instruments)
            {
                _instruments.RemoveAll(x => x.Board == board && x.Primary == primaryAddress && x.Secondary == secondaryAddress);
                _instruments.Add(new Instrument { Board = board, Primary = primaryAddress, Secondary = secondaryAddress, Reply = reply });
            }
        }

        public static void Clear()
        {
            lock (_instruments) _instruments.Clear();
        }

        /// <summary>The commands the instrument has received, oldest first.</summary>
        public static IList<string> Received(int board, byte primaryAddress, byte secondaryAddress = 0)
            => Find(board, new Address(primaryAddress, secondaryAddress))?.Received;

        internal static IEnumerable<Instrument> OnBoard(int board)
        {
            lock (_instruments) return _instruments.Where(x => x.Board == board).ToList();
        }

        internal static Instrument Find(int board, Address address)
        {
            lock (_instruments)
                return _instruments.FirstOrDefault(x => x.Board == board && x.Primary == address.PrimaryAddress && x.Secondary == address.SecondaryAddress);
        }

        internal class Instrument
        {
            public int Board;
            public byte Primary;
            public byte Secondary;
            public Func<string, string> Reply;
            public readonly List<string> Received = new List<string>();
            public readonly List<byte> Output = new List<byte>();

            public void Write(byte[] data)
            {
                if (Reply == null) throw new GpibException("GPIB timeout: the instrument did not accept the data.", GpibError.EABO);
                var command = Encoding.ASCII.GetString(data);
                lock (Output)
                {
                    Received.Add(command);
                    var reply = Reply(command);
                    if (reply != null) Output.AddRange(Encoding.ASCII.GetBytes(reply));
                }
            }

            public byte[] Read(int count, int terminationByte)
            {
                lock (Output)
                {
                    // The timeout error comes at once when nothing is pending, while the NI-488.2
                    // driver first waits out the IOTimeout period.
                    if (Output.Count == 0) throw new GpibException("GPIB timeout: no data to read.", GpibError.EABO);
                    var n = Math.Min(count, Output.Count);
                    if (terminationByte >= 0 && terminationByte <= 255)
                    {
                        var at = Output.IndexOf((byte)terminationByte);
                        if (at >= 0 && at < n) n = at + 1;
                    }
                    var data = Output.GetRange(0, n).ToArray();
                    Output.RemoveRange(0, n);
                    return data;
                }
            }

            public byte StatusByte
            {
                get { lock (Output) return (byte)(Output.Count > 0 ? 0x10 : 0); }
            }

            public void ClearOutput()
            {
                lock (Output) Output.Clear();
            }
        }
    }
}
