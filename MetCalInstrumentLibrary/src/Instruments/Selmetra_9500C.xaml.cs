/*
 * Code-behind for a WPF instrument configuration dialog that lets the user pick an active head
 * device for each of five channels and enter an asset number for each. InitInstrumentControlData
 * builds a shared option list of head names, gives every channel combo its own copy with the
 * no-head choice selected, and then loads any saved auxiliary devices over those defaults. Save
 * rebuilds the device's attribute flags and auxiliary device list from the current selections
 * before handing the device to Zaltevik.Instruments. Two dictionaries that are inverses of each
 * other translate between the displayed head strings and DeviceCode values in each direction.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Selmetra.Calibration.Communications;
using Selmetra.Calibration.Metcal.Helpers;
using Selmetra.Calibration.Metcal.Instruments;
using Selmetra.Calibration.Metcal.Instruments.Devices;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using Selmetra.Calibration.Metcal.Instruments.Helpers;
using MetCalInstrumentLibrary.GeneralControls;
using Metcal.i18n;

namespace MetCalInstrumentLibrary.Instruments
{
    /// <summary>
    /// Interaction logic for Selmetra_9500C
    /// </summary>
    [SuppressMessage("Build", "SAS009:Avoid controlling business logic flow by checking for exceptions.", Justification = "This accommodates a known issue. Please see comments in the fuction")]
    [SuppressMessage("Build", "SAS012:Dead code found.", Justification = "Some devices get initialized after this dialog has been displayed.")]
    [SuppressMessage("Build", "SAS007:Do not cast an object to a type before using 'is' or 'as' to check the type", Justification = "Casting is required for the time being.")]
    [SuppressMessage("Build", "SAS022:Conditional expression might have the same statement list.", Justification = "This naming convention follows windows HFI layout conventions.")]
    public partial class Selmetra_9500C
    {
        /// <summary>
        /// Per-channel item sources for the head selectors; each is replaced as a whole through its
        /// property setter so the binding receives a change notification.
        /// </summary>
        private ObservableCollection<string> _availableActiveHeadChannel1;
        private ObservableCollection<string> _availableActiveHeadChannel2;
        private ObservableCollection<string> _availableActiveHeadChannel3;
        private ObservableCollection<string> _availableActiveHeadChannel4;
        private ObservableCollection<string> _availableActiveHeadChannel5;

        /// <summary>
        /// Backing fields for the chosen head string per channel; after the setters run they hold
        /// _englishNone rather than null.
        /// </summary>
        private string _selectedActiveHeadChannel1;
        private string _selectedActiveHeadChannel2;
        private string _selectedActiveHeadChannel3;
        private string _selectedActiveHeadChannel4;
        private string _selectedActiveHeadChannel5;
        /// <summary>
        /// Maps a displayed head string back to its DeviceCode when saving. The keys must match the
        /// strings that SetUpActiveHeads puts in the option list, or the lookup in
        /// SaveActiveHeadInfo throws.
        /// </summary>
        private readonly Dictionary<string, DeviceCode> ActiveHeadInstrumentCode = new Dictionary<string, DeviceCode>
        {
            { L.Instance.__("M_CE_LB_TRIGGER_CABLE"), DeviceCode.A7332 },
            { DeviceHelper.ModelNumber(DeviceCode.A7334), DeviceCode.A7334 }
        };

        /// <summary>
        /// Reverse of ActiveHeadInstrumentCode, used when building the option list and when turning
        /// a saved auxiliary device back into a selection. Both dictionaries must be kept in step
        /// when a head type is added.
        /// </summary>
        private readonly Dictionary<DeviceCode, string> ActiveHeadInstrumentName = new Dictionary<DeviceCode, string>
        {
            { DeviceCode.A7332, L.Instance.__("M_CE_LB_TRIGGER_CABLE") },
            { DeviceCode.A7334, DeviceHelper.ModelNumber(DeviceCode.A7334) }
        };

        #region Constructor

        public Selmetra_9500C()
        {
            InitializeComponent();
            // Bindings in the XAML resolve against this instance, which is why the properties
            // below raise NotifyPropertyChanged.
            DataContext = this;
            // Keeps the fscControl display in step with whichever remote interface is chosen in
            // interfacesControl.
            interfacesControl.InterfaceChanged += InterfacesControl_InterfaceChanged;
        }

        #endregion
        #region Property Definitions

        public ObservableCollection<string> AvailableActiveHeadChannel1
        {
            get => _availableActiveHeadChannel1;
            private set
            {
                _availableActiveHeadChannel1 = value;
                NotifyPropertyChanged(nameof(AvailableActiveHeadChannel1));
            }
        }

        public ObservableCollection<string> AvailableActiveHeadChannel2
        {
            get => _availableActiveHeadChannel2;
            private set
            {
                _availableActiveHeadChannel2 = value;
                NotifyPropertyChanged(nameof(AvailableActiveHeadChannel2));
            }
        }

        public ObservableCollection<string> AvailableActiveHeadChannel3
        {
            get => _availableActiveHeadChannel3;
            private set
            {
                _availableActiveHeadChannel3 = value;
                NotifyPropertyChanged(nameof(AvailableActiveHeadChannel3));
            }
        }

        public ObservableCollection<string> AvailableActiveHeadChannel4
        {
            get => _availableActiveHeadChannel4;
            private set
            {
                _availableActiveHeadChannel4 = value;
                NotifyPropertyChanged(nameof(AvailableActiveHeadChannel4));
            }
        }

        public ObservableCollection<string> AvailableActiveHeadChannel5
        {
            get => _availableActiveHeadChannel5;
            private set
            {
                _availableActiveHeadChannel5 = value;
                NotifyPropertyChanged(nameof(AvailableActiveHeadChannel5));
            }
        }

        public string SelectedActiveHeadChannel1
        {
            get => _selectedActiveHeadChannel1;
            set
            {
                // A null selection, for example when the bound list is swapped out, is stored as
                // _englishNone so Save treats the channel as empty instead of failing.
                _selectedActiveHeadChannel1 = value ?? _englishNone;
                NotifyPropertyChanged(nameof(SelectedActiveHeadChannel1));
            }
        }

        public string SelectedActiveHeadChannel2
        {
            get => _selectedActiveHeadChannel2;
            set
            {
                _selectedActiveHeadChannel2 = value ?? _englishNone;
                NotifyPropertyChanged(nameof(SelectedActiveHeadChannel2));
            }
        }

        public string SelectedActiveHeadChannel3
        {
            get => _selectedActiveHeadChannel3;
            set
            {
                _selectedActiveHeadChannel3 = value ?? _englishNone;
                NotifyPropertyChanged(nameof(SelectedActiveHeadChannel3));
            }
        }

        public string SelectedActiveHeadChannel4
        {
            get => _selectedActiveHeadChannel4;
            set
            {
                _selectedActiveHeadChannel4 = value ?? _englishNone;
                NotifyPropertyChanged(nameof(SelectedActiveHeadChannel4));
            }
        }

        public string SelectedActiveHeadChannel5
        {
            get => _selectedActiveHeadChannel5;
            set
            {
                _selectedActiveHeadChannel5 = value ?? _englishNone;
                NotifyPropertyChanged(nameof(SelectedActiveHeadChannel5));
            }
        }

        #endregion
        /// <summary>
        /// Order matters here: SetUpActiveHeads fills the shared option list before
        /// SetActiveHeadChannelOptions copies it, and PopulateControls runs last so saved
        /// selections overwrite the _englishNone defaults. Returns false without touching the
        /// controls if either setup call fails.
        /// </summary>
        public override bool InitInstrumentControlData()
        {
            if (!SetUpForInstrumentConfigurationDialog())
            {
                return false;
            }

            if (!Zaltevik.Instruments.SetupInstrumentDialog_CommonInstrumentIEEEOnlyForIcm(IsEditing, SelectedDevice))
            {
                return false;
            }

            SetUpCommonLists();
            SetUpActiveHeads();
            SetActiveHeadChannelOptions();

            PopulateControls();

            return true;
        }

        public override bool Save()
        {
            // Rebuilds the device's head data from scratch: attribute flags and auxiliary devices
            // are reset, the model flag is set again, and each channel adds at most one auxiliary
            // device.
            SaveAssetAndAliasSettings(assetInfoControl, aliasControl);
            SaveInterfaceSettings(interfacesControl);

            //Reset the attributes
            SelectedDevice.AttributeFlags = DeviceAttribute.None;
            SelectedDevice.AuxiliaryDevices.Clear();
            SaveSelectedModelOption();
            // Asset numbers are trimmed so stray whitespace around the typed value is not stored.
            SaveActiveHeadInfo(1, SelectedActiveHeadChannel1, option1Asset.AssetNumber.Trim());
            SaveActiveHeadInfo(2, SelectedActiveHeadChannel2, option2Asset.AssetNumber.Trim());
            SaveActiveHeadInfo(3, SelectedActiveHeadChannel3, option3Asset.AssetNumber.Trim());
            SaveActiveHeadInfo(4, SelectedActiveHeadChannel4, option4Asset.AssetNumber.Trim());
            SaveActiveHeadInfo(5, SelectedActiveHeadChannel5, option5Asset.AssetNumber.Trim());

            // The result of this call is what Save reports to its caller.
            return Zaltevik.Instruments.SaveInstrument_ForIcm(IsEditing, SelectedDevice, null, GetParentWindowHandle());
        }

        public override void SetAssets()
        {
            // Rebuilds the asset list with six entries in a fixed order: the main asset, then the
            // asset numbers for channels one to five, each trimmed.
            ClearAssets();
            AddAsset(assetInfoControl.AssetNumber.Trim());
            AddAsset(option1Asset.AssetNumber.Trim());
            AddAsset(option2Asset.AssetNumber.Trim());
            AddAsset(option3Asset.AssetNumber.Trim());
            AddAsset(option4Asset.AssetNumber.Trim());
            AddAsset(option5Asset.AssetNumber.Trim());
        }

        /// <summary>
        /// Records one channel's head as an auxiliary device. A blank head or _englishNone,
        /// compared without case, adds nothing. For example, ch 2 with the A7334 head and asset
        /// "X12" adds a device with code A7334, that asset and ChannelOrGroup "2".
        /// </summary>
        private void SaveActiveHeadInfo(int ch, string head, string asset)
        {
            if (!string.IsNullOrWhiteSpace(head) && !head.Equals(_englishNone, StringComparison.OrdinalIgnoreCase))
            {
                // Only strings from the option list reach this point, and apart from _englishNone,
                // which is filtered out above, every one of them is a key in this dictionary.
                var activeHeadCode = ActiveHeadInstrumentCode[head];
                if (activeHeadCode != DeviceCode.Undefined)
                {
                    var newAuxDev = new AuxDevice
                    {
                        DeviceCode = activeHeadCode,
                        AssetNumber = asset,
                        Name = DeviceHelper.DeviceName(activeHeadCode),
                        ChannelOrGroup = $"{ch}"
                    };
                    // Each call appends to the list. Save clears the list before the channels are
                    // saved, so each channel has at most one entry.
                    SelectedDevice.AuxiliaryDevices.Add(newAuxDev);
                }
            }
        }

        private void SaveSelectedModelOption()
        {
            // OR-ed in after Save has reset AttributeFlags to None, so this is the only attribute
            // flag set on save.
            SelectedDevice.AttributeFlags |= DeviceAttribute.Option1;   // This identifies the Selmetra 9500C
        }

        /// <summary>
        /// Restores per-channel selections from the device's saved auxiliary devices, using
        /// ChannelOrGroup to decide which channel each one belongs to.
        /// </summary>
        private void PopulateControls()
        {
            PopulateCommonControls(assetInfoControl, aliasControl, interfacesControl);

            if (SelectedDevice != null)
            {
                for (var index = 0; index < SelectedDevice.AuxiliaryDevices.Count; index++)
                {
                    // Each saved auxiliary device code must be one of the two keys in
                    // ActiveHeadInstrumentName for this lookup to succeed.
                    var childHead = ActiveHeadInstrumentName[SelectedDevice.AuxiliaryDevices[index].DeviceCode];
                    var asset = SelectedDevice.AuxiliaryDevices[index].AssetNumber;

                    // A ChannelOrGroup that is not an integer is skipped without logging; an
                    // integer outside 1 to 5 falls to the default branch below.
                    if (int.TryParse(SelectedDevice.AuxiliaryDevices[index].ChannelOrGroup, out var channel))
                    {
                        switch (channel)
                        {
                            case 1:
                                SelectedActiveHeadChannel1 = childHead;
                                option1Asset.AssetNumber = asset;
                                break;
                            case 2:
                                SelectedActiveHeadChannel2 = childHead;
                                option2Asset.AssetNumber = asset;
                                break;
                            case 3:
                                SelectedActiveHeadChannel3 = childHead;
                                option3Asset.AssetNumber = asset;
                                break;
                            case 4:
                                SelectedActiveHeadChannel4 = childHead;
                                option4Asset.AssetNumber = asset;
                                break;
                            case 5:
                                SelectedActiveHeadChannel5 = childHead;
                                option5Asset.AssetNumber = asset;
                                break;
                            default:
                                // The logged index is one-based, so the first auxiliary device
                                // appears as Index: 1.
                                MCLogger.Log($"PopulateControls: Unsupported auxiliary device: {childHead} (Index: {index + 1})");
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each channel gets its own ObservableCollection built from the same items, so a change to
        /// one channel's list does not show up in the others.
        /// </summary>
        private void SetActiveHeadChannelOptions()
        {
            var options = Zaltevik.ConfiguredInstruments.GetOption1Items();
            AvailableActiveHeadChannel1 = new ObservableCollection<string>(options);
            AvailableActiveHeadChannel2 = new ObservableCollection<string>(options);
            AvailableActiveHeadChannel3 = new ObservableCollection<string>(options);
            AvailableActiveHeadChannel4 = new ObservableCollection<string>(options);
            AvailableActiveHeadChannel5 = new ObservableCollection<string>(options);

            // Defaults every channel to no head; PopulateControls later replaces these for the
            // channels that have saved devices.
            SelectedActiveHeadChannel1 = _englishNone;
            SelectedActiveHeadChannel2 = _englishNone;
            SelectedActiveHeadChannel3 = _englishNone;
            SelectedActiveHeadChannel4 = _englishNone;
            SelectedActiveHeadChannel5 = _englishNone;
        }

        /// <summary>
        /// Resets the shared Option1 list to three entries in display order: _englishNone first,
        /// then the two head names taken from ActiveHeadInstrumentName, so these strings line up
        /// with the keys of ActiveHeadInstrumentCode.
        /// </summary>
        private void SetUpActiveHeads()
        {
            Zaltevik.ConfiguredInstruments.ClearOptions1List();
            Zaltevik.ConfiguredInstruments.AddOption1Item(_englishNone);
            Zaltevik.ConfiguredInstruments.AddOption1Item(ActiveHeadInstrumentName[DeviceCode.A7332]);
            Zaltevik.ConfiguredInstruments.AddOption1Item(ActiveHeadInstrumentName[DeviceCode.A7334]);
        }

        private void InterfacesControl_InterfaceChanged(object sender, RemoteInterfaceEventArgs e)
        {
            // Passes the newly selected interface straight to fscControl each time the selection
            // changes.
            fscControl.UpdateFscInfo(e.CurrentInterface);
        }
    }
}
