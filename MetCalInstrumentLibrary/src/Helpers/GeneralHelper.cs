using Selmetra.Communications.Settings;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Selmetra.Calibration.Metcal.Instruments;
using Metcal.i18n;

namespace MetCalInstrumentLibrary.Helpers
{
    /// <summary>
    /// Class GeneralHelper.
    /// </summary>
    public static class GeneralHelper
    {
        public static string GetBracketedUserConfiguredInstrumentText()
        {
            // The result has a leading space so it can be appended right after an instrument name.
            var retval = L.Instance.__("M_CE_TITLE_USER_CONFIGURED_INSTRUMENT");
            // Due to tomfoolery with the translations, we have to strip off the colon.
            retval = retval.Replace(":", string.Empty);

            return $" {retval}";
        }

        public static bool IsUserConfiguredInstrument(this string instrumentName)
        {
            // The comparison is ordinal and case-sensitive against the localized bracketed text,
            // leading space included.
            return !string.IsNullOrEmpty(instrumentName) && instrumentName.Equals(GetBracketedUserConfiguredInstrumentText());
        }

        #region SG5030 Related Methods

        /// <summary>
        /// Gets the available SG5030 IEEE addresses.
        /// </summary>
        /// <param name="isEditing">if set to <c>true</c> [is editing].</param>
        /// <param name="mainDeviceSettings">The main device settings.</param>
        /// <param name="sg5030Settings">The sg5030 settings.</param>
        /// <returns>List&lt;System.String&gt;.</returns>
        public static List<string> GetAvailableSG5030IEEEAddresses(bool isEditing, GpibSettings mainDeviceSettings, GpibSettings sg5030Settings)
        {
            // Addresses are in the form "board:address", for example "0:05".
            var allIgnoreAddresses = InstrumentConfigurationManager.Instance.GetAllDeviceInterfaceAddresses();

            // When editing, the SG5030's own address stays selectable.
            if (isEditing && allIgnoreAddresses.Contains(sg5030Settings.GetName()))
            {
                allIgnoreAddresses.Remove(sg5030Settings.GetName());
            }

            // When adding, the main device's address is not yet saved, so it is reserved here.
            if (!isEditing && !allIgnoreAddresses.Contains(mainDeviceSettings.GetName()))
            {
                allIgnoreAddresses.Add(mainDeviceSettings.GetName());
            }

            // Valid GPIB primary addresses run 1 to 30 and are formatted to two digits ("01" to
            // "30") to match the stored names.
            var allAddresses = Enumerable.Range(1, 30).Select(n => n.ToString("D2")).ToList();
            // Only addresses on the main device's board count. For example, "0:07" removes "07"
            // when BoardNumber is 0.
            var usedAddresses = allIgnoreAddresses.Where(x => x.StartsWith($"{mainDeviceSettings.BoardNumber}:")).Select(t => t.Substring($"{mainDeviceSettings.BoardNumber}:".Length)).ToList();

            return allAddresses.Except(usedAddresses).ToList();  // Find all those remaining IEEE addresses!
        }

        /// <summary>
        /// Gets the SG5030 emulation address.
        /// </summary>
        /// <param name="currentAddress">The current address.</param>
        /// <param name="mainDeviceAddress">The main device address.</param>
        /// <param name="availableIEEEAddresses">The available IEEE addresses.</param>
        /// <returns>System.String.</returns>
        public static string GetSG5030EmulationAddress(string currentAddress, string mainDeviceAddress, ObservableCollection<string> availableIEEEAddresses)
        {
            // The SG5030 may not share the main device's address.
            var availableAddresses = availableIEEEAddresses.Except(new List<string> { mainDeviceAddress }).ToList();
            if (!availableAddresses.Contains(currentAddress))  // Get a valid IEEE for SG (start with remaining addresses' first value)?
            {
                // Throws if currentAddress is not numeric. A null value converts to 0, and the
                // loop then begins at 1.
                int address = System.Convert.ToInt32(currentAddress);
                int startAddress = address;

                // Steps upward and wraps from 30 to 1. For example, 29 with only "02" free goes
                // 30, then 01, then 02.
                do
                {
                    address += 1;
                    if (address > 30)
                    {
                        // A start below 1 has already covered 1 to 30, so the cycle ends here.
                        if (startAddress < 1)
                        {
                            break;
                        }

                        address = 1;
                    }

                    // If no address is free after a full cycle, the last address tried is
                    // returned, the one just before the start, even though it is not free.
                    if (address == startAddress)
                    {
                        break;  // Prevent infinite loops when we don't have a valid address.
                    }

                    currentAddress = $"{address:D2}";
                }
                while (!availableAddresses.Contains(currentAddress));
            }

            return currentAddress;
        }

        #endregion SG5030 Related Methods
    }
}
