using Selmetra.Calibration.Communications;
using Selmetra.Calibration.Communications.Interfaces;
using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Dialogs;
using Selmetra.Calibration.Metcal.Helpers;
using Selmetra.Calibration.Metcal.Instruments;
using Selmetra.Calibration.Metcal.Instruments.Devices;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using Selmetra.Calibration.Metcal.Instruments.Helpers;
using Zaltevik;
using Metcal.i18n;
using Metcal.Storage;
using MetCalInstrumentLibrary.GeneralControls;
using MetCalInstrumentLibrary.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;


namespace MetCalInstrumentLibrary.Instruments
{
    //Defines interfaces common to all instruments and base functionality to keep things generic.
    //Uses the Template Method pattern for setup and teardown of data specific to each instrument.
    /* Template Methods to be used:
        SetAssets - Set up any Asset Numbers that this control manages (likely just one but perhaps one for each sub-device.)
                  ** ASSET NUMBERS ARE UNIQUE ACROSS ALL DEVICES **
                  In general, this method should be called at the end of the constructor, or in a Loaded event if necessary.
                  It should always call SetUpCommonLists() to set up the data in Metcal.AssetsInfo.
        Save() - Save off any settings associated with this instrument.
        InitInstrumentControlData() - Setup the dialog for the selected instrument type
        Cancel() - This is called when the 'Cancel' button is clicked.  If you need to do something there, don't forget to call base.Cancel().  If this device has associated sub-devices or asset numbers that need registration, this would be the proper place to un-do that.
     */
    /// <summary>
    /// Used for configuring an instrument.  This is the base class that a specialized class needs to derive from.
    /// </summary>
    public abstract class InstrumentBase : UserControl, I_Instrument, INotifyPropertyChanged
    {
        /// <summary>
        /// Asset numbers are unique across all devices, so derived controls must not add one that
        /// another device already holds.
        /// </summary>
        private List<string> _assetNumbers {get; set;} = new List<string>();
        protected Dictionary<int, string> _options;
        private CommSettings _initialCommSettings;

        /// <summary>
        /// For derived classes to set any asset numbers managed by this control.
        /// When Editing, the device's asset number is stored if it matches an existing asset number for that device.
        /// </summary>
        public abstract void SetAssets();


        /// <summary>
        /// For derived classes to override save any settings above and  beyond the basic device information that is stored at this level.
        /// </summary>
        public abstract bool Save();

        /// <summary>
        /// Used for dialog-specific initialization.
        /// </summary>
        public abstract bool InitInstrumentControlData();

        /// <summary>
        /// Used to indicate this is a user configured instrument.
        /// </summary>
        public bool IsUserConfiguredInstrument { get; set; }
        /// <summary>
        /// Used when editing an instrument.  Required for all InstrumentBase derived classes to set.
        /// The CreateDeviceForDialog should be used to create this dialog when attempting to add an instrument.
        /// If this is a system instrument, this will not be null.
        /// This is used as the seed information for both Editing and Adding devices, storing and sending messages to controls.
        /// Aliases should not be stored in this device.  Use the aliases control to property handle these.
        /// </summary>
        public Device SelectedDevice { get; set; }
        /// <summary>
        /// The 'Sub' device, if it has one
        /// </summary>
        public Device SecondaryDevice { get; set; }
        /// <summary>
        /// Indicates whether this dialog is for editing an instrument.
        /// </summary>
        public bool IsEditing { get; set; }
        /// <summary>
        /// Provides the name of this instrument to the derived classes.
        /// </summary>
        public string InstrumentName { get; set; }
        /// <summary>
        /// Provides a helpID for the context-sensitive help
        /// </summary>
        public int HelpID { get; set; } = 4523;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// General notify property changed method
        /// </summary>
        public void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Localization using English text to determine state.
        /// This is the localized 'None' text.
        /// </summary>
        protected readonly string _englishNone = L.Instance.__("M_CE_LB_NONE");

        /// <summary>
        /// Constructor
        /// </summary>
        public InstrumentBase()
        {
            // Subscription waits until Loaded because the asset-info child controls are only in
            // the visual tree after layout.
            Loaded += InstrumentBase_Loaded;
        }

