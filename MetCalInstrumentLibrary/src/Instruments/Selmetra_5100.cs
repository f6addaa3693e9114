/*
 * Backs a configuration dialog for an instrument with a wideband toggle and three auxiliary-device
 * options. Each checkbox adds or removes a matching item in fscControl as it is set. Options 2 and
 * 3 exclude each other and share one FSC item. InitInstrumentControlData hides the wideband toggle
 * for other instrument names, runs the setup calls, then loads the checkboxes and asset numbers
 * from the device's flags and auxiliary list. Save rebuilds both of those from the checkboxes. An
 * interface change refreshes the FSC information and then reapplies the option items.
 */
using Selmetra.Calibration.Communications;
using MetCalInstrumentLibrary.GeneralControls;
using System;
using System.Windows;
using System.Windows.Controls;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using Selmetra.Calibration.Metcal.Instruments.Devices;

namespace MetCalInstrumentLibrary.Instruments
{
    public partial class Selmetra_5100 : InstrumentBase
    {
        #region Constants

        /// <summary>
        /// FSC item names added to and removed from fscControl; FSC_5205 is shared by options 2 and
        /// 3.
        /// </summary>
        const string FSC_WIDE = "WIDE";
        const string FSC_5205 = "5205";
        const string FSC_5220 = "5220";
        bool _widebandIsChecked;
        bool _option2IsChecked;
        bool _option3IsChecked;
        bool _option4IsChecked;
        /// <summary>
        /// Starts at the default Visibility value, Visible, until InitInstrumentControlData
        /// collapses it.
        /// </summary>
        Visibility _widebandVisibility;

        #endregion Constants

        #region Constructors

        public Selmetra_5100()
        {
            InitializeComponent();
            DataContext = this;

            //
            // Event connects.
            //
            interfacesControl.InterfaceChanged += InterfacesControl_InterfaceChanged;
        }

        #endregion Constructors

        #region Properties

        public bool WidebandIsChecked
        {
            get => _widebandIsChecked;
            set
            {
                _widebandIsChecked = value;
                NotifyPropertyChanged("WidebandIsChecked");

                // The FSC item follows the flag on every set, including when PopulateControls
                // loads a saved device.
                if (_widebandIsChecked)
                {
                    fscControl.AddFscItem(FSC_WIDE);
                }
                else
                {
                    fscControl.RemoveFscItem(FSC_WIDE);
                }
            }
        }

        public bool Option2IsChecked
        {
            get => _option2IsChecked;
            set
            {
                _option2IsChecked = value;
                NotifyPropertyChanged("Option2IsChecked");

                // Option3 is cleared before the add on purpose. Its false branch removes the
                // shared FSC_5205, and the add here puts it back. Example: Option3 true, then
                // Option2 set true gives Option3 false, 5205 removed, then 5205 added, leaving
                // only Option2 checked with 5205 listed.
                if (value)
                {
                    Option3IsChecked = false;
                    fscControl.AddFscItem(FSC_5205);
                }
                else
                {
                    fscControl.RemoveFscItem(FSC_5205);
                }
            }
        }

        public bool Option3IsChecked
        {
            get => _option3IsChecked;
            set
            {
                _option3IsChecked = value;
                NotifyPropertyChanged("Option3IsChecked");

                // Mirrors Option2: clearing Option2 removes FSC_5205, then this add restores it.
                // Neither setter sets its partner when clearing, so there is no recursion.
                if (value)
                {
                    Option2IsChecked = false;
                    fscControl.AddFscItem(FSC_5205);
                }
                else
                {
                    fscControl.RemoveFscItem(FSC_5205);
                }
            }
        }

        public bool Option4IsChecked
        {
            get => _option4IsChecked;
            set
            {
                _option4IsChecked = value;
                NotifyPropertyChanged("Option4IsChecked");

                // Option4 is independent of the others and controls FSC_5220 alone.
                if (value)
                {
                    fscControl.AddFscItem(FSC_5220);
                }
                else
                {
                    fscControl.RemoveFscItem(FSC_5220);
                }
            }
        }

