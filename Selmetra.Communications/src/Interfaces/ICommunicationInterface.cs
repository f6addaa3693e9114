/*
 * Contract for one instrument connection over GPIB, serial or VISA. It exposes its settings, the
 * last command, response and error, and the send, receive and query operations. The GPIB-only
 * members and VisaReadSTB make sense only for their matching InterfaceType, which callers can
 * check through IsGpib, IsSerial and IsVisa.
 */
using System.Collections.Generic;
using Selmetra.Communications.Enumerations;

namespace Selmetra.Communications.Interfaces
{
    public interface ICommunicationInterface
    {
        InterfaceType InterfaceType { get; }
        string Name { get; }
        bool IsGpib { get; }
        bool IsInitialized { get; set; }
        bool IsSerial { get; }
        bool IsVisa { get; }
        bool IsOpen { get; }
        string LastErrorMessage { get; }
        uint LastErrorCode { get; }
        IInterfaceSettings Settings { get; }
        string LastCommand { get; }
        string LastResponse { get; }
        string StatusMessage { get; }

        Dictionary<string,object> Parameters { get; }
        void ClearParameters();
        bool Close();

        bool ConfigureAttributes(IInterfaceSettings settings);
        /// <summary>
        /// Two ways to configure: from a spec string with terminators and timeout, or from a ready
        /// settings object such as GpibSettings, SerialSettings or VisaSettings.
        /// </summary>
        void ConfigureCommSettings(InterfaceType interfaceType, string spec, string commandTerminator, string responseTerminator, int timeout);
        void ConfigureCommSettings(IInterfaceSettings settings);

        // GPIB Specific Interface
        void GpibConfigureAttribute(int option, int value);
        void GpibDeviceClear();
        void GpibEnableRemote();
        void GpibGoToLocal();
        void GpibLocalLockOut();
        int GpibSerialPoll();
        int GpibSerialPollSlow(int delay);
        void GpibTrigger();

        bool Open();
        /// <summary>
        /// Each I/O call takes a retry flag and returns an int. The meaning of both is left to the
        /// implementation.
        /// </summary>
        int Query(string cmd, out string resp, bool retry);
        void SetEnablePoll(bool state);
        void SetStripCrLf(bool state);
        int Send(string cmd, bool retry);
        int Send(byte[] cmd, int count, bool retry);
        int Receive(out string resp, bool retry);
        int ReceiveBinary(out byte[] resp, bool retry);
        bool FlushInputBuffer();
        int VisaReadSTB(ref int statusByte);
        void SetBufferSize(int bufferSize);
    }

}
