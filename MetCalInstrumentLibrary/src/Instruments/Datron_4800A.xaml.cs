/*
 * Configuration dialog code-behind for one instrument, bound to itself so the two option
 * checkboxes read and write the properties below. InitInstrumentControlData runs the base dialog
 * setup, then the common IEEE setup, and returns false at the first failure; only after both
 * succeed does it build the lists and fill the controls from SelectedDevice. Save reverses that
 * path: it writes asset, alias and interface settings, rebuilds AttributeFlags and the auxiliary
 * device list from the checkbox state, and returns the result of SaveInstrument_ForIcm.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using Selmetra.Calibration.Communications;
using Selmetra.Calibration.Metcal.Instruments;
using Selmetra.Calibration.Metcal.Instruments.Devices;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using MetCalInstrumentLibrary.GeneralControls;

namespace MetCalInstrumentLibrary.Instruments
{
	/// <summary>
	/// Interaction logic for Datron_4800A.xaml
	/// </summary>
	public partial class Datron_4800A : InstrumentBase
	{
        /// <summary>
        /// Set true by PopulateControls when the first auxiliary device has the option code; read
        /// by Save to decide whether an auxiliary entry is written.
        /// </summary>
        private bool _option1IsChecked = false;
        private bool _optionWidebandIsChecked = false;

        #region User Interface Data Binding Elements

        /// <summary>
        /// Option 1 is Check
        /// </summary>
        public bool Option1IsChecked
        {
            get => _option1IsChecked;
            set
            {
                _option1IsChecked = value;
                // The notification refreshes the checkbox bound to this property through
                // DataContext = this.
                NotifyPropertyChanged("Option1IsChecked");
            }
        }

        /// <summary>
        /// Option Wideband is Checked
        /// </summary>
        public bool OptionWidebandIsChecked
        {
            get => _optionWidebandIsChecked;
            set
            {
                _optionWidebandIsChecked = value;
                NotifyPropertyChanged("OptionWidebandIsChecked");
            }
        }
        #endregion

        /// <summary>
        /// ctor
        /// </summary>
        public Datron_4800A()
		{
			InitializeComponent();
			DataContext = this;
            // Keeps fscControl in step with whichever remote interface the user selects.
            interfacesControl.InterfaceChanged += InterfacesControl_InterfaceChanged;
        }

		/// <summary>
		/// Method to initialize of instrument specific controls and lists
		/// </summary>
		/// <returns>True if successful</returns>
		public override bool InitInstrumentControlData()
		{
			/*first call must be SetUpForInstrumentConfigurationDialog()*/
			if (SetUpForInstrumentConfigurationDialog() == false)
			{
				return false;
			}
			if (Zaltevik.Instruments.SetupInstrumentDialog_CommonInstrumentIEEEOnlyForIcm(IsEditing, SelectedDevice) == false)
			{
				return false;
			}
			SetUpCommonLists();
			// Runs last, after both setup calls have succeeded and the common lists exist, so the
			// controls are filled from the prepared device.
			PopulateControls();
			return true;
		}

		/// <summary>
		/// Method to save instrument configuration properties.
		/// </summary>
		/// <returns></returns>
		public override bool Save()
		{
            SaveAssetAndAliasSettings(assetInfoControl, aliasControl);
            SaveInterfaceSettings(interfacesControl);

            // Assigned rather than OR-ed, so any flags loaded earlier are replaced; the three
            // enable bits are always written. Example: wideband checked gives these three bits
            // plus ACWideband, unchecked gives only the three.
            SelectedDevice.AttributeFlags = (DeviceAttribute.ACWidebandEnable
                | DeviceAttribute.OptionDatron4807_1Enable
                | DeviceAttribute.ACRFOptionEnable);

            if (OptionWidebandIsChecked)
            {
                SelectedDevice.AttributeFlags |= DeviceAttribute.ACWideband;
            }

            // Clearing first means repeated saves never duplicate the entry; with Option1
            // unchecked the list is left empty.
            SelectedDevice.AuxiliaryDevices.Clear();

            if (Option1IsChecked)
            {
                var aux = new AuxDevice
                {
                    DeviceCode = DeviceCode.Datron4707Option1,
                    AssetNumber = option1Asset.AssetNumber,
                    Name = "Datron 4600"
                };
                SelectedDevice.AuxiliaryDevices.Add(aux);
            }

            return Zaltevik.Instruments.SaveInstrument_ForIcm(IsEditing, SelectedDevice, null, GetParentWindowHandle());
        }

		/// <summary>
		/// Method logs the instrument and its associated assets
		/// </summary>
		public override void SetAssets()
		{
            ClearAssets();
            AddAsset(assetInfoControl.AssetNumber.Trim());
            // The option asset number is added whether or not Option1IsChecked is set.
            AddAsset(option1Asset.AssetNumber.Trim());
        }

		/// <summary>
		/// Method to populate the controls from the selected device
		/// </summary>
		private void PopulateControls()
		{
            PopulateCommonControls(assetInfoControl, aliasControl, interfacesControl);

            if (SelectedDevice != null)
            {
                // Only the ACWideband bit is read back; the enable bits Save always writes drive
                // no control.
                OptionWidebandIsChecked = (SelectedDevice.AttributeFlags & DeviceAttribute.ACWideband) != 0;

                // Only the first auxiliary device is examined; if it does not match,
                // Option1IsChecked keeps its current value and the asset field is untouched.
                AuxDevice aux = SelectedDevice.AuxiliaryDevices.FirstOrDefault();
                if (aux != null && aux.DeviceCode == DeviceCode.Datron4707Option1)
                {
                    Option1IsChecked = true;
                    option1Asset.AssetNumber = aux.AssetNumber;
                }
            }
        }

        private void InterfacesControl_InterfaceChanged(object sender, RemoteInterfaceEventArgs e)
        {
            fscControl.UpdateFscInfo(e.CurrentInterface);
        }
    }
}
