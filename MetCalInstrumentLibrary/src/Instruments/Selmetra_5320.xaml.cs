/*
 * Backs the configuration dialog for this calibrator, binding voltage, 5k resistance and an
 * auxiliary-device option to properties on this object. Loading reads AttributeFlags and the first
 * auxiliary device into those properties. Save resets both the flags and the auxiliary list,
 * rebuilds them from those properties and then calls the shared save routine. A second asset
 * control holds the auxiliary device's asset number, and SetAssets reports it alongside the main
 * asset.
 */
using Selmetra.Calibration.Communications;
using Selmetra.Calibration.Metcal.Instruments;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using Zaltevik;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

#nullable disable
namespace MetCalInstrumentLibrary.Instruments;

public partial class Selmetra_5320 : InstrumentBase
{
  private bool _option3IsChecked;
  private bool _resistance5kIsChecked;
  private Visibility _resistanceVisibility;
  private bool _voltageIsChecked;

  public Selmetra_5320()
  {
    this.InitializeComponent();
    this.DataContext = (object) this;
    this.interfacesControl.InterfaceChanged += new RemoteInterfaceEventHandler(this.InterfacesControl_InterfaceChanged);
  }

  public bool Option3IsChecked
  {
    get => this._option3IsChecked;
    set
    {
      this._option3IsChecked = value;
      this.NotifyPropertyChanged(nameof (Option3IsChecked));
    }
  }

  public bool Resistance5kIsChecked
  {
    get => this._resistance5kIsChecked;
    set
    {
      this._resistance5kIsChecked = value;
      this.NotifyPropertyChanged(nameof (Resistance5kIsChecked));
    }
  }

  public Visibility ResistanceVisibility
  {
    get => this._resistanceVisibility;
    set
    {
      this._resistanceVisibility = value;
      this.NotifyPropertyChanged(nameof (ResistanceVisibility));
    }
  }

  public bool VoltageIsChecked
  {
    get => this._voltageIsChecked;
    set
    {
      this._voltageIsChecked = value;
      this.NotifyPropertyChanged(nameof (VoltageIsChecked));
    }
  }

  public override bool InitInstrumentControlData()
  {
    // This is an exact, case-sensitive match, so only this model name collapses the resistance
    // controls. It is set before setup runs, so it holds even if setup then fails.
    if (this.InstrumentName == "Selmetra 5320A")
      this.ResistanceVisibility = Visibility.Collapsed;
    if (!this.SetUpForInstrumentConfigurationDialog() || !Zaltevik.Instruments.SetupInstrumentDialog_CommonInstrumentForIcm(this.IsEditing, this.SelectedDevice))
      return false;
    this.SetUpCommonLists();
    this.PopulateControls();
    return true;
  }

  public override bool Save()
  {
    this.SaveAssetAndAliasSettings(this.assetInfoControl, this.aliasControl);
    this.SaveInterfaceSettings(this.interfacesControl);
    ((Selmetra.Calibration.Metcal.Instruments.Devices.DeviceBase) this.SelectedDevice).AttributeFlags = (DeviceAttribute) 0;
    if (this.VoltageIsChecked)
      ((Selmetra.Calibration.Metcal.Instruments.Devices.DeviceBase) this.SelectedDevice).AttributeFlags |= DeviceAttribute.Option1;
    if (this.Resistance5kIsChecked)
      ((Selmetra.Calibration.Metcal.Instruments.Devices.DeviceBase) this.SelectedDevice).AttributeFlags |= DeviceAttribute.Option2;
    // The auxiliary list is emptied on every save. An existing auxiliary device survives only if
    // Option3IsChecked is still true, and then it is rebuilt from option3Asset.
    this.SelectedDevice.AuxiliaryDevices.Clear();
    if (this.Option3IsChecked)
    {
      Selmetra.Calibration.Metcal.Instruments.Devices.AuxDevice auxDevice = new Selmetra.Calibration.Metcal.Instruments.Devices.AuxDevice()
      {
        DeviceCode = (Selmetra.Calibration.Metcal.Instruments.Enums.DeviceCode) 200,
        AssetNumber = this.option3Asset.AssetNumber,
        Name = "Selmetra 80K-40"
      };
      this.SelectedDevice.AuxiliaryDevices.Add(auxDevice);
    }
    return Zaltevik.Instruments.SaveInstrument_ForIcm(this.IsEditing, this.SelectedDevice, (Selmetra.Calibration.Metcal.Instruments.Devices.Device) null, this.GetParentWindowHandle());
  }

  public override void SetAssets()
  {
    this.ClearAssets();
    this.AddAsset(this.assetInfoControl.AssetNumber.Trim());
    // Both asset numbers are added whether or not Option3IsChecked is set.
    this.AddAsset(this.option3Asset.AssetNumber.Trim());
  }

  private void PopulateControls()
  {
    this.PopulateCommonControls(this.assetInfoControl, this.aliasControl, this.interfacesControl);
    if (this.SelectedDevice == null)
      return;
    // Bits 1 and 2 of the stored flags map to voltage and 5k resistance. For example, a stored
    // value of 2 leaves VoltageIsChecked false and Resistance5kIsChecked true.
    this.VoltageIsChecked = ((int) ((Selmetra.Calibration.Metcal.Instruments.Devices.DeviceBase) this.SelectedDevice).AttributeFlags & 1) != 0;
    this.Resistance5kIsChecked = ((int) ((Selmetra.Calibration.Metcal.Instruments.Devices.DeviceBase) this.SelectedDevice).AttributeFlags & 2) != 0;
    // Only the first auxiliary device is inspected. If there is none, or its code differs from the
    // one Save writes, Option3IsChecked and option3Asset keep their current values.
    Selmetra.Calibration.Metcal.Instruments.Devices.AuxDevice auxDevice = this.SelectedDevice.AuxiliaryDevices.FirstOrDefault<Selmetra.Calibration.Metcal.Instruments.Devices.AuxDevice>();
    if (auxDevice == null || auxDevice.DeviceCode != (Selmetra.Calibration.Metcal.Instruments.Enums.DeviceCode) 200)
      return;
    this.Option3IsChecked = true;
    this.option3Asset.AssetNumber = auxDevice.AssetNumber;
  }

  private void InterfacesControl_InterfaceChanged(object sender, RemoteInterfaceEventArgs e)
  {
    this.fscControl.UpdateFscInfo(e.CurrentInterface);
  }
}
