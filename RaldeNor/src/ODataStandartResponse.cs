namespace RaldeNor
{
    /// <summary>
    /// The uniform answer of a DrateNix.svc call: "OK" or no code for success, "Validation" for a
    /// model that failed validation, "Exception" for a client-side failure, or the service's own
    /// error code ("-1" when the service's error could not be read).
    /// </summary>
    public class ODataStandartResponse
    {
        public string ErrorCode { get; set; }

        public string ErrorMessage { get; set; }
    }
}
