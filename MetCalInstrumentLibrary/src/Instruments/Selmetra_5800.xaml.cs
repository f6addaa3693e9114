using Selmetra.Calibration.Communications;
using Selmetra.Calibration.Metcal.Instruments;
using Selmetra.Calibration.Metcal.Instruments.Devices;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using System;
using System.Windows;
using System.Windows.Controls;


namespace MetCalInstrumentLibrary.Instruments
{
    /// <summary>
    /// Interaction logic for Selmetra_5800.xaml
    /// </summary>
    public partial class Selmetra_5800 : InstrumentBase
    {
        #region constructor, loaded

        /// <summary>
        /// Initializes a new instance of the <see cref="Selmetra_5800"/> class.
        /// </summary>
        public Selmetra_5800()
            : base()
        {
            // The named controls exist only after InitializeComponent, so the InterfaceChanged
            // handler can be attached only after this call.
            this.InitializeComponent();

            //Set the DataContext
            this.DataContext = this;

            this.interfacesControl.InterfaceChanged += InterfacesControl_InterfaceChanged;
        }
        #endregion

        /// <summary>
        /// Options start enabled. The Checked setters disable the conflicting ones as values are
        /// loaded or clicked.
        /// </summary>
        private bool _fiveChannelIsEnabled = true;
        private bool _gHzIsEnabled = true;
        private bool _soltavelIsEnabled = true;


        #region properties

        private bool _fiveChannelIsChecked;

        private bool _ghzIsChecked;

        private bool _soltavelIsChecked;

        private Visibility _soltavelVisibility;
        public Visibility SoltavelVisibility
        {
            get
            {
                return _soltavelVisibility;
            }
            set
            {
                _soltavelVisibility = value;
                this.NotifyPropertyChanged("SoltavelVisibility");
            }
        }

        public bool SoltavelIsEnabled
        {
            get
            {
                return _soltavelIsEnabled;
            }
            set
            {
                _soltavelIsEnabled = value;
                this.NotifyPropertyChanged("SoltavelIsEnabled");
            }
        }

        public bool FiveChannelIsEnabled
        {
            get
            {
                return _fiveChannelIsEnabled;
            }
            set
            {
                _fiveChannelIsEnabled = value;
                this.NotifyPropertyChanged("FiveChannelIsEnabled");
            }
        }

        public bool GHzIsEnabled
        {
            get
            {
                return _gHzIsEnabled;
            }
            set
            {
                _gHzIsEnabled = value;
                this.NotifyPropertyChanged("GHzIsEnabled");
            }
        }


