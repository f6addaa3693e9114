// Stand-in set-up for the NI-VISA stand-in: the instrument resources the driver "finds". An instrument
// answers each written command through its reply function (null reply = nothing to read); one added
// without a reply function never takes data, so writes time out.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.Visa
{
    public static class SimulatedInstruments
    {
        private static readonly Dictionary<string, Instrument> _instruments = new Dictionary<string, Instrument>(StringComparer.OrdinalIgnoreCase);

        public static void Add(string resourceName, Func<string, string> reply)
        {
            lock (_instruments) _instruments[resourceName] = new Instrument { Reply = reply };
        }

        public static void Clear()
        {
            lock (_instruments) _instruments.Clear();
        }

        /// <summary>The commands the instrument has received, oldest first.</summary>
        public static IList<string> Received(string resourceName) => Find(resourceName)?.Received;

        internal static IEnumerable<string> Names
        {
            get { lock (_instruments) return _instruments.Keys.ToList(); }
        }

        internal static Instrument Find(string resourceName)
        {
            lock (_instruments) return resourceName != null && _instruments.TryGetValue(resourceName, out var i) ? i : null;
        }

        internal class Instrument
        {
            public Func<string, string> Reply;
            public readonly List<string> Received = new List<string>();
            public readonly List<byte> Output = new List<byte>();
        }
    }
}
