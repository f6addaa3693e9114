namespace Selmetra.Calibration.Communications
{
    /// <summary>Raised when the remote interface chosen for an instrument changes.</summary>
    public delegate void RemoteInterfaceEventHandler(object sender, RemoteInterfaceEventArgs e);

    /// <summary>Raised when the interface settings dialog of an instrument has closed.</summary>
    public delegate void RemoteInterfaceSettingsEventHandler(object sender, RemoteInterfaceSettingsEventArgs e);
}
