namespace Selmetra.Communications.Enumerations
{
    /// <summary>
    /// Kind of VISA resource, taken from the prefix of the resource id ("USB..." or "TCPIP...").
    /// </summary>
    public enum VisaResourceType
    {
        Undefined = 0,
        USBTMC = 1,
        VXI11 = 2
    }
}
