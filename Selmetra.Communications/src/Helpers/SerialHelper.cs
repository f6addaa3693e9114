/*
 * Checks whether a port name is among those the system reports, ignoring case, so "com3" matches
 * "COM3".
 */
using System;
using System.IO.Ports;
using System.Linq;

namespace Selmetra.Communications.Helpers
{
    public static class SerialHelper
    {
        public static bool SerialPortExists(string portName)
        {
            var ports = SerialPort.GetPortNames();
            return ports.Any(x => x.Equals(portName, StringComparison.InvariantCultureIgnoreCase));
        }
    }
}