        /// <summary>
        /// Soltavel excludes GHz and FiveChannel. Checking it clears and disables both; unchecking
        /// only re-enables them and leaves them unchecked.
        /// </summary>
        public bool SoltavelIsChecked
        {
            get { return _soltavelIsChecked; }
            set
            {
                _soltavelIsChecked = value;
                this.NotifyPropertyChanged("SoltavelIsChecked");

                //The GHz and FiveChannel options are only available when Soltavel is not checked.
                if (value)
                {
                    // Unchecking these runs their setters, which call EnableSoltavel. So Soltavel
                    // stays enabled here while it is checked.
                    this.GHzIsChecked = false;
                    this.FiveChannelIsChecked = false;
                    this.GHzIsEnabled = false;
                    this.FiveChannelIsEnabled = false;
                }
                else
                {
                    this.GHzIsEnabled = true;
                    this.FiveChannelIsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Checking FiveChannel clears and disables Soltavel on a 5800A. Unchecking re-enables
        /// Soltavel only when GHz is also off, since either one blocks it.
        /// </summary>
        public bool FiveChannelIsChecked
        {
            get { return _fiveChannelIsChecked; }
            set
            {
                _fiveChannelIsChecked = value;
                this.NotifyPropertyChanged("FiveChannelIsChecked");

                //Soltavel is not available while the GHz or FiveChannel option is checked.
                if (value)
                {
                    DisableSoltavel();
                }
                else
                {
                    if (!this.GHzIsChecked)
                    {
                        EnableSoltavel();
                    }
                }
            }
        }

        /// <summary>
        /// This mirrors FiveChannelIsChecked: Soltavel is re-enabled only once both GHz and
        /// FiveChannel are off.
        /// </summary>
        public bool GHzIsChecked
        {
            get { return _ghzIsChecked; }
            set
            {
                _ghzIsChecked = value;
                this.NotifyPropertyChanged("GHzIsChecked");

                //Soltavel is not available while the GHz or FiveChannel option is checked.
                if (value)
                {
                    DisableSoltavel();
                }
                else
                {
                    if (!this.FiveChannelIsChecked)
                    {
                        EnableSoltavel();
                    }
                }
            }
        }

        #endregion


        #region Setup Instrument Api
        public override bool InitInstrumentControlData()
        {
            // This is an exact, case-sensitive compare, unlike the 9640 panel. Only "Selmetra 5820A"
            // hides Soltavel.
            if (this.InstrumentName == "Selmetra 5820A")
            {
                this.SoltavelVisibility = Visibility.Collapsed;
            }

            //Init the base fields so they are available for the following method calls
            if (!this.SetUpForInstrumentConfigurationDialog())
            {
                return false;
            }

            if (!Zaltevik.Instruments.SetupInstrumentDialog_CommonInstrumentForIcm(this.IsEditing, this.SelectedDevice))
            {
                return false;
            }

            this.SetUpCommonLists();

            this.PopulateControls();

            return true;
        }

        public override bool Save()
        {
            this.SaveAssetAndAliasSettings(this.assetInfoControl, this.aliasControl);
            
            this.SaveInterfaceSettings(this.interfacesControl);

            // Flags are rebuilt from zero so deselected options are removed. Soltavel is stored
            // under the Power flag and GHz under the Wide flag.
            this.SelectedDevice.AttributeFlags = 0;
            if (this.FiveChannelIsChecked)
            {
                this.SelectedDevice.AttributeFlags |= DeviceAttribute.FiveChannel;
            }

            if (this.GHzIsChecked)
            {
                this.SelectedDevice.AttributeFlags |= DeviceAttribute.Wide;
            }

            if (this.SoltavelIsChecked)
            {
                this.SelectedDevice.AttributeFlags |= DeviceAttribute.Power;
            }
            return Zaltevik.Instruments.SaveInstrument_ForIcm(this.IsEditing, this.SelectedDevice, null, GetParentWindowHandle());
        }

        public override void SetAssets()
        {
            ClearAssets();
            AddAsset(this.assetInfoControl.AssetNumber.Trim());
        }
        #endregion

        #region setup instrument

        /// <summary>
        /// This acts only for "Selmetra 5800A". For other names, GHz or FiveChannel leave Soltavel
        /// checked and enabled, so all three flags can be saved together.
        /// </summary>
        private void DisableSoltavel()
        {
            if (InstrumentName == "Selmetra 5800A")
            {
                this.SoltavelIsChecked = false;
                this.SoltavelIsEnabled = false;
            }
        }

        private void EnableSoltavel()
        {
            if (InstrumentName == "Selmetra 5800A")
            {
                this.SoltavelIsEnabled = true;
            }
        }
        private void PopulateControls()
        {
            this.PopulateCommonControls(this.assetInfoControl, this.aliasControl, this.interfacesControl);

            //Set the control values.
            if (this.SelectedDevice != null)
            {
                // Order matters because each setter changes the others. If the stored flags hold
                // Power together with FiveChannel or Wide, loading Power last clears the other
                // two, and only Power survives the next save.
                this.FiveChannelIsChecked = (this.SelectedDevice.AttributeFlags & DeviceAttribute.FiveChannel) != 0;
                this.GHzIsChecked = (this.SelectedDevice.AttributeFlags & DeviceAttribute.Wide) != 0;
                this.SoltavelIsChecked = (this.SelectedDevice.AttributeFlags & DeviceAttribute.Power) != 0;
            }
        }
        #endregion

        #region event handlers
        private void InterfacesControl_InterfaceChanged(object sender, RemoteInterfaceEventArgs e)
        {
            //Make sure FSC Info is up to date for remote data.
            this.fscControl.UpdateFscInfo(e.CurrentInterface);
        }

        #endregion
    }
}
