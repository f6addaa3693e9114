// Stands in for NI-488.2's GpibException, GpibStatus and NotifyData.
using System;

namespace NationalInstruments.NI4882
{
    public class GpibException : Exception
    {
        public GpibException(string message, GpibError errorCode) : base(message)
        {
            ErrorCode = errorCode;
        }

        public GpibError ErrorCode { get; }
    }

    /// <summary>The status and error left by the calling thread's last GPIB call.</summary>
    public class GpibStatus
    {
        [ThreadStatic] internal static GpibStatusFlags LastStatus;
        [ThreadStatic] internal static GpibError LastError;

        public GpibStatusFlags ThreadStatus => LastStatus;
        public GpibError ThreadError => LastError;
    }

    public class NotifyData
    {
        public object UserData { get; internal set; }
        public GpibStatusFlags ReenableMask { get; private set; }
        public void SetReenableMask(GpibStatusFlags mask) => ReenableMask = mask;
    }

    public delegate void NotifyCallback(object sender, NotifyData notifyData);
}