        /// <summary>
        /// Sets up the common controls of AssetNumberControl, AliasControl, and InterfaceSettingsControl if they exist.
        /// This should be called at the end of setting up the instrument's controls.
        /// </summary>
        public void PopulateCommonControls(AssetInfoControl assetInfoControl, AliasesControl aliasControl = null, InterfacesControl interfacesControl = null)
        {
            if (SelectedDevice != null)
            {
                if (assetInfoControl != null)
                {
                    assetInfoControl.SetIsEditing(this.IsEditing);
                    //We must use the device's asset number here because this device may have multiple assets numbers associated with it
                    assetInfoControl.AssetNumber = SelectedDevice.AssetNumber;
                }

                if (aliasControl != null)
                {
                    aliasControl.SetIsEditing(this.IsEditing);
                    foreach (string a in SelectedDevice.Aliases)
                    {
                        aliasControl.AddAlias(a.Trim());
                    }
                }

                if (interfacesControl != null)
                {
                    interfacesControl.Device = SelectedDevice;
                    interfacesControl.SetIsEditing(this.IsEditing);
                    interfacesControl.InitializeControls();
                }
            }
        }

        /// <summary>
        /// Called by the InstrumentConfigurationDialog for initial setup for a given SelectedDevice.
        /// </summary>
        /// <returns></returns>
        public bool SetUpForInstrumentConfigurationDialog()
        {
            // Create the device here
            if (!VerifyInstrumentName())
            {
                return false;
            }

            // When editing, SelectedDevice must already be set by the caller; otherwise the
            // InterfaceSettings access below throws.
            if (!IsEditing && (SelectedDevice == null))
            {
                //Create the device to use and send that off to the specific Instrument Configuration Panel for initializing it's controls
                // Create the device
                SelectedDevice = new Device(InstrumentName, IsUserConfiguredInstrument);
            }

            if( SelectedDevice.InterfaceSettings != null )
            {
                // A copy of the starting interface settings, taken before any edits, so Cancel can
                // restore them. Captured only when settings exist.
                _initialCommSettings = new CommSettings( SelectedDevice.InterfaceSettings );
            }

            return Zaltevik.Instruments.SetupForInstrumentConfigurationDialogForIcm(this.IsEditing, SelectedDevice);
        }

