/*
 * Backs the configuration dialog for this meter, whose only instrument-specific setting is one
 * rear-input option stored as a bit in AttributeFlags. Setup uses the IEEE-only variant of the
 * shared dialog setup. Save clears the flags and any auxiliary devices, re-applies the option and
 * passes the device to the shared save routine.
 */
using Selmetra.Calibration.Communications;
using Selmetra.Calibration.Metcal.Instruments;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using Zaltevik;
using System;
using System.Windows;
using System.Windows.Controls;

#nullable disable
namespace MetCalInstrumentLibrary.Instruments;

public partial class Selmetra_8508 : InstrumentBase
{
  public Selmetra_8508()
  {
    this.InitializeComponent();
    this.DataContext = (object) this;
    this.interfacesControl.InterfaceChanged += new RemoteInterfaceEventHandler(this.InterfacesControl_InterfaceChanged);
  }

  public bool RearInputOption1IsChecked { get; set; }

  public override bool InitInstrumentControlData()
  {
    if (!this.SetUpForInstrumentConfigurationDialog() || !Zaltevik.Instruments.SetupInstrumentDialog_CommonInstrumentIEEEOnlyForIcm(this.IsEditing, this.SelectedDevice))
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
    // This dialog adds no auxiliary devices, so any stored on the device are dropped at every
    // save.
    this.SelectedDevice.AuxiliaryDevices.Clear();
    if (this.RearInputOption1IsChecked)
      ((Selmetra.Calibration.Metcal.Instruments.Devices.DeviceBase) this.SelectedDevice).AttributeFlags |= DeviceAttribute.Option1;
    return Zaltevik.Instruments.SaveInstrument_ForIcm(this.IsEditing, this.SelectedDevice, (Selmetra.Calibration.Metcal.Instruments.Devices.Device) null, this.GetParentWindowHandle());
  }

  public override void SetAssets()
  {
    this.ClearAssets();
    this.AddAsset(this.assetInfoControl.AssetNumber.Trim());
  }

  private void PopulateControls()
  {
    this.PopulateCommonControls(this.assetInfoControl, this.aliasControl, this.interfacesControl);
    if (this.SelectedDevice == null)
      return;
    // Only the lowest flag bit is read. Other stored bits are ignored here and lost at the next
    // Save, which rebuilds the flags from zero.
    this.RearInputOption1IsChecked = ((int) ((Selmetra.Calibration.Metcal.Instruments.Devices.DeviceBase) this.SelectedDevice).AttributeFlags & 1) != 0;
  }

  private void InterfacesControl_InterfaceChanged(object sender, RemoteInterfaceEventArgs e)
  {
    this.fscControl.UpdateFscInfo(e.CurrentInterface);
  }
}
