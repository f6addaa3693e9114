/*
 * Process-wide lists of available GPIB (IEEE) addresses, VISA USBTMC and VXI-11 resource ids, and
 * COM ports, all held in static fields. Callers fill the address and COM lists through Add and
 * Clear, while the VISA lists are rebuilt from CommunicationManager queries. Every getter returns
 * the live static list, so callers see later changes and any edit they make affects all users.
 */
using System.Collections.Generic;
using System.Linq;
using Selmetra.Calibration.Communications.Helpers;

namespace Selmetra.Calibration.Communications.Helpers
{
    public class InterfacesInfo
    {
        #region IEEE
        /// <summary>
        /// Shared by all callers; Add does not filter out duplicates.
        /// </summary>
        private static List<int> _availableIEEEAddresses = new List<int>();

        public static void AddIEEEAddress(int address)
        {
            _availableIEEEAddresses.Add(address);
        }

        public static List<int> GetAllAvailableIEEEAddresses()
        {
            return _availableIEEEAddresses;
        }

        public static void ClearIEEEAddresses()
        {
            _availableIEEEAddresses.Clear();
        }

        public static List<int> GetAllAvailableIEEEBoardNumbers()
        {
            // In simulation mode the result is just board 0. Otherwise boards are numbered 0 to
            // n-1 from GpibEnumerateBoards(true), so 3 boards give [0, 1, 2], and a count of zero
            // or less gives an empty list. Each call builds a new list.
            var availableIEEEBoardNumbers = new List<int>();
            if (CommunicationManager.Instance.SimulationMode)
            {
                availableIEEEBoardNumbers.AddRange(Enumerable.Range(0, 1));
            }
            else
            {
                var availableBoards = CommunicationManager.Instance.GpibEnumerateBoards(true);
                if (availableBoards > 0)
                {
                    availableIEEEBoardNumbers.AddRange(Enumerable.Range(0, availableBoards));
                }
            }
            return availableIEEEBoardNumbers;
        }
        #endregion

        #region VISA

        private static List<string> _availableUSBTMCResourceIds = new List<string>();

        public static List<string> GetAllAvailableUSBTMCResourceIds()
        {
            return _availableUSBTMCResourceIds;
        }

        private static List<string> _availableVXI11ResourceIds = new List<string>();

        public static List<string> GetAllAvailableVXI11ResourceIds()
        {
            return _availableVXI11ResourceIds;
        }

        public static void SetUpUSBTMCResourceIds(List<string> usedResourceIds, string doNotExcludeResourceId)
        {
            // Clears and rebuilds the list. A VISA id is kept if usedResourceIds lacks it, or if
            // it equals a non-blank doNotExcludeResourceId, so an id already in use can stay
            // offered. Example: used {A, B}, doNotExclude B and VISA {A, B, C} give {B, C}.
            _availableUSBTMCResourceIds.Clear();
            var VISAIds = CommunicationManager.Instance.VisaGetUsbtmcResourceIds();
            foreach (var device in VISAIds)
            {
                if((!string.IsNullOrWhiteSpace(doNotExcludeResourceId) && device.Equals(doNotExcludeResourceId)) ||
                    !usedResourceIds.Contains(device))
                {
                    _availableUSBTMCResourceIds.Add(device);
                }
             }
        }

        public static void SetUpVXI11ResourceIds(List<string> usedResourceIds, string doNotExcludeResourceId)
        {
            // Applies the same filtering as SetUpUSBTMCResourceIds to the TCPIP resource ids.
            _availableVXI11ResourceIds.Clear();
            var VISAIds = CommunicationManager.Instance.VisaGetTcpipResourceIds();
            foreach (var device in VISAIds)
            {
                if ((!string.IsNullOrWhiteSpace(doNotExcludeResourceId) && device.Equals(doNotExcludeResourceId)) ||
                    !usedResourceIds.Contains(device))
                {
                    _availableVXI11ResourceIds.Add(device);
                }
            }
        }

        #endregion

        #region COM

        private static List<string> _availableCOMPorts = new List<string>();

        public static void AddCOMPort(string comPort)
        {
            _availableCOMPorts.Add(comPort);
        }

        public static List<string> GetAllAvailableCOMPorts()
        {
            return _availableCOMPorts;
        }

        public static void ClearCOMPorts()
        {
            _availableCOMPorts.Clear();
        }

        public static int COMPortCount()
        {
            return _availableCOMPorts.Count;
        }
        #endregion
    }

}