        /// <summary>
        /// Used to display an error dialog for VerifyInstrumentName, moved from InstrumentConfigurationDialog.cs to eliminate dependency on InstrumentViewer.
        /// </summary>
        public bool VerifyInstrumentName()
        {
            if (string.IsNullOrWhiteSpace(InstrumentName))
            {
                MCMessageBox.ShowErrorDialog("E_CE_SELECT_INSTRUMENT");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Gets a handle to the InstrumentViewer dialog if this instrument control is being displayed as part of InstrumentViewer dialog.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        public IntPtr GetParentWindowHandle()
        {
            IntPtr retVal = IntPtr.Zero;

            if (Parent != null)
            {
                // Window.GetWindow walks up to the hosting window; before the control is parented
                // the handle stays IntPtr.Zero.
                Window parentWindow = (Window)Window.GetWindow(Parent);
                if (parentWindow != null)
                {
                    retVal = new WindowInteropHelper(parentWindow).Handle;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Gets the asset numbers managed by this control.
        /// </summary>
        public List<string> GetAssets()
        {
            return _assetNumbers;
        }

        /// <summary>
        /// Clears the asset numbers managed by this control.
        /// </summary>
        public void ClearAssets()
        {
            _assetNumbers.Clear();
        }

        /// <summary>
        /// This is used when configuring devices while creating a configuration step.
        /// </summary>
        /// <param name="asset">The asset number to add</param>
        public void AddAsset(string asset)
        {
            if (!string.IsNullOrWhiteSpace(asset))
            {
                _assetNumbers.Add(asset);
            }
        }

        private void InstrumentBase_Loaded(object sender, RoutedEventArgs e)
        {
            SubscribeToAssetInfoChangedEvents();
        }

        /// <summary>
        /// If we are editing and an AssetNumber Changes, we need to update to the device (or aux device) the cal-interval information has changed for.
        /// </summary>
        private void AssetInfoControl_AssetIntervalChanged(object sender, AssetIntervalInfo e)
        {
            if (SelectedDevice == null)
            {
                return;
            }

            DeviceBase device = null;
            //Which device changed? ourselves or one of the aux devices?
            if (SelectedDevice.AssetNumber.Equals(e.AssetNumber, StringComparison.InvariantCultureIgnoreCase))
            {
                device = SelectedDevice;
            }
            else
            {
                foreach (AuxDevice aux in SelectedDevice.AuxiliaryDevices)
                {
                    if (aux.AssetNumber.Equals(e.AssetNumber, StringComparison.InvariantCultureIgnoreCase))
                    {
                        device = aux;
                        break;
                    }
                }
            }

            if (device != null)
            {
                //When we save the device, we will convert what is stored in the interval back to these values.
                device.Interval.ConvertFromAssetIntervalInfo(e);
            }
        }

        private void SubscribeToAssetInfoChangedEvents()
        {
            // Loaded can fire more than once when the control is re-parented, and each time it
            // adds another handler to the same child.
            foreach (AssetInfoControl assetInfo in FindVisualChildren<AssetInfoControl>(this))
            {
                assetInfo.AssetIntervalChangedEvent += AssetInfoControl_AssetIntervalChanged;
            }
        }

        /// <summary>
        /// This was copied from Stackoverflow.com - http://stackoverflow.com/questions/974598/find-all-controls-in-wpf-window-by-type
        /// </summary>
        private static IEnumerable<T> FindVisualChildren<T>(DependencyObject depObj) where T : DependencyObject
        {
            if (depObj != null)
            {
                // Depth-first and lazy; a match's own children are still searched, so nested
                // controls of type T are returned as well.
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    if (child != null && child is T)
                    {
                        yield return (T)child;
                    }

                    foreach (T childOfChild in FindVisualChildren<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }

        private void SetUpListOfFscs()
        {
            // Clear the current FSC list.
            FscInfo.ClearFscInfo();

            List<string> lstFsc = new List<string>();

            if (IsUserConfiguredInstrument)
            {
                //Save the FSC information for the default interfaces
                lstFsc.Add(Zaltevik.Instruments.GetFscName((uint)FSCGlobalVariableStartAddress.IEEE1));
                lstFsc.Add(Zaltevik.Instruments.GetFscName((uint)FSCGlobalVariableStartAddress.InstrumentOptions));
                lstFsc.Add(Zaltevik.Instruments.GetFscName((uint)FSCGlobalVariableStartAddress.OutputCalibrationInterface));
                FscInfo.SetFscInfo(RemoteInterface.IEEE488, string.Join(", ", lstFsc));

                lstFsc.Clear();
                lstFsc.Add(Zaltevik.Instruments.GetFscName((uint)FSCGlobalVariableStartAddress.IEEE1A));
                lstFsc.Add(Zaltevik.Instruments.GetFscName((uint)FSCGlobalVariableStartAddress.InstrumentOptions));
                lstFsc.Add(Zaltevik.Instruments.GetFscName((uint)FSCGlobalVariableStartAddress.OutputCalibrationInterface));
                FscInfo.SetFscInfo(RemoteInterface.IEEE488_OverUsb, string.Join(", ", lstFsc));

                lstFsc.Clear();
                lstFsc.Add(Zaltevik.Instruments.GetFscName((uint)FSCGlobalVariableStartAddress.USB1A));
                lstFsc.Add(Zaltevik.Instruments.GetFscName((uint)FSCGlobalVariableStartAddress.USBBootLoader));
                lstFsc.Add(Zaltevik.Instruments.GetFscName((uint)FSCGlobalVariableStartAddress.USBDisable));
                lstFsc.Add(Zaltevik.Instruments.GetFscName((uint)FSCGlobalVariableStartAddress.InstrumentOptions));
                lstFsc.Add(Zaltevik.Instruments.GetFscName((uint)FSCGlobalVariableStartAddress.OutputCalibrationInterface));
                FscInfo.SetFscInfo(RemoteInterface.Usb, string.Join(", ", lstFsc));
                FscInfo.SetFscInfo(RemoteInterface.VirtualComPort, string.Join(", ", lstFsc));

                lstFsc.Clear();
                lstFsc.Add(Zaltevik.Instruments.GetFscName((uint)FSCGlobalVariableStartAddress.GPIBEmulationMimic));
                FscInfo.SetFscInfo(RemoteInterface.Serial, string.Join(", ", lstFsc));

            }
            else
            {
                if (SelectedDevice.HasCommInterface)
                {
                    //Save the FSC information for the default interfaces
                    lstFsc.Add(Zaltevik.Instruments.GetFscName((uint)FSCGlobalVariableStartAddress.GPIBEmulationMimic));
                    FscInfo.SetFscInfo(RemoteInterface.Serial, string.Join(", ", lstFsc));

                    //Stores the FSC list for the aux device interfaces
                    lstFsc = Zaltevik.Instruments.GetSystemInstrumentFscList(SelectedDevice.DeviceCode, RemoteInterface.IEEE488);
                    FscInfo.SetFscInfo(RemoteInterface.IEEE488, string.Join(", ", lstFsc));
                    lstFsc = Zaltevik.Instruments.GetSystemInstrumentFscList(SelectedDevice.DeviceCode, RemoteInterface.IEEE488_OverUsb);
                    FscInfo.SetFscInfo(RemoteInterface.IEEE488_OverUsb, string.Join(", ", lstFsc));
                }
                else
                {
                    lstFsc.Add(Zaltevik.Instruments.GetFscName((uint)FSCGlobalVariableStartAddress.GPIBEmulationMimic));
                    FscInfo.SetFscInfo(RemoteInterface.Serial, string.Join(", ", lstFsc));
                }
            }
        }

        private void SetUpListOfSelectedDeviceAliases()
        {
            //This clears the current instrument aliases that are displayed.
            InstrumentAliases.ClearAliases();

            //Non communicating devices don't have aliases
            if (SelectedDevice.HasCommInterface)
            {
                if (IsEditing)
                {
                    // When editing, the saved aliases are shown; when adding, the defaults for the
                    // device type are used instead.
                    SelectedDevice.Aliases.ForEach(a =>
                    {
                        InstrumentAliases.AddAlias(a);
                    });
                }
                else
                {
                    // This device name has no usable device code of its own, so its default alias
                    // is given by name.
                    if (SelectedDevice.Name == "Selmetra 5500A/EP Switch")
                    {
                        InstrumentAliases.AddAlias("5500EP");
                    }
                    else if (SelectedDevice.DeviceCode != DeviceCode.Undefined)
                    {
                        DeviceHelper.DeviceAliases(SelectedDevice.DeviceCode).ForEach(a =>
                        {
                            InstrumentAliases.AddAlias(a);
                        });
                    }
                }
            }
        }

        private void SetUpListOfCurrentAliases()
        {
            AliasesInfo.ClearAliasesInfoList();
            List<string> currentAliases = InstrumentConfigurationManager.Instance.GetAllAliases();
            foreach (string a in SelectedDevice.Aliases)
            {
                // Only the first occurrence of each alias is removed, so the remaining list holds
                // the aliases other devices use, for the duplicate check.
                currentAliases.Remove(a);
            }

            //currentAliases should only contain the aliases that don't belong to this device
            currentAliases.ForEach(a =>
            {
                AliasesInfo.AddAlias(a);
            });
        }

        internal void SetUpListOfCurrentAssets()
        {
            AssetsInfo.ClearAssetsInfoList();
            List<string> currentAssets = InstrumentConfigurationManager.Instance.GetAllAssetNumbers();

            // The device's own and its aux devices' asset numbers are left out so that reusing
            // them while editing is not reported as a duplicate.
            currentAssets.Remove(SelectedDevice.AssetNumber);
            foreach (AuxDevice aux in SelectedDevice.AuxiliaryDevices)
            {
                currentAssets.Remove(aux.AssetNumber);
            }

            //currentAssets should only contain the assets that don't belong to this device
            currentAssets.ForEach(a =>
            {
                AssetsInfo.AddAsset(a);
            });
        }

        /// <summary>
        /// Assets and aliases are gathered before the selected device's aliases are shown; derived
        /// SetAssets must call this.
        /// </summary>
        internal void SetUpCommonLists()
        {
            SetUpListOfCurrentAssets();
            SetUpListOfCurrentAliases();
            SetUpListOfSelectedDeviceAliases();
            SetUpListOfFscs();
        }

        //Saves a power sensor as an auxiliary device of the selected device if the sensor type is known.
        internal void SavePowerSensor(Dictionary<int, string> sensors, int key, int chan = 1)
        {
            DeviceCode device = DeviceCode.Undefined;
            DeviceAttribute attributes = DeviceAttribute.None;

            //Check for a power sensor and it's asset number...Order is important get the asset first.
            if (sensors.Keys.Contains(key))
            {
                string value = sensors[key] ?? string.Empty;
                if (!string.IsNullOrWhiteSpace(value))
                {
                    if (Zaltevik.Instruments.GetPowerSensorCodeAndAttributes(value, ref device, ref attributes))
                    {
                        string asset = sensors.Keys.Contains(key + 1) ? sensors[key + 1] : string.Empty;
                        // A chan of -1 means no channel, which leaves ChannelOrGroup null.
                        string chanNum = (chan == -1) ? null : $"{chan}";

                        AuxDevice powerSensor = new AuxDevice()
                        {
                            DeviceCode = device,
                            AssetNumber = asset,
                            Name = DeviceHelper.DeviceName(device),
                            AttributeFlags = attributes,
                            ChannelOrGroup = chanNum,
                        };

                        SelectedDevice.AuxiliaryDevices.Add(powerSensor);
                    }
                }
            }
        }

        internal void SaveAssetAndAliasSettings(AssetInfoControl assetInfoControl, AliasesControl aliasControl)
        {
            //Provide the asset number if one is present
            SelectedDevice.AssetNumber = assetInfoControl?.AssetNumber.Trim() ?? string.Empty;

            // Set the aliases
            // Do not save the model number, serial number and name as aliases of the instrument.
            if ((aliasControl != null) && SelectedDevice.HasCommInterface)
            {
                SelectedDevice.Aliases = new List<string>(aliasControl.Aliases);
            }
            else
            {
                // Devices that do not communicate, or that have no alias control, keep no aliases.
                SelectedDevice.Aliases.Clear();
            }

            //Clear the Aux Devices and Device Attributes as they will be added by the call to SavePowerSensor
            SelectedDevice.Attributes.Clear();
            SelectedDevice.AuxiliaryDevices.Clear();
        }

        internal void SaveInterfaceSettings(InterfacesControl interfacesControl)
        {
            // Save the interface settings
            if (interfacesControl == null)
            {
                // With a control present, the settings it already edited on the device are left in
                // place.
                SelectedDevice.InterfaceSettings = null;
            }
        }

        // This is called whenever the user clicks the 'Cancel' button of the  instrument configuration dialog
        // If you need to do something there, don't forget to call base.Cancel()
        // If this device has associated sub-devices or asset numbers that need registration, this would be the proper place to un-do that.
        public virtual void Cancel()
        {
            if (SelectedDevice?.HasCommInterface ?? false)
            {
                if (IsEditing)
                {
                    // Editing restores the settings captured at setup; if the device had none
                    // then, it is returned to having none.
                    SelectedDevice.InterfaceSettings = _initialCommSettings?.ToInterfaceSettings();

                    Zaltevik.Instruments.CancelConfigurationDialogForIcm(SelectedDevice, SecondaryDevice);

                    if ( SecondaryDevice != null && SelectedDevice.InterfaceSettings != null)
                    {
                        // Restoring replaced the settings object, so the secondary device's
                        // settings are linked back onto it.
                        SelectedDevice.InterfaceSettings.SecondarySettings = SecondaryDevice.InterfaceSettings;
                    }
                }
                else
                { 
                    // Remove unsaved communication interface (if it exists)
                    CommunicationManager comManager = CommunicationManager.Instance;
                    // When adding, any interface registered during the dialog is removed, since
                    // cancelling means it was never saved.
                    comManager.RemoveCommunicationsInterface(SelectedDevice.InterfaceSettings?.GetName());

                    if (SecondaryDevice?.HasCommInterface ?? false)
                    {
                        comManager.RemoveCommunicationsInterface(SecondaryDevice.InterfaceSettings?.GetName());
                    }

                }
            }
        }
    }
}