        public Visibility WidebandVisibility
        {
            get => _widebandVisibility;
            set
            {
                // Bound by the view; nothing here sets it back to Visible once it is collapsed.
                _widebandVisibility = value;
                NotifyPropertyChanged("WidebandVisibility");
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// This is the override of the common init method.
        /// </summary>
        public override bool InitInstrumentControlData()
        {
            // The wideband toggle is shown only for the "Selmetra 5100B"; every other name hides it.
            // Its checked state is still read and saved whether or not it is visible.
            if (InstrumentName != "Selmetra 5100B")
            {
                WidebandVisibility = Visibility.Collapsed;
            }

            // Both setup steps must succeed before lists and controls are filled; otherwise the
            // method returns false.
            if (SetUpForInstrumentConfigurationDialog())
            {
                if (Zaltevik.Instruments.SetupInstrumentDialog_CommonInstrumentIEEEOnlyForIcm(IsEditing, SelectedDevice))
                {
                    SetUpCommonLists();
                    PopulateControls();
                    return true;
                }
            }

            return false;
        }

        public override bool Save()
        {
            SaveAssetAndAliasSettings(assetInfoControl, aliasControl);
            SaveInterfaceSettings(interfacesControl);

            //
            // Save the AttributeFlags.
            //
            SelectedDevice.AttributeFlags = DeviceAttribute.None;
            // The wideband choice is stored as the FiveAMPS bit on flags that were reset to None
            // just above.
            if (WidebandIsChecked)
            {
                SelectedDevice.AttributeFlags |= DeviceAttribute.FiveAMPS;
            }

            //
            // Now set the aux devices.
            //
            SelectedDevice.AuxiliaryDevices.Clear();
            // The auxiliary list was cleared above, so it is rebuilt to hold exactly one entry per
            // checked option. Because the setters keep 2 and 3 exclusive, at most one of 5205A and
            // 5215A is added.
            if (Option2IsChecked)
            {
                // The asset number is copied as entered, without the Trim used in SetAssets.
                AuxDevice d = new AuxDevice
                {
                    DeviceCode = DeviceCode.Selmetra5205,
                    AssetNumber = option2Asset.AssetNumber,
                    Name = "Selmetra 5205A"
                };
                SelectedDevice.AuxiliaryDevices.Add(d);
            }

            if (Option3IsChecked)
            {
                AuxDevice d = new AuxDevice
                {
                    DeviceCode = DeviceCode.Selmetra5215,
                    AssetNumber = option3Asset.AssetNumber,
                    Name = "Selmetra 5215A"
                };
                SelectedDevice.AuxiliaryDevices.Add(d);
            }

            if (Option4IsChecked)
            {
                AuxDevice d = new AuxDevice
                {
                    DeviceCode = DeviceCode.Selmetra5220,
                    AssetNumber = option4Asset.AssetNumber,
                    Name = "Selmetra 5220A"
                };
                SelectedDevice.AuxiliaryDevices.Add(d);
            }

            // The result of this save call is the result of Save.
            return Zaltevik.Instruments.SaveInstrument_ForIcm(IsEditing, SelectedDevice, null, GetParentWindowHandle());
        }

        /// <summary>
        /// This gathers the asset numbers that we do not want to be able to have added.
        /// It is public so that we can refresh the list of assets when the global availability changes.
        /// </summary>
        public override void SetAssets()
        {
            // Collects the main asset number and all three option asset fields, trimmed, whether
            // or not their option is checked.
            ClearAssets();
            AddAsset(assetInfoControl.AssetNumber.Trim());
            AddAsset(option2Asset.AssetNumber.Trim());
            AddAsset(option3Asset.AssetNumber.Trim());
            AddAsset(option4Asset.AssetNumber.Trim());
        }

        /// <summary>
        /// Populate all of the dropdown and controlled data.
        /// </summary>
        void PopulateControls()
        {
            // Common controls are filled first, then the flags and auxiliary devices are applied
            // on top.
            PopulateCommonControls(assetInfoControl, aliasControl, interfacesControl);

            if (SelectedDevice != null)
            {
                //
                // Handle the AttributeFlags.
                //
                WidebandIsChecked = (SelectedDevice.AttributeFlags & DeviceAttribute.FiveAMPS) != 0;

                //
                // Now get the AuxDevices.
                //
                foreach (AuxDevice d in SelectedDevice.AuxiliaryDevices)
                {
                    // Other device codes are ignored. If the list holds both 5205 and 5215, the
                    // later one wins its checkbox because the setters clear the partner, but both
                    // asset fields are filled.
                    switch (d.DeviceCode)
                    {
                        case DeviceCode.Selmetra5205:
                            Option2IsChecked = true;
                            option2Asset.AssetNumber = d.AssetNumber;
                            break;
                        case DeviceCode.Selmetra5215:
                            Option3IsChecked = true;
                            option3Asset.AssetNumber = d.AssetNumber;
                            break;
                        case DeviceCode.Selmetra5220:
                            Option4IsChecked = true;
                            option4Asset.AssetNumber = d.AssetNumber;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Reapplies all three FSC items from the current checkbox state; FSC_5205 stays if either
        /// option 2 or 3 is checked.
        /// </summary>
        void SetFSCListMods()
        {
            if (Option2IsChecked || Option3IsChecked)
            {
                fscControl.AddFscItem(FSC_5205);
            }
            else
            {
                fscControl.RemoveFscItem(FSC_5205);
            }

            if (Option4IsChecked)
            {
                fscControl.AddFscItem(FSC_5220);
            }
            else
            {
                fscControl.RemoveFscItem(FSC_5220);
            }

            if (WidebandIsChecked)
            {
                fscControl.AddFscItem(FSC_WIDE);
            }
            else
            {
                fscControl.RemoveFscItem(FSC_WIDE);
            }
        }

        #endregion Methods

        #region Event Handlers

        void InterfacesControl_InterfaceChanged(object sender, RemoteInterfaceEventArgs e)
        {
            // FSC information is updated for the new interface first, and SetFSCListMods then
            // brings the option items back in line with the checkboxes.
            fscControl.UpdateFscInfo(e.CurrentInterface);
            SetFSCListMods();
        }

        #endregion Event Handlers
    }
}
