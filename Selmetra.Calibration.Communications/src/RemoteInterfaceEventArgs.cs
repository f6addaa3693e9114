/*
 * Two event argument types with no logic. One carries the current RemoteInterface and a
 * ShowAliases flag, and the other carries an IInterfaceSettings object for handlers to read or
 * replace.
 */
namespace Selmetra.Calibration.Communications
{
    using System;
    using System.Windows;
    using Selmetra;
    using Selmetra.Calibration.Communications.Helpers;
    using Selmetra.Calibration.Communications.UserInterface;
    using Selmetra.Calibration.Metcal.Helpers;
    using System.IO.Ports;
    using NationalInstruments.NI4882;
    using System.Windows.Interop;
    using System.Net.Sockets;
    using Selmetra.Communications.Interfaces;
    using Selmetra.Communications.Settings;
    using Selmetra.Communications.Helpers;

    public class RemoteInterfaceEventArgs : EventArgs
    {
        public bool ShowAliases { get; set; }
        public RemoteInterface CurrentInterface { get; set; }
    }

    public class RemoteInterfaceSettingsEventArgs : EventArgs
    {
        public IInterfaceSettings InterfaceSettings { get; set; }
    }
}
