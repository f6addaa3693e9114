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
	/// Interaction logic for Datron_4707.xaml
	/// </summary>
	public partial class Datron_4707 : InstrumentBase
	{
		private bool _resistanceAndCurrentIsChecked = false;
		private bool _option1000VRangeIsChecked = false;
		private bool _option1IsChecked = false;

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
				NotifyPropertyChanged("Option1IsChecked");
			}
		}

		/// <summary>
		/// Option 01 - 1000 V DC range is checked
		/// </summary>
		public bool Option1000VRangeIsChecked
		{
			get => _option1000VRangeIsChecked;
			set
			{
				_option1000VRangeIsChecked = value;
				NotifyPropertyChanged("Option1000VRangeIsChecked");
			}
		}

		/// <summary>
		/// Resistance And Current is Checked
		/// </summary>
		public bool OptionResistanceAndCurrentIsChecked
		{
			get => _resistanceAndCurrentIsChecked;
			set
			{
				_resistanceAndCurrentIsChecked = value;
				NotifyPropertyChanged("OptionResistanceAndCurrentIsChecked");
				// Unchecking Resistance and Current also unchecks Option 1 through
				// SetOption27Items, so Save never writes Option 1 without its parent option.
				SetOption27Items();
			}
		}
		#endregion

		/// <summary>
		/// ctor
		/// </summary>
		public Datron_4707()
		{
			InitializeComponent();
			// Bindings in the XAML resolve against this control's own properties.
			DataContext = this;
			// Keeps the FSC info panel in step with whichever remote interface is selected.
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
			// A false result aborts before any lists or controls are filled.
			if (Zaltevik.Instruments.SetupInstrumentDialog_CommonInstrumentIEEEOnlyForIcm(IsEditing, SelectedDevice) == false)
			{
				return false;
			}
			SetUpCommonLists();
			// Runs after the common lists are set up, so restored values go into controls that are
			// already initialised.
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

			// Assigned rather than OR'd, so any flag bits from a previous save are dropped. Both
			// enable flags are always written, and only the options checked below are added on
			// top.
			SelectedDevice.AttributeFlags = (DeviceAttribute.Option1000VDCEnable | DeviceAttribute.Datron4707ResitanceCurrentOptionsEnable);

			if (Option1000VRangeIsChecked)
			{
				SelectedDevice.AttributeFlags |= DeviceAttribute.Datron4707Option1000V;
			}

			if (OptionResistanceAndCurrentIsChecked)
			{
				SelectedDevice.AttributeFlags |= DeviceAttribute.Datron4707ResitanceAndCurrent;
			}

			// Aux devices are rebuilt from scratch on every save. Without the clear, saving again
			// would append a duplicate Option 1 entry.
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
			// Asset numbers are trimmed, so values that differ only in leading or trailing spaces
			// log as the same asset.
			AddAsset(assetInfoControl.AssetNumber.Trim());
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
				Option1000VRangeIsChecked = (SelectedDevice.AttributeFlags & DeviceAttribute.Datron4707Option1000V) != 0;
				OptionResistanceAndCurrentIsChecked = (SelectedDevice.AttributeFlags & DeviceAttribute.Datron4707ResitanceAndCurrent) != 0;

				// Only the first aux device is examined. Save writes at most one, so that one must
				// carry the Option 1 device code.
				AuxDevice aux = SelectedDevice.AuxiliaryDevices.FirstOrDefault();
				if (aux != null && aux.DeviceCode == DeviceCode.Datron4707Option1)
				{
					// Option1IsChecked is only ever set to true here and otherwise keeps its
					// default of false. Because the Resistance and Current setter ran first, the
					// parent option is already loaded at this point.
					Option1IsChecked = true;
					option1Asset.AssetNumber = aux.AssetNumber;
				}
			}
		}

		private void SetOption27Items()
		{
			// Runs on every change to OptionResistanceAndCurrentIsChecked, including the load in
			// PopulateControls.
			if (OptionResistanceAndCurrentIsChecked == false)
			{
				//if checkbox is unchecked - then any attached component needs to be removed.
				Option1IsChecked = false;
			}
		}

		private void InterfacesControl_InterfaceChanged(object sender, RemoteInterfaceEventArgs e)
		{
			fscControl.UpdateFscInfo(e.CurrentInterface);
		}
	}
	public partial class Datron_4000 : InstrumentBase
	{
		private bool _optionResistanceAndCurrentChecked = false;

		#region User Interface Data Binding Elements

		/// <summary>
		/// Resistance And Current is Checked
		/// </summary>
		public bool OptionResistanceAndCurrentChecked
		{
			get => _optionResistanceAndCurrentChecked;
			set
			{
				_optionResistanceAndCurrentChecked = value;
				NotifyPropertyChanged("OptionResistanceAndCurrentChecked");
			}
		}
		#endregion

		/// <summary>
		/// ctor
		/// </summary>
		public Datron_4000()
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

			// Assigned rather than OR'd, so any bits from an earlier save are dropped. The two
			// enable flags are always present in the result.
			SelectedDevice.AttributeFlags = (DeviceAttribute.Option1000VDCEnable | DeviceAttribute.SecondImpedanceEnable);

			// This screen records no accessory units, so any saved aux devices are removed.
			SelectedDevice.AuxiliaryDevices.Clear();

			if (OptionResistanceAndCurrentChecked)
			{
				// The resistance/current enable flag is added only when the option is checked.
				// This differs from Datron_4707, which always sets it.
				SelectedDevice.AttributeFlags |= (DeviceAttribute.Datron4707ResitanceAndCurrent | DeviceAttribute.Datron4707ResitanceCurrentOptionsEnable);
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
		}

		/// <summary>
		/// Method to populate the controls from the selected device
		/// </summary>
		private void PopulateControls()
		{
			PopulateCommonControls(assetInfoControl, aliasControl, interfacesControl);

			if (SelectedDevice != null)
			{
				// Only the option bit is read back. The enable flags are recomputed on every save.
				OptionResistanceAndCurrentChecked = (SelectedDevice.AttributeFlags & DeviceAttribute.Datron4707ResitanceAndCurrent) != 0;
			}
		}

		private void InterfacesControl_InterfaceChanged(object sender, RemoteInterfaceEventArgs e)
		{
			fscControl.UpdateFscInfo(e.CurrentInterface);
		}
	}
}
