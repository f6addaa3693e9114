namespace Selmetra.Communications
{
    /// <summary>
    /// Results the ports return from their I/O calls; CommunicationPort reads 0 as success, 21 as a
    /// timeout and 120 as a lost (invalid) session.
    /// </summary>
    internal enum TestResult
    {
        Success = Helpers.CommunicationConstants.FCERR_NO_ERROR,
        ErrorCommunicatingWithInstrument = Helpers.CommunicationConstants.FCERR_UNEXPECTED_ERROR,
        Timeout = Helpers.CommunicationConstants.FCERR_TIMEOUT,
        ErrorOpeningCommunicationPort = Helpers.CommunicationConstants.FCERR_NO_LISTENER
    }

    /// <summary>
    /// VISA port errors, in the same codes as TestResult.
    /// </summary>
    internal enum ErrorCodes
    {
        GenericWriteError = Helpers.CommunicationConstants.FCERR_UNEXPECTED_ERROR,
        GenericReadError = Helpers.CommunicationConstants.FCERR_UNEXPECTED_ERROR,
        GenericResetError = Helpers.CommunicationConstants.FCERR_UNEXPECTED_ERROR,
        SerialPollError = Helpers.CommunicationConstants.FCERR_UNEXPECTED_ERROR,
        WriteTimeoutException = Helpers.CommunicationConstants.FCERR_TIMEOUT,
        ReadTimeoutException = Helpers.CommunicationConstants.FCERR_TIMEOUT,
        SerialPollTimeout = Helpers.CommunicationConstants.FCERR_TIMEOUT,
        BusIoError = Helpers.CommunicationConstants.FCERR_INVALID_VISA_SESSION
    }
}
