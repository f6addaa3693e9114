// Stands in for the NI-488.2 enumerations (error codes, status flags, timeouts, board options).
using System;

namespace NationalInstruments.NI4882
{
    public enum GpibError
    {
        NoError = -1, EDVR = 0, ECIC = 1, ENOL = 2, EADR = 3, EARG = 4, ESAC = 5, EABO = 6,
        ENEB = 7, EDMA = 8, EOIP = 10, ECAP = 11, EFSO = 12, EBUS = 14, ESTB = 15, ESRQ = 16, ETAB = 20
    }

    [Flags]
    public enum GpibStatusFlags
    {
        None = 0, DeviceClear = 0x1, DeviceTrigger = 0x2, Listener = 0x4, Talker = 0x8, Atn = 0x10,
        ControllerInCharge = 0x20, Remote = 0x40, Lockout = 0x80, IOComplete = 0x100, Event = 0x200,
        DeviceServiceRequest = 0x800, Srqi = 0x1000, End = 0x2000, Timeout = 0x4000, Error = 0x8000
    }

    public enum TimeoutValue
    {
        None = 0, T10us, T30us, T100us, T300us, T1ms, T3ms, T10ms, T30ms, T100ms, T300ms,
        T1s, T3s, T10s, T30s, T100s, T300s, T1000s
    }

    public enum DataTerminationMode { None = 0, SendEoi = 1, SendEos = 2 }
    public enum EndOfStringComparison { SevenBit = 0, EightBit = 1 }
    public enum ParallelPollConfigurationMode { None = 0, Local = 1, Remote = 2 }
    public enum BusTimingType { t2us = 1, t10us = 2, t500ns = 3, t350ns = 4 }
    public enum ParallelPollTimeoutValue { timeoutNone = 0, timeout2us = 1 }
}
