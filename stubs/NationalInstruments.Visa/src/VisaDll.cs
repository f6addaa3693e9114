// Stands in for the VISA C library (visa32) entry points the program calls as VisaDll: sessions on the
// simulated instruments, with the VISA status codes the real library returns.
using System;
using System.Collections.Generic;
using System.Text;

namespace NationalInstruments.Visa
{
    public static class VisaDll
    {
        public delegate uint NotifyCallback(int vi, uint eventType, uint context, ref int userHandle);

        private const uint VI_SUCCESS = 0;
        private const uint VI_SUCCESS_TERM_CHAR = 0x3FFF0005;
        private const uint VI_SUCCESS_MAX_CNT = 0x3FFF0006;
        private const uint VI_ATTR_TERMCHAR = 0x3FFF0018;
        private const uint VI_ATTR_TERMCHAR_EN = 0x3FFF0038;
        private const uint VI_ATTR_ASRL_END_IN = 0x3FFF00B3;
        private const uint VI_ERROR_INV_OBJECT = 0xBFFF000E;
        private const uint VI_ERROR_RSRC_NFOUND = 0xBFFF0011;
        private const uint VI_ERROR_TMO = 0xBFFF0015;

        private class Session
        {
            public string Resource;
            public SimulatedInstruments.Instrument Instrument;
            public readonly Dictionary<uint, uint> Attributes = new Dictionary<uint, uint> { { VI_ATTR_TERMCHAR, 0x0A } };
        }

        private static readonly Dictionary<int, Session> _sessions = new Dictionary<int, Session>();
        private static int _next = 1;

        public static uint viopenDefaultRM(ref int session)
        {
            lock (_sessions)
            {
                session = _next++;
                _sessions[session] = new Session();
            }
            return VI_SUCCESS;
        }

        /// <summary>
        /// accessMode and openTimeout are ignored here, so no lock is taken on the resource.
        /// </summary>
        public static uint viOpen(int session, string resourceName, int accessMode, int openTimeout, ref int vi)
        {
            lock (_sessions)
            {
                if (!_sessions.ContainsKey(session)) return VI_ERROR_INV_OBJECT;
                var instrument = SimulatedInstruments.Find(resourceName);
                if (instrument == null) return VI_ERROR_RSRC_NFOUND;
                vi = _next++;
                _sessions[vi] = new Session { Resource = resourceName, Instrument = instrument };
            }
            return VI_SUCCESS;
        }

        /// <summary>
        /// Closing the resource manager session removes only that entry, whereas VISA also closes
        /// every session opened through it.
        /// </summary>
        public static uint viClose(int vi)
        {
            lock (_sessions) return _sessions.Remove(vi) ? VI_SUCCESS : VI_ERROR_INV_OBJECT;
        }

        public static uint viWrite(int vi, string data, ref int retCount)
        {
            var bytes = Encoding.ASCII.GetBytes(data);
            return viBufWrite(vi, bytes, bytes.Length, ref retCount);
        }

        public static uint viBufWrite(int vi, byte[] data, int count, ref int retCount)
        {
            var instrument = Get(vi)?.Instrument;
            if (instrument == null) return VI_ERROR_INV_OBJECT;
            if (instrument.Reply == null) return VI_ERROR_TMO;
            var command = Encoding.ASCII.GetString(data, 0, count);
            lock (instrument.Output)
            {
                instrument.Received.Add(command);
                var reply = instrument.Reply(command);
                if (reply != null) instrument.Output.AddRange(Encoding.ASCII.GetBytes(reply));
            }
            retCount = count;
            return VI_SUCCESS;
        }

