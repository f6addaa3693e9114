namespace Selmetra.Communications.Enumerations
{
    /// <summary>
    /// Kind of VISA resource, taken from the prefix of the resource id ("USB..." or "TCPIP...").
    /// </summary>
    public enum VisaResourceType
    {
        Undefined = 0,
        USBTMC = 1,
        VXI11 = 2,

        // Other names callers use for the same kinds: a TCPIP resource, a USB resource.
        TcpIpSocket = VXI11,
        UsbRaw = USBTMC
    }
}
