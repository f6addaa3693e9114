/*
 * Configuration dialog code-behind for an instrument with two numbered option slots, each with its
 * own checkbox and asset control. After the base and common IEEE setup both succeed,
 * PopulateControls scans the auxiliary devices and uses each entry's ChannelOrGroup number to
 * choose which slot to fill. Save writes no attribute flags and rebuilds the auxiliary list with
 * one entry per checked slot, tagged "1" or "2", which is the same key PopulateControls parses
 * back on the next load.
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
	/// Interaction logic for Selmetra_6004.xaml
	/// </summary>
	public partial class Selmetra_6004 : InstrumentBase
	{
		/// <summary>
		/// Slot 1 state; Save stores it as an auxiliary entry with ChannelOrGroup "1".
		/// </summary>
		private bool _option6004A_1_IsChecked = false;
		private bool _option6004A_2_IsChecked = false;

		#region User Interface Data Binding Elements

		/// <summary>
		/// Option 6004A_1 is Check
		/// </summary>
		public bool Option6004A_1_IsChecked
		{
			get => _option6004A_1_IsChecked;
			set
			{
				_option6004A_1_IsChecked = value;
				NotifyPropertyChanged("Option6004A_1_IsChecked");
			}
		}
		/// <summary>
		/// Option 6004A_2 is Check
		/// </summary>
		public bool Option6004A_2_IsChecked
		{
			get => _option6004A_2_IsChecked;
			set
			{
				_option6004A_2_IsChecked = value;
				NotifyPropertyChanged("Option6004A_2_IsChecked");
			}
		}
		#endregion

		/// <summary>
		/// ctor
		/// </summary>
		public Selmetra_6004()
		{
			InitializeComponent();
			DataContext = this;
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
			// This instrument uses no attribute flags, so any loaded flags are overwritten with
			// None.
			SelectedDevice.AttributeFlags = DeviceAttribute.None;
			SaveAuxiliaryDeviceSettings();

			return Zaltevik.Instruments.SaveInstrument_ForIcm(IsEditing, SelectedDevice, null, GetParentWindowHandle());
		}

		/// <summary>
		/// Method logs the instrument and its associated assets
		/// </summary>
		public override void SetAssets()
		{
			ClearAssets();
			AddAsset(assetInfoControl.AssetNumber.Trim());
			// Both option asset numbers are added whether or not their checkboxes are set.
			AddAsset(option1Asset.AssetNumber.Trim());
			AddAsset(option2Asset.AssetNumber.Trim());
		}

		/// <summary>
		/// Method to populate the controls from the selected device
		/// </summary>
		private void PopulateControls()
		{
			PopulateCommonControls(assetInfoControl, aliasControl, interfacesControl);

			if (SelectedDevice != null)
			{
				// Every entry is scanned; entries with another device code, a non-numeric
				// ChannelOrGroup, or a number other than 1 or 2 are skipped. Example:
				// ChannelOrGroup "2" parses to 2 and fills slot 2; if two entries share a number,
				// the later one's asset number wins.
				foreach (AuxDevice aux in SelectedDevice.AuxiliaryDevices)
				{
					if (aux.DeviceCode == DeviceCode.Selmetra6004AOption
						&& int.TryParse(aux.ChannelOrGroup, out var idx))
					{
						switch (idx)
						{
							case 1:
								Option6004A_1_IsChecked = true;
								option1Asset.AssetNumber = aux.AssetNumber;
								break;

							case 2:
								Option6004A_2_IsChecked = true;
								option2Asset.AssetNumber = aux.AssetNumber;
								break;
						}
					}
				}
			}
		}

		private void SaveAuxiliaryDeviceSettings()
		{
			// Clearing first makes the list hold exactly the checked slots, with no entries when
			// both are unchecked.
			SelectedDevice.AuxiliaryDevices.Clear();

			if (Option6004A_1_IsChecked)
			{
				// The ChannelOrGroup string is what PopulateControls parses with int.TryParse to
				// select the slot, so it must stay a plain number.
				var aux = new AuxDevice
				{
					DeviceCode = DeviceCode.Selmetra6004AOption,
					AssetNumber = option1Asset.AssetNumber,
					Name = "Selmetra 6004A",
					ChannelOrGroup = "1"
				};
				SelectedDevice.AuxiliaryDevices.Add(aux);
			}

			if (Option6004A_2_IsChecked)
			{
				var aux = new AuxDevice
				{
					DeviceCode = DeviceCode.Selmetra6004AOption,
					AssetNumber = option2Asset.AssetNumber,
					Name = "Selmetra 6004A",
					ChannelOrGroup = "2"
				};
				SelectedDevice.AuxiliaryDevices.Add(aux);
			}
		}

		private void InterfacesControl_InterfaceChanged(object sender, RemoteInterfaceEventArgs e)
		{
            // Passes the newly selected interface to the fsc control.
            fscControl.UpdateFscInfo(e.CurrentInterface);
        }
	}
}
