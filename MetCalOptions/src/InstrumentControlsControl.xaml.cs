/*
 * Backs an options page for instrument communication settings. Each bindable property reads and
 * writes a field of the shared MetcalConfigurationManager instance, then raises PropertyChanged so
 * the bound view refreshes. The serial port list is built from the numbered ports plus entries for
 * devices that InstrumentConfigurationManager reports as configured. The stored port is checked
 * against that list at construction and after an instrument update that carries a null event
 * argument. A stored port with no matching entry is reset to 0, saved at once and reported in a
 * message box, and a ChangesReverted event from the configuration manager refreshes every binding.
 */
using Selmetra.Calibration.Communications;
using Selmetra.Calibration.Metcal.Configuration;
using Selmetra.Calibration.Metcal.Configuration.Enums;
using Selmetra.Calibration.Metcal.Dialogs;
using Selmetra.Calibration.Metcal.Helpers;
using Selmetra.Calibration.Metcal.Instruments;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using MetCalOptions.Enumerations;
using MetCalOptions.Helpers;
using Metcal.i18n;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Controls;

namespace MetCalOptions
{
    /// <summary>
    /// Interaction logic for InstrumentControlsControl.xaml
    /// </summary>
    public partial class InstrumentControlsControl : UserControl, IMetCalOptionsControl, INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Read through ControlEnabled and set only by the bool constructor, so the parameterless
        /// constructor leaves it false.
        /// </summary>
        private bool _controlEnabled;

        /// <summary>
        /// Its contents are returned as ErrorMessage through ToString on each read.
        /// </summary>
        private StringBuilder _errMsg = new StringBuilder();

