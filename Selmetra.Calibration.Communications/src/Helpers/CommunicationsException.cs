/*
 * Exception for communication failures that can carry a numeric ErrorCode and an inner exception;
 * the message-only constructor leaves ErrorCode at 0.
 */
using System;

namespace Selmetra.Calibration.Communications.Helpers
{
    public class CommunicationsException : Exception
    {
        public CommunicationsException(string message)
            : base(message)
        { }

        public CommunicationsException(string message, int errorCode)
            : base(message)
        { ErrorCode = errorCode; }

        public CommunicationsException(string message, int errorCode, Exception ex)
            : base(message, ex)
        { ErrorCode = errorCode; }

        public int ErrorCode { get; set; }
    }
}
