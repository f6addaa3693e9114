/*
 * Backs the configuration dialog for this meter: it loads a device's settings into bound controls,
 * keeps two checkbox properties mutually exclusive, and writes them back.
 * InitInstrumentControlData must succeed before PopulateControls fills the controls. Save stores
 * the asset, alias and interface settings, rebuilds AttributeFlags from the two checkboxes and
 * hands the device to the shared save routine.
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

public partial class HP_34420 : InstrumentBase
{
  private bool _sprtIsChecked;
  private bool _prtIsChecked;

  public HP_34420()
  {
    this.InitializeComponent();
    this.DataContext = (object) this;
    this.interfacesControl.InterfaceChanged += new RemoteInterfaceEventHandler(this.InterfacesControl_InterfaceChanged);
  }

  /// <summary>
  /// Checking this clears PRTIsChecked. That setter receives false and returns early, so the two
  /// setters do not call each other in a loop.
  /// </summary>
  public bool SPRTIsChecked
  {
    get => this._sprtIsChecked;
    set
    {
      this._sprtIsChecked = value;
      this.NotifyPropertyChanged(nameof (SPRTIsChecked));
      if (!value)
        return;
      this.PRTIsChecked = false;
    }
  }

  public bool PRTIsChecked
  {
    get => this._prtIsChecked;
    set
    {
      this._prtIsChecked = value;
      this.NotifyPropertyChanged(nameof (PRTIsChecked));
      if (!value)
        return;
      this.SPRTIsChecked = false;
    }
  }

  /// <summary>
  /// The second setup call runs only if the first succeeds. If either fails, false is returned and
  /// the lists and controls are left unpopulated.
  /// </summary>
  public override bool InitInstrumentControlData()
  {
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
    if (this.SPRTIsChecked)
      ((Selmetra.Calibration.Metcal.Instruments.Devices.DeviceBase) this.SelectedDevice).AttributeFlags |= DeviceAttribute.Option1;
    if (this.PRTIsChecked)
      ((Selmetra.Calibration.Metcal.Instruments.Devices.DeviceBase) this.SelectedDevice).AttributeFlags |= DeviceAttribute.Option2;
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
    // Reads the low two bits of the stored flags. If both are set, SPRT is set true first and then
    // setting PRT true clears it, so only PRTIsChecked ends up checked.
    this.SPRTIsChecked = ((int) ((Selmetra.Calibration.Metcal.Instruments.Devices.DeviceBase) this.SelectedDevice).AttributeFlags & 1) != 0;
    this.PRTIsChecked = ((int) ((Selmetra.Calibration.Metcal.Instruments.Devices.DeviceBase) this.SelectedDevice).AttributeFlags & 2) != 0;
  }

  /// <summary>
  /// Keeps the fscControl display in step with whichever remote interface the user selects.
  /// </summary>
  private void InterfacesControl_InterfaceChanged(object sender, RemoteInterfaceEventArgs e)
  {
    this.fscControl.UpdateFscInfo(e.CurrentInterface);
  }
}