        /// <summary>
        /// Shared configuration instance. Every setting property below reads and writes it
        /// directly, so an edit pushed by a binding changes the shared configuration right away.
        /// </summary>
        private MetcalConfigurationManager _mcm = MetcalConfigurationManager.Instance;

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name. Passing null explicitly, as
        /// mcm_ChangesReverted does, tells WPF bindings that all properties changed.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Constructors
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "IsEnabled that uses notifyproperty is needed to display message appropriately.")]
        public InstrumentControlsControl()
        {
            // Must run first so the XAML elements exist before DataContext is set and the bindings
            // resolve against this instance.
            InitializeComponent();

            DataContext = this;

            // The port list has to be filled before VerifySelectedComPort runs below, because that
            // check looks up the stored port in _comPorts.
            PopulateComPorts();

            _mcm.ChangesReverted += mcm_ChangesReverted;

            // Outside the test environment the control also follows instrument updates, so the
            // device-specific port entries can be rebuilt when instruments change.
            if (!CommonTools.IsInTestEnvironment())
            {
                InstrumentConfigurationManager.Instance.InstrumentUpdateEvent += Icm_InstrumentUpdateEvent;
            }

            // Reads the stored port and either assigns it again, raising PropertyChanged so the
            // combo box selects it, or resets it to 0 when no entry matches.
            VerifySelectedComPort(SelectedComPort);
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "IsEnabled that uses notifyproperty is needed to display message appropriately.")]
        public InstrumentControlsControl(bool isEnabled)
        :
            this()
        {
            // Set after the parameterless constructor has assigned DataContext, so the
            // notification below is what updates a binding that already read the false default.
            _controlEnabled = isEnabled;

            NotifyPropertyChanged(nameof(ControlEnabled));
        }

        #endregion

        #region IMetCalOptionsControl Properties

        public string ErrorMessage { get { return _errMsg.ToString(); } }

        public bool ControlEnabled { get { return _controlEnabled; } }

        #endregion

        #region Main Properties and Collections

        /// <summary>
        /// Backing list for ComPortOptions. PopulateComPorts clears and refills it in place, so
        /// bound controls keep the same collection instance.
        /// </summary>
        private readonly ObservableCollection<OptionNamesValues<int>> _comPorts = new ObservableCollection<OptionNamesValues<int>>();

        /// <summary>
        /// Values 0, 1 and 2 go with the Error, Prompt and Clear labels, and Prompt is marked as
        /// the default. The labels are localized once, when the control is constructed.
        /// </summary>
        public ObservableCollection<OptionNamesValues<int>> SrqOptions { get; } = new ObservableCollection<OptionNamesValues<int>>
        {
            new OptionNamesValues<int>()
            {
                Name = L.Instance.__(SrqOption.Error.GetEnumDescription()),
                Value = 0
            },
            new OptionNamesValues<int>()
            {
                Name = L.Instance.__(SrqOption.Prompt.GetEnumDescription()) + " (" + L.Instance.__("DEFAULT") + ")",
                Value = 1
            },
            new OptionNamesValues<int>()
            {
                Name = L.Instance.__(SrqOption.Clear.GetEnumDescription()),
                Value = 2
            }
        };

        /// <summary>
        /// ComPortOptions is the collection of values for the Comm Port Selection combo box.
        /// </summary>
        public ObservableCollection<OptionNamesValues<int>> ComPortOptions
        {
            get
            {
                return _comPorts;
            }
        }

        /// <summary>
        /// SelectedComPort is the value bound to the selected value of the Comm Port Selection combo box.
        /// </summary>
        public int SelectedComPort
        {
            get
            {
                // The getter reads the configuration on every call, so a change made to _mcm
                // elsewhere shows up after the next PropertyChanged.
                return _mcm.DefaultRs232Port;
            }

            set
            {
                _mcm.DefaultRs232Port = value;

                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// UseInterCharDelayForRs232 is the value bound to the RS-232 standard communication checkbox.
        /// </summary>
        public bool UseInterCharDelayForRs232
        {
            get
            {
                return _mcm.UseInterCharDelayForRs232;
            }

            set
            {
                _mcm.UseInterCharDelayForRs232 = value;

                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// SelectedSrqData is the value bound to the selected value of the Comm port connect combo box.
        /// </summary>
        public int SelectedSrqData
        {
            get
            {
                return _mcm.PowerOnSrq;
            }

            set
            {
                _mcm.PowerOnSrq = value;

                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Display text for FindListenerDelay: a delay of 250 gives "250 ms". It has no setter, so
        /// the FindListenerDelay setter raises this name as well.
        /// </summary>
        public string FindListenerDelayValue
        {
            get
            {
                return string.Format("{0} ms", _mcm.FindListenDelay);
            }
        }

        public int FindListenerDelay
        {
            get
            {
                return _mcm.FindListenDelay;
            }

            set
            {
                _mcm.FindListenDelay = value;

                NotifyPropertyChanged();
                // Raised as well so the formatted label follows the new value. The other delay
                // setters below follow the same pattern.
                NotifyPropertyChanged(nameof(FindListenerDelayValue));
            }
        }

        public string IEEEQueryDelayValue
        {
            get
            {
                return string.Format("{0} ms", _mcm.IEEEQueryDelay);
            }
        }

        public int IEEEQueryDelay
        {
            get
            {
                return _mcm.IEEEQueryDelay;
            }

            set
            {
                _mcm.IEEEQueryDelay = value;

                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(IEEEQueryDelayValue));
            }
        }

        public string SerialPollSlowValue
        {
            get
            {
                return string.Format("{0} ms", _mcm.SerialPollSlow);
            }
        }

        public int SerialPollSlow
        {
            get
            {
                return _mcm.SerialPollSlow;
            }

            set
            {
                _mcm.SerialPollSlow = value;

                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(SerialPollSlowValue));
            }
        }

        public string PreSerialPollDelayValue
        {
            get
            {
                return string.Format("{0} ms", _mcm.SrqDelay);
            }
        }

        public int PreSerialPollDelay
        {
            get
            {
                return _mcm.SrqDelay;
            }

            set
            {
                _mcm.SrqDelay = value;

                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(PreSerialPollDelayValue));
            }
        }

        public string PostSerialPollDelayValue
        {
            get
            {
                return string.Format("{0} ms", _mcm.SrqHoldOff);
            }
        }

        public int PostSerialPollDelay
        {
            get
            {
                return _mcm.SrqHoldOff;
            }

            set
            {
                _mcm.SrqHoldOff = value;

                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(PostSerialPollDelayValue));
            }
        }

        public string SerialPollRetriesValue
        {
            get
            {
                // Unlike the delay labels, this count is shown without a unit: 3 gives "3".
                return string.Format("{0}", _mcm.SrqRetry);
            }
        }

        public int SerialPollRetries
        {
            get
            {
                return _mcm.SrqRetry;
            }

            set
            {
                _mcm.SrqRetry = value;

                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(SerialPollRetriesValue));
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// DoValidation()
        /// If no error message, success = true
        /// </summary>
        /// <returns>the success of the validation</returns>
        public bool DoValidation()
        {
            // Always succeeds, because nothing here checks the settings or writes to _errMsg.
            return true;
        }

        public void DoRestoreAfterDiscard()
        {
            //Nothing to do here.
        }

        #endregion

        #region Private Methods

        private void Icm_InstrumentUpdateEvent(object sender, EventArgs e)
        {
            //Only if an explicit notification occurs should we re-evaluate the current settings.
            //   *Outside* factors, such as importing a config from a computer or machine with different instruments
            //   and port configuration, can change our selections after this is already displayed.
            if (e == null)
            {
                // Captured before the list is cleared and refilled, so the value checked afterward
                // is the one stored before repopulation.
                int newSelection = SelectedComPort;

                PopulateComPorts();
                // ComPortOptions returns the same collection, so this notification makes bindings
                // read the property again after the refill.
                NotifyPropertyChanged(nameof(ComPortOptions));

                VerifySelectedComPort(newSelection);
            }
        }

        private void VerifySelectedComPort(int selectedPort)
        {
            //Verify the RS232 port setting is still valid
            if (!_comPorts.Any(x => x.Value == selectedPort))
            {
                //The selected item is missing, go back to the DEFAULT value
                this.SelectedComPort = 0;
                // Only this key is saved, and it is saved right away, before the message box is
                // shown.
                _mcm.SaveSetting(MetcalIniKey.DefaultRs232Port);

                MCMessageBox.ShowDialog(L.Instance.__("DEFAULT_RS232_PORT_RESET_MESSAGE"), null);
            }
            else
            {
                // Assigning the same value still runs the setter, which writes it back and raises
                // PropertyChanged so the combo box selects it again.
                this.SelectedComPort = selectedPort;
            }
        }

        private void PopulateComPorts()
        {
            // Clearing first means repeated calls do not add duplicate entries.
            _comPorts.Clear();

            // Value 0 is the none entry and the fallback that VerifySelectedComPort resets to.
            _comPorts.Add(new OptionNamesValues<int>() { Name = L.Instance.__("M_CE_LB_NONE") + " (" + L.Instance.__("DEFAULT") + ")", Value = 0 });

            // Adds one entry for each value from PORT1 up to and including PORT256, stepping the
            // enum by one. Each name comes from that value's description.
            for (MetcalSerialPort port = MetcalSerialPort.PORT1; port <= MetcalSerialPort.PORT256; port++)
            {
                _comPorts.Add(new OptionNamesValues<int>() { Name = port.GetEnumDescription(), Value = (int)port });
            }

            // Each device entry below is added only when the manager returns a configured device
            // for its code. For example, if no SDD_Plus_8816 device is configured, a stored
            // SDD_PLUS_8816 port matches no entry and VerifySelectedComPort resets it to 0.
            InstrumentConfigurationManager instMgr = InstrumentConfigurationManager.Instance;
            if (instMgr.GetConfiguredDevice(DeviceCode.SDD_Plus) != null)
            {
                _comPorts.Add(new OptionNamesValues<int>() { Name = MetcalSerialPort.SDD_PLUS_8800a.GetEnumDescription(), Value = (int)MetcalSerialPort.SDD_PLUS_8800a });
            }
            if (instMgr.GetConfiguredDevice(DeviceCode.SDD_Plus_8816) != null)
            {
                _comPorts.Add(new OptionNamesValues<int>() { Name = MetcalSerialPort.SDD_PLUS_8816.GetEnumDescription(), Value = (int)MetcalSerialPort.SDD_PLUS_8816 });
            }
            if (instMgr.GetConfiguredDevice(DeviceCode.SDD_Plus_8818) != null)
            {
                _comPorts.Add(new OptionNamesValues<int>() { Name = MetcalSerialPort.SDD_PLUS_8818.GetEnumDescription(), Value = (int)MetcalSerialPort.SDD_PLUS_8818 });
            }
            if (instMgr.GetConfiguredDevice(DeviceCode.DCC) != null)
            {
                _comPorts.Add(new OptionNamesValues<int>() { Name = MetcalSerialPort.DCC_525.GetEnumDescription(), Value = (int)MetcalSerialPort.DCC_525 });
            }
            if (instMgr.GetConfiguredDevice(DeviceCode.DCC_PLUS) != null)
            {
                _comPorts.Add(new OptionNamesValues<int>() { Name = MetcalSerialPort.DCC_PLUS_5520.GetEnumDescription(), Value = (int)MetcalSerialPort.DCC_PLUS_5520 });
            }
            if (instMgr.GetConfiguredDevice(DeviceCode.MULTIFUNCTION_DCC) != null)
            {
                _comPorts.Add(new OptionNamesValues<int>() { Name = MetcalSerialPort.DCC_PLUS_5522.GetEnumDescription(), Value = (int)MetcalSerialPort.DCC_PLUS_5522 });
            }
            if (instMgr.GetConfiguredDevice(DeviceCode.PM) != null)
            {
                _comPorts.Add(new OptionNamesValues<int>() { Name = MetcalSerialPort.PM_6531.GetEnumDescription(), Value = (int)MetcalSerialPort.PM_6531 });
            }
        }

        private void mcm_ChangesReverted(object sender, EventArgs e)
        {
            // A null property name makes WPF read every bound property again, which picks up the
            // reverted values from the configuration.
            NotifyPropertyChanged(null);
        }

        #endregion
    }
}
