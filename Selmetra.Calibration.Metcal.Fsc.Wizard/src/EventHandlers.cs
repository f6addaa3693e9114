namespace Selmetra.Calibration.Metcal.Fsc.Wizard
{
    // Events raised by Component and ComUtilities while components are discovered, processed and written.
    public delegate void DiscoveryProgressEventHandler(object sender, DiscoveryProgressEventArgs e);
    public delegate void DiscoveryCompleteEventHandler(object sender, DiscoveryCompleteEventArgs e);
    public delegate void WriteCOMComponentSuccessEventHandler(object sender, WriteComponentEventArgs e);
    public delegate void WriteCOMComponentFailedEventHandler(object sender, WriteComponentEventArgs e);
    public delegate void ProcessCOMComponentEventHandler(object sender, ProcessComponentEventArgs e);
    public delegate void WriteComponentSuccessEventHandler(object sender, WriteComponentEventArgs e);
    public delegate void WriteComponentFailedEventHandler(object sender, WriteComponentEventArgs e);
    public delegate void ProcessComponentEventHandler(object sender, ProcessComponentEventArgs e);
}
