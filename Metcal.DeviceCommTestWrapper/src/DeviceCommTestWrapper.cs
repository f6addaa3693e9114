using System;
using Selmetra.Calibration.Communications;
using Selmetra.Calibration.Communications.Helpers;
using Selmetra.Calibration.Metcal.Helpers;

namespace Metcal.DeviceCommTestWrapper
{
    /// <summary>
    /// Address of a device whose communication is checked (the options page's "Check" button):
    /// a GPIB board/primary/secondary address or a serial port, as the instrument configuration holds it.
    /// </summary>
    public class ManagedAddr
    {
        public string deviceName;
        public short deviceCode;
        /// <summary>The InterfaceType of the device's settings (1 = GPIB, 2 = serial).</summary>
        public short dev_interface;
        public byte boardNum;
        public byte primaryAddress;
        public byte secondaryAddress;
        /// <summary>The MetcalSerialPort of a serial device.</summary>
        public short commSerialPort;
    }

    /// <summary>
    /// Checks that a configured device can be reached: a GPIB device must answer as a listener at
    /// its address, a serial device's port must exist.
    /// </summary>
    public class DeviceCommTestWrapper
    {
        private const short Gpib = 1;
        private const short Serial = 2;

        public bool TestDeviceCommunication(ManagedAddr addr)
        {
            if (addr == null)
            {
                return false;
            }
            try
            {
                CommunicationManager manager = CommunicationManager.Instance;
                switch (addr.dev_interface)
                {
                    case Gpib:
                        // Listener searches refuse a board until it has been configured.
                        if (!manager.GpibConfigureAllBoards())
                        {
                            return false;
                        }
                        return manager.GpibFindListener(addr.boardNum, addr.primaryAddress, addr.secondaryAddress == 0 ? -1 : addr.secondaryAddress);
                    case Serial:
                        return manager.SerialPortExists(((MetcalSerialPort)addr.commSerialPort).GetPortName());
                    default:
                        return false;
                }
            }
            catch (Exception ex)
            {
                MCLogger.Log($"TestDeviceCommunication({addr.deviceName}): {ex.Message}");
                return false;
            }
        }
    }
}
