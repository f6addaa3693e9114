/*
 * Hosts an InstrumentBase control in InstrumentControlArea and allows its Save only after
 * validation. OK runs ValidateSave. That first checks that the control's asset numbers are not
 * repeated among themselves and are not already in the current asset list. It then checks the
 * selected device's interface settings for range, form and address uniqueness. The control's Save
 * is called only when both checks pass, and the window closes only if Save also returns true. Each
 * failure shows one warning message box and stops the remaining checks.
 */
using System;
using System.Linq;

using Zaltevik;
using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Instruments.Devices;
using Selmetra.Communications.Settings;
using Selmetra.Calibration.Metcal.Helpers;
using Selmetra.Communications.Enumerations;
using MetCalInstrumentLibrary.Instruments;
using Dialogs = Selmetra.Calibration.Metcal.Dialogs;
using i18n = Metcal.i18n;

namespace MetCalInstrumentLibrary
{
    public partial class InstrumentContainerDialog
    {
        public InstrumentContainerDialog()
        {
            InitializeComponent();
            // The main window owns the dialog, and on every activation the dialog is raised to the
            // top and its control box is removed again.
            Owner = WindowHelper.MainWindow;

            Activated += (s, args) =>
            {
                WindowHelper.BringToTop(this);
                WindowHelper.RemoveControlBox(this);
            };
        }

        /// <summary>
        /// Returns false if any entry in the current asset list matches, ignoring case, and true
        /// otherwise, including when that list is empty; being virtual, a subclass can override the
        /// rule.
        /// </summary>
        public virtual bool IsUniqueAsset(string asset)
        {
            if (Zaltevik.AssetsInfo.GetCurrentAssets().Any(s => s.Equals(asset, StringComparison.OrdinalIgnoreCase)))
            {
                return false;
            }
            return true;
        }

        private bool ValidateAssets()
        {
            InstrumentBase instrument = (InstrumentBase)InstrumentControlArea.Content;
            // SetAssets runs first so that GetAssets returns the values now entered in the control
            // rather than an earlier list.
            instrument.SetAssets();

            // In this instance we only look for duplicates
            // This is because this dialog is shared by compasure and instrument
            // configuration manager.
            var duplicates = instrument.GetAssets().GroupBy(x => x.ToLower()).Where(x => x.Count() > 1).Select(x => x.Key);
            // Grouping by lower-case text makes "ab1" and "AB1" duplicates, and only the first
            // repeated value is named in the warning.
            if (duplicates.Any())
            {
                Dialogs.MCMessageBox.ShowDialog(i18n.L.Instance.__("E_DEV_DUPASSET_U", duplicates.First()), Dialogs.MBImage.Warning);
                return false;
            }
            // Each asset is then checked against existing assets, and the loop stops at the first
            // clash.
            foreach (string asset in instrument.GetAssets())
            {
                if (!IsUniqueAsset(asset))
                {
                    Dialogs.MCMessageBox.ShowDialog(i18n.L.Instance.__("E_DEV_DUPASSET_U", asset), Dialogs.MBImage.Warning);
                    return false;
                }
            }
            return true;
        }

        private bool ValidateCommSettings()
        {
            // Stays true for devices without a communications interface, which skip every check
            // below.
            bool valid = true;
            string formatedSettings = string.Empty;
            InstrumentBase instrumentControl = (InstrumentBase)InstrumentControlArea.Content;

            // Per application rules, we must accommodate manual standard device and, in some cases, instruments, which do not have communications interfaces.

            // However, for the time being, perform valid checking for devices that support communications only.
            if (instrumentControl.SelectedDevice.HasCommInterface == true)
            {
                // Also, we can only work with
                // communication settings of the type Gpib, RS-232, and VISA.

                var settings = instrumentControl.SelectedDevice.InterfaceSettings;

                // Settings types other than GPIB, serial and VISA leave valid true and
                // formatedSettings empty, and go straight to the address-uniqueness check.
                if (settings is GpibSettings gpibSettings)
                {
                    // The board must be 0–30 and the primary address 1–30: board 0 with address 22
                    // passes, while address 0 or 31 fails.
                    valid = (gpibSettings.BoardNumber >= 0 && gpibSettings.BoardNumber <= 30) &&
                            (gpibSettings.PrimaryAddress >= 1 && gpibSettings.PrimaryAddress <= 30);
                    formatedSettings = gpibSettings.ToString();
                }
                else if (settings is SerialSettings serialSettings)
                {
                    valid = !string.IsNullOrWhiteSpace(serialSettings.SerialPort);
                    formatedSettings = serialSettings.SerialPort;
                }
                else if (settings is VisaSettings visaSettings)
                {
                    // Only TCP/IP socket and USB raw VISA resources are accepted, and the resource
                    // id must also contain "::".
                    valid = (visaSettings.ResourceType == VisaResourceType.TcpIpSocket ||
                             visaSettings.ResourceType == VisaResourceType.UsbRaw) &&
                            visaSettings.ResourceId.Contains("::");

                    formatedSettings = visaSettings.ToString();
                }

                if (!valid)
                {
                    Dialogs.MCMessageBox.ShowDialog(i18n.L.Instance.__("E_INTERFACE_SETTINGS_NOT_CONFIGURED"), Dialogs.MBImage.Warning);
                }

                else
                {
                    // A device whose name is already known to the configuration manager counts as
                    // being edited, and that flag is passed to the address check.
                    bool isEditingDevice = Selmetra.Calibration.Metcal.Instruments.InstrumentConfigurationManager.Instance.FindDeviceByName(instrumentControl.SelectedDevice.Name) != null;
                    if (!Selmetra.Calibration.Metcal.Instruments.InstrumentConfigurationManager.Instance.ValidateUniqueCommAddress(instrumentControl.SelectedDevice.InterfaceSettings, isEditingDevice, false))
                    {
                        Dialogs.MCMessageBox.ShowDialog(i18n.L.Instance.__("E_INTERFACE_SETTINGS_ALREADY_USED", formatedSettings), Dialogs.MBImage.Warning);
                        valid = false;
                    }
                }

            }
            return valid;
        }

        private bool ValidateSave()
        {
            // Because && short-circuits, the communication settings are not checked, and no second
            // warning appears, once the assets fail.
            return ValidateAssets() && ValidateCommSettings();
        }

        private void OK_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            InstrumentBase instrumentControl = (InstrumentBase)InstrumentControlArea.Content;

            if (ValidateSave())
            {
                // On a validation or save failure the window stays open with the entries intact.
                if (instrumentControl.Save())
                {
                    Close();
                }
            }
        }

        private void Cancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            InstrumentBase instrumentControl = (InstrumentBase)InstrumentControlArea.Content;

            instrumentControl.Cancel();
            Close();
        }

        private void Help_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            InstrumentBase instrumentControl = (InstrumentBase)InstrumentControlArea.Content;
            Zaltevik.ConfiguredInstruments.ShowHelp(instrumentControl.HelpID);
        }
    }
}
