/*
 * Backs the configuration dialog for the PM 630x family, exposing a single option whose label text
 * depends on which model is being configured. Setup uses a family-specific variant of the shared
 * dialog setup. Loading reads the low flag bit into Option1IsChecked, and Save rebuilds
 * AttributeFlags from it before calling the shared save routine.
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

public partial class Selmetra_PM_630X : InstrumentBase
{
  private bool _option1IsChecked;

  public Selmetra_PM_630X()
  {
    this.InitializeComponent();
    this.DataContext = (object) this;
    this.interfacesControl.InterfaceChanged += new RemoteInterfaceEventHandler(this.InterfacesControl_InterfaceChanged);
  }

  public bool Option1IsChecked
  {
    get => this._option1IsChecked;
    set
    {
      this._option1IsChecked = value;
      this.NotifyPropertyChanged(nameof (Option1IsChecked));
    }
  }

  /// <summary>
  /// Chooses the option label from the device name. A name containing "6304", such as "PM 6304",
  /// yields the 6304 list. Any other name, including a 6306 model, yields the 6306 list.
  /// </summary>
  public string Option1Text
  {
    get
    {
      return !((Selmetra.Calibration.Metcal.Instruments.Devices.DeviceBase) this.SelectedDevice).Name.Contains("6304") ? "PM 6306/06n, PM 6306/07n" : "PM 6304/04n, PM 6304 /06n, PM 6304/07n";
    }
  }

  public override bool InitInstrumentControlData()
  {
    if (!this.SetUpForInstrumentConfigurationDialog() || !Zaltevik.Instruments.SetupInstrumentDialog_SelmetraPM630xForIcm(this.IsEditing, this.SelectedDevice))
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
    if (this.Option1IsChecked)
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
    // With no selected device, the common controls are still filled but the option keeps its
    // default.
    if (this.SelectedDevice == null)
      return;
    this.Option1IsChecked = ((int) ((Selmetra.Calibration.Metcal.Instruments.Devices.DeviceBase) this.SelectedDevice).AttributeFlags & 1) != 0;
  }

  private void InterfacesControl_InterfaceChanged(object sender, RemoteInterfaceEventArgs e)
  {
    this.fscControl.UpdateFscInfo(e.CurrentInterface);
  }
}
