using Selmetra.Calibration.Metcal.Configuration;
using Selmetra.Calibration.Metcal.Dialogs;
using Selmetra.Calibration.Metcal.Instruments;
using System;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.CompilerServices;
using Metcal.i18n;

namespace MetCalOptions
{
    /// <summary>
    /// Interaction logic for DemoModeControl.xaml
    /// </summary>
    public partial class DemoModeControl : UserControl, IMetCalOptionsControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Set only by the bool constructor; otherwise ControlEnabled stays false.
        /// </summary>
        private bool _controlEnabled = false;

        /// <summary>
        /// Internal event triggered by NotifyPropertyChanged(propertyName)
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (this.PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        private StringBuilder _errMsg = new StringBuilder();
        /// <summary>
        /// Shares the configuration singleton with the other options panels.
        /// </summary>
        private MetcalConfigurationManager _mcm = MetcalConfigurationManager.Instance;

        /// <summary>
        /// Constructor
        /// </summary>
        public DemoModeControl()
        {
            // InitializeComponent must run before DataContext is set.
            InitializeComponent();

            // set datacontext to this - this way the lambdas are not necessary in the xaml binding declarations.
            this.DataContext = this;

            // subscribe to changes reverted in MetcalConfigManagerViewModel
            _mcm.ChangesReverted += mcm_ChangesReverted;
        }

        /// <summary>
        /// Explicit activation constructor - same as ctor.
        /// </summary>
        /// <param name="isEnabled"></param>
        public DemoModeControl(bool isEnabled) : this()
        {
            // Runs after the parameterless constructor has subscribed to ChangesReverted.
            _controlEnabled = isEnabled;
        }

        /// <summary>
        /// Contains error messages for this user control.
        /// </summary>
        public string ErrorMessage => _errMsg.ToString();

        /// <summary>
        /// Indicates whether the control was created as enabled.
        /// </summary>
        public bool ControlEnabled => _controlEnabled;

        /// <summary>
        /// We should prompt for demo IEEE or not.
        /// </summary>
        public bool EnablePromptForIEEEAddress
        {
            get
            {
                return _mcm.IEEEDemoPrompt;
            }
            set
            {
                // The new value is written straight into the shared configuration; discarding
                // changes restores it through ChangesReverted.
                _mcm.IEEEDemoPrompt = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Implements IMetCalOptionsControl; validates contents of GUI fields before committing to db.
        /// </summary>
        /// <returns>true if GUI values passes validation, false otherwise.</returns>
        public bool DoValidation()
        {
            // There is nothing to validate because the only field is a checkbox.
            return true;
        }

        /// <summary>
        /// Implements IMetCalOptionsControl; calls back to this control to reset gui fields if changes are discarded.
        /// </summary>
        public void DoRestoreAfterDiscard()
        {
            
        }

        /// <summary>
        /// Raised when MetcalConfigManagerViewModel.RevertChanges() is called in the event that the user decides to discard their MCM changes.
        /// Used as a callback to restore the GUI to its original condition.
        /// </summary>
        private void mcm_ChangesReverted(object sender, EventArgs e)
        {
            // A null property name makes every binding re-read its reverted value.
            NotifyPropertyChanged(null);
        }
    }
}
