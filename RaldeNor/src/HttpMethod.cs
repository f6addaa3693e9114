namespace RaldeNor
{
    /// <summary>The HTTP verb of a DrateNix.svc function call; the name is sent as the method.</summary>
    public enum HttpMethod
    {
        GET,
        POST,
        PUT,
        DELETE
    }
}