        /// <summary>Reads up to the termination character when it is enabled, else everything pending.</summary>
        public static uint viRead(int vi, byte[] buffer, int count, ref int retCount)
        {
            var s = Get(vi);
            if (s?.Instrument == null) return VI_ERROR_INV_OBJECT;
            var output = s.Instrument.Output;
            lock (output)
            {
                // With nothing pending this gives the timeout error at once, instead of waiting
                // for the session's timeout as VISA does.
                if (output.Count == 0) return VI_ERROR_TMO;
                var n = Math.Min(count, output.Count);
                var status = n < output.Count ? VI_SUCCESS_MAX_CNT : VI_SUCCESS;
                if (Attr(s, VI_ATTR_TERMCHAR_EN) != 0 || Attr(s, VI_ATTR_ASRL_END_IN) == 2)
                {
                    var at = output.IndexOf((byte)Attr(s, VI_ATTR_TERMCHAR));
                    if (at >= 0 && at < n)
                    {
                        n = at + 1;
                        status = VI_SUCCESS_TERM_CHAR;
                    }
                }
                output.CopyTo(0, buffer, 0, n);
                output.RemoveRange(0, n);
                retCount = n;
                return status;
            }
        }

        /// <summary>
        /// The status byte is built from whether replies are pending, not got by a serial poll of a
        /// device.
        /// </summary>
        public static uint viReadSTB(int vi, ref short status)
        {
            var instrument = Get(vi)?.Instrument;
            if (instrument == null) return VI_ERROR_INV_OBJECT;
            lock (instrument.Output) status = (short)(instrument.Output.Count > 0 ? 0x10 : 0);
            return VI_SUCCESS;
        }

        public static uint viClear(int vi)
        {
            var instrument = Get(vi)?.Instrument;
            if (instrument == null) return VI_ERROR_INV_OBJECT;
            lock (instrument.Output) instrument.Output.Clear();
            return VI_SUCCESS;
        }

        public static uint viSetAttribute_Int32(int vi, uint attribute, int value) => viSetAttribute_UInt32(vi, attribute, unchecked((uint)value));

        public static uint viSetAttribute_UInt32(int vi, uint attribute, uint value)
        {
            var s = Get(vi);
            if (s == null) return VI_ERROR_INV_OBJECT;
            lock (s.Attributes) s.Attributes[attribute] = value;
            return VI_SUCCESS;
        }

        public static uint viGetAttribute_Int32(int vi, uint attribute, out int value)
        {
            var status = viGetAttribute_UInt32(vi, attribute, out uint v);
            value = unchecked((int)v);
            return status;
        }

        public static uint viGetAttribute_UInt32(int vi, uint attribute, out uint value)
        {
            var s = Get(vi);
            // An attribute that was never set reads as 0 with success here, where VISA gives its
            // default value or an unsupported-attribute error.
            value = s == null ? 0 : Attr(s, attribute);
            return s == null ? VI_ERROR_INV_OBJECT : VI_SUCCESS;
        }

        /// <summary>
        /// Handlers are never stored and no event is ever raised, so these calls only check that
        /// the session exists.
        /// </summary>
        public static uint viInstallHandler(int vi, uint eventType, NotifyCallback handler, ref int userHandle) => Get(vi) == null ? VI_ERROR_INV_OBJECT : VI_SUCCESS;
        public static uint viUninstallHandler(int vi, uint eventType, NotifyCallback handler, ref int userHandle) => Get(vi) == null ? VI_ERROR_INV_OBJECT : VI_SUCCESS;
        public static uint viEnableEvent(int vi, uint eventType, int mechanism, int context) => Get(vi) == null ? VI_ERROR_INV_OBJECT : VI_SUCCESS;
        public static uint viDisableEvent(int vi, uint eventType, int mechanism) => Get(vi) == null ? VI_ERROR_INV_OBJECT : VI_SUCCESS;

        private static Session Get(int vi)
        {
            lock (_sessions) return _sessions.TryGetValue(vi, out var s) ? s : null;
        }

        private static uint Attr(Session s, uint attribute)
        {
            lock (s.Attributes) return s.Attributes.TryGetValue(attribute, out var v) ? v : 0;
        }
    }
}
