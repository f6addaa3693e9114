using System;
using Selmetra.Calibration.Metcal.Instruments.Devices;
using MetCalInstrumentLibrary.Helpers;
using Zaltevik;
using MetCalInstrumentLibrary.Instruments;
using i18n = Metcal.i18n;

namespace MetCalInstrumentLibrary
{
    /// <summary>
    /// Class used for launching the instrument viewer.
    ///
    /// This static class will launch the instrument Configuration dialog generically.
    /// </summary>
    public static class InstrumentViewer
    {
        private const int HEIGHT_MARGIN = 120;
        private const int WIDTH_MARGIN = 30;

        /// <summary>
        /// This is for the Instrument Configuration Manager only. The simulated instruments all have a control that inherits from 'InstrumentBase', 
        /// so that they can be launched in the icm. Until we have such a control for the manuals standards, convert them all to use
        /// MetCalInstrumentLibrary.Instruments.ManualStandard.
        /// </summary>
        public static bool ShowDialogForIcm(string instrumentName, bool isEditing, bool isUserDefinedDevice, Device selectedDevice = null)
        {
            // A ManualStandard control is used for manual standards and for user-defined devices
            // that explicitly have no comm interface. A null selectedDevice does not force a
            // manual control.
            InstrumentBase instrumentCtrl(bool isManual)
            {
                InstrumentBase control;

                if (isManual || (isUserDefinedDevice && selectedDevice?.HasCommInterface == false))
                {
                    control = new ManualStandard();
                }

                else 
                { 
                    Type userControlClass = InstrumentDialogMapping.GetInstrumentControl(instrumentName, isUserDefinedDevice);
                    if (userControlClass == null)
                    {
                        // No mapped control type means null, which makes the caller return false
                        // without showing a dialog.
                        return null;
                    }

                    // The mapped type must derive from InstrumentBase, or the cast throws.
                    control = (InstrumentBase)Activator.CreateInstance(userControlClass);
                    if (control == null)
                    {
                        control = new ManualStandard();
                    }
                }

                control.InstrumentName           = instrumentName;
                control.IsEditing                =  isEditing;
                control.SelectedDevice           = selectedDevice;
                return control;
            };

             bool isManualStandard() => Zaltevik.Instruments.IsAManualStandardInstrument(instrumentName);
            string formatTitle(InstrumentBase ctrl)
            {
                if (ctrl == null)
                    return null;

                if (isManualStandard())
                    return $"{i18n.L.Instance.__("M_CE_TITLE_MANUAL_STANDARD")} {instrumentName}";

                // A null selectedDevice passes this test, because only an explicit IsUserDefined
                // of false excludes it.
                if (isUserDefinedDevice && selectedDevice?.IsUserDefined != false)
                {
                    // Setting this flag is a side effect of building the title. formatTitle must
                    // therefore run before the control is shown or saved.
                    ctrl.IsUserConfiguredInstrument = true;
                    return $"{i18n.L.Instance.__("M_CE_TITLE_USER_CONFIGURED_INSTRUMENT")} {instrumentName}";
                }

                return $"{i18n.L.Instance.__("M_CE_TITLE_SYSTEM_INSTRUMENT")} {instrumentName}";
            };

            var ctrl = instrumentCtrl(isManualStandard());
            var title = formatTitle(ctrl);

            if (ctrl != null)
            {
                // An initialisation failure still returns true: a matching control existed, so the
                // caller must not treat it as an unsupported instrument.
                if (!ctrl.InitInstrumentControlData())
                {
                    return true;
                }
                // The margins leave room for the button row and scroll bars. For example, a
                // MinHeight of 400 gives a 520-pixel window.
                var dialog = new InstrumentContainerDialog
                {
                    Title = title,
                    InstrumentControlArea = { Content = ctrl },
                    Height = ctrl.MinHeight + HEIGHT_MARGIN,
                    Width = ctrl.MinWidth + WIDTH_MARGIN
                };
                dialog.ShowDialog();
                return true;
            }
            // If ever there is no software control matching the instrument type, don't display a dialog.
            return false;
        }
    }
}
