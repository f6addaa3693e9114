using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selmetra.Calibration.Metcal.Helpers;
using L = Metcal.i18n.L;

namespace Selmetra.Calibration.Metcal.Dialogs
{
    /// <summary>
    /// Represents the dialog for manipulating the slewable controls.
    /// </summary>
    public partial class SlewDialog : INotifyPropertyChanged
    {
        /// <summary>
        /// Help id passed to ShowHelp subscribers; zero is also the default helpId the message box
        /// overloads pass.
        /// </summary>
        private const int HelpId = 0;
        /// <summary>
        /// Action codes returned by GetLastAction. Advance and Terminate close the dialog, while
        /// the four slew codes leave it open, so a caller polling between clicks can tell which
        /// happened.
        /// </summary>
        private const int NoAction = 0;
        private const int Increase = 1;
        private const int Decrease = 2;
        private const int MoveLeft = 3;
        private const int MoveRight = 4;
        private const int Advance = 210;
        private const int Terminate = 205;

        private int _action;
        private string _message;
        private string _value;
        private string _stimulus1;
        private string _stimulus2;
        private string _stimulus3;
        /// <summary>
        /// One-based position of the underscore under Value; 0 shows no underscore, since
        /// GetUnderscoreVisibility only matches indexes 1 to 12.
        /// </summary>
        private int _selectedDigit;

        /// <summary>
        /// Initializes a new instance of the SlewDialog class.
        /// </summary>
        public SlewDialog()
        {
            InitializeComponent();
            // The XAML binds straight to this class's own properties, so the window is its own
            // data context.
            DataContext = this;

            // Set up the slew dialog window so that its owner is the
            // main window of the application.  This will result in
            // the dialog being moved by Windows to the other monitor
            // on a 2-monitor system (as well as the help system
            // knowing which monitor to display on), and guarantee
            // that the dialog never moves behind its parent.
            if (WindowHelper.MainWindow != null)
            {
                Owner = WindowHelper.MainWindow;
                WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }

            // Add an event handler: make sure we are brought to the
            // front and cannot be moved behind our parent when we
            // are activated & remove the close button/control box.
            this.Activated += (source, args) =>
            {
                WindowHelper.BringToTop(this);
                WindowHelper.DisableCloseButton(this);
                WindowHelper.RemoveControlBox(this);
            };

            // Add an event handler: bring the advance button to the
            // front when the window is fully rendered.
            this.ContentRendered += (source, args) =>
            {
                // Focus goes to Advance once content is rendered, so pressing Enter advances
                // instead of slewing.
                btnAdvance.Focus();
            };

            // Add an event handler: signal that this button was pressed if
            // someone is interested.
            btnAdvance.Click += (source, args) =>
            {
                // The action is stored before Close so GetLastAction still reports it after
                // ShowDialog returns.
                _action = Advance;
                Close();
            };

            // Add an event handler: signal that this button was pressed if
            // someone is interested.
            btnTerminate.Click += (source, args) =>
            {
                _action = Terminate;
                Close();
            };

            // Add an event handler: signal that this button was pressed
            // if someone is interested.
            btnLeft.Click += (source, args) =>
            {
                // Mouse clicks and arrow keys share the same handlers, so both paths stop the
                // beeper, raise the event and record the action in the same order.
                SlewLeftEvent();
            };

            // Add an event handler: signal that this button was pressed
            // if someone is interested.
            btnRight.Click += (source, args) =>
            {
                SlewRightEvent();
            };

            // Add an event handler: signal that this button was pressed
            // if someone is interested.
            btnUp.Click += (source, args) =>
            {
                SlewUpEvent();
            };

            // Add an event handler: signal that this button was pressed
            // if someone is interested.
            btnDown.Click += (source, args) =>
            {
                SlewDownEvent();
            };

            btnHelp.Click += (source, args) =>
            {
                ShowHelpEvent(HelpId);
            };
            PreviewKeyDown += SlewDialog_PreviewKeyDown;
        }

        private void StopBeeper(bool forceStop)
        {
            Beeper.Instance.Stop(forceStop);
        }

        /// <summary>
        /// Preview handling catches the arrow keys before focused buttons use them for focus
        /// navigation; marking them handled keeps the focus on Advance. Key.System is unwrapped so
        /// arrows pressed with Alt also slew.
        /// </summary>
        private void SlewDialog_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // With Alt held, WPF reports Key.System and puts the real key in SystemKey.
            Key key = (e.Key == Key.System ? e.SystemKey : e.Key);
            switch (key)
            {
                case Key.Up:
                    e.Handled = true;
                    SlewUpEvent();
                    break;
                case Key.Down:
                    e.Handled = true;
                    SlewDownEvent();
                    break;
                case Key.Left:
                    e.Handled = true;
                    SlewLeftEvent();
                    break;
                case Key.Right:
                    e.Handled = true;
                    SlewRightEvent();
                    break;
            }
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        /// <summary>
        /// Returns the last action taken by the user.
        /// </summary>
        /// <returns>
        /// The last action taken by the user.
        /// </returns>
        public int GetLastAction()
        {
            // Reading the action also clears it, so each click is reported only once; a second
            // call returns NoAction.
            int temp = _action;
            ResetAction();
            return temp;
        }

        /// <summary>
        /// Resets the last action that was taken by the user.
        /// </summary>
        public void ResetAction()
        {
            _action = NoAction;
        }

        /// <summary>
        /// Gets teh dialog title localized
        /// </summary>
        public string DialogTitle
        {
            get { return L.Instance.__("M_SLEW_TITLE"); }
        }

        /// <summary>
        /// Sets the value to be displayed.
        /// </summary>
        /// <param name="val">
        /// The value to be displayed.
        /// </param>
        public void SetValue(string val)
        {
            Value = val;
        }

        /// <summary>
        /// Sets the digit position to display the underscore character below.
        /// </summary>
        /// <param name="digit">
        /// The digit position.
        /// </param>
        public void SetSelectedDigit(int digit)
        {
            SelectedDigit = digit;
        }

        /// <summary>
        /// Sets the stimulus strings.
        /// </summary>
        /// <param name="stim1">The first stimulus string.</param>
        /// <param name="stim2">The second stimulus string.</param>
        /// <param name="stim3">The third stimulus string.</param>
        public void SetStimulusStrings(string stim1, string stim2, string stim3)
        {
            Stimulus1 = stim1;
            Stimulus2 = stim2;
            Stimulus3 = stim3;
        }


        /// <summary>
        /// Occurs when the up button is pressed.
        /// </summary>
        public event EventHandler SlewUp;

        /// <summary>
        /// Occurs when the down button is pressed.
        /// </summary>
        public event EventHandler SlewDown;

        /// <summary>
        /// Occurs when the left button is pressed.
        /// </summary>
        public event EventHandler SlewLeft;

        /// <summary>
        /// Occurs when the right button is pressed.
        /// </summary>
        public event EventHandler SlewRight;

        /// <summary>
        /// Occurs when the help button is pressed.
        /// </summary>
        public event EventHandler ShowHelp;

        private void ShowHelpEvent(int helpId)
        {
            SlewEventArgs args = new SlewEventArgs { HelpId = helpId };
            if (ShowHelp != null)
            {
                ShowHelp(this, args);
            }
        }



        private void SlewUpEvent()
        {
            // Any slew input silences the prompt beep at once; forceStop is true here, while
            // Unloaded passes false.
            StopBeeper(true);
            SlewEventArgs args = new SlewEventArgs();
            if (SlewUp != null)
            {
                // Subscribers run before _action is set, so during the event GetLastAction still
                // holds the previous action.
                SlewUp(this, args);
            }
            _action = Increase;
        }

        private void SlewDownEvent()
        {
            StopBeeper(true);
            SlewEventArgs args = new SlewEventArgs();
            if (SlewDown != null)
            {
                SlewDown(this, args);
            }
            _action = Decrease;
        }

        private void SlewLeftEvent()
        {
            StopBeeper(true);
            SlewEventArgs args = new SlewEventArgs();
            if (SlewLeft != null)
            {
                SlewLeft(this, args);
            }
            _action = MoveLeft;
        }

        private void SlewRightEvent()
        {
            StopBeeper(true);
            SlewEventArgs args = new SlewEventArgs();
            if (SlewRight != null)
            {
                SlewRight(this, args);
            }
            _action = MoveRight;
        }

        /// <summary>
        /// Gets or sets the message to be displayed at the bottom of the dialog.
        /// </summary>
        public string Message
        {
            // The setter runs the text through the localizer and the getter trims it. Reading
            // Message before any set throws, because _message starts null.
            get { return _message.Trim(); }
            set
            {
                // The value is treated as a localization key, or as text the localizer passes on;
                // the event name is given explicitly, matching the property.
                _message = L.Instance.__(value);
                NotifyPropertyChanged("Message");
            }
        }

        /// <summary>
        /// Gets the first stimulus text to be displayed.
        /// </summary>
        public string Stimulus1
        {
            get { return _stimulus1; }
            private set
            {
                _stimulus1 = value;
                NotifyPropertyChanged("Stimulus1");
            }
        }

        /// <summary>
        /// Gets the second stimulus text to be displayed.
        /// </summary>
        public string Stimulus2
        {
            get { return _stimulus2; }
            private set
            {
                _stimulus2 = value;
                NotifyPropertyChanged("Stimulus2");
            }
        }

        /// <summary>
        /// Gets the third stimulus text to be displayed.
        /// </summary>
        public string Stimulus3
        {
            get { return _stimulus3; }
            private set
            {
                _stimulus3 = value;
                NotifyPropertyChanged("Stimulus3");
            }
        }

        /// <summary>
        /// Gets the value being displayed.
        /// </summary>
        public string Value
        {
            get { return _value; }
            private set
            {
                // Changing Value alone does not refresh IsRightButtonEnabled. Set the digit after
                // the value so the arrow buttons match the new length.
                _value = value;
                NotifyPropertyChanged("Value");
            }
        }

        /// <summary>
        /// Gets the digit position being displayed by the underscore.
        /// </summary>
        public int SelectedDigit
        {
            get { return _selectedDigit; }
            // Setting the digit refreshes all twelve underscores and both arrow buttons, which are
            // all computed from _selectedDigit.
            private set
            {
                _selectedDigit = value;
                UpdateControls();
            }
        }

        public Visibility Underscore1Visibility
        {
            get { return GetUnderscoreVisibility(1); }
        }

        public Visibility Underscore2Visibility
        {
            get { return GetUnderscoreVisibility(2); }
        }

        public Visibility Underscore3Visibility
        {
            get { return GetUnderscoreVisibility(3); }
        }

        public Visibility Underscore4Visibility
        {
            get { return GetUnderscoreVisibility(4); }
        }

        public Visibility Underscore5Visibility
        {
            get { return GetUnderscoreVisibility(5); }
        }

        public Visibility Underscore6Visibility
        {
            get { return GetUnderscoreVisibility(6); }
        }

        public Visibility Underscore7Visibility
        {
            get { return GetUnderscoreVisibility(7); }
        }

        public Visibility Underscore8Visibility
        {
            get { return GetUnderscoreVisibility(8); }
        }

        public Visibility Underscore9Visibility
        {
            get { return GetUnderscoreVisibility(9); }
        }

        public Visibility Underscore10Visibility
        {
            get { return GetUnderscoreVisibility(10); }
        }

        public Visibility Underscore11Visibility
        {
            get { return GetUnderscoreVisibility(11); }
        }

        public Visibility Underscore12Visibility
        {
            get { return GetUnderscoreVisibility(12); }
        }

        public Visibility HelpVisibility
        {
            get
            {
                // Always hidden, so the Help button and its ShowHelp event are never reachable
                // from the UI.
                return Visibility.Hidden;
            }
        }

        public bool IsRightButtonEnabled
        {
            // Right is allowed while the digit is below the last index of Value. For example,
            // "12.345" has length 6, so Right is enabled up to digit 4. This throws if Value is
            // still null.
            get { return _selectedDigit < Value.Length - 1; }
        }

        public bool IsLeftButtonEnabled
        {
            // Left stops at digit 1, matching the first bindable underscore. The XAML puts a
            // hidden placeholder in position 0 so underscore 1 sits under the second character.
            get { return _selectedDigit > 1; }
        }

        private Visibility GetUnderscoreVisibility(int index)
        {
            return (index == _selectedDigit ? Visibility.Visible : Visibility.Hidden);
        }

        private void UpdateControls()
        {
            NotifyPropertyChanged("Underscore1Visibility");
            NotifyPropertyChanged("Underscore2Visibility");
            NotifyPropertyChanged("Underscore3Visibility");
            NotifyPropertyChanged("Underscore4Visibility");
            NotifyPropertyChanged("Underscore5Visibility");
            NotifyPropertyChanged("Underscore6Visibility");
            NotifyPropertyChanged("Underscore7Visibility");
            NotifyPropertyChanged("Underscore8Visibility");
            NotifyPropertyChanged("Underscore9Visibility");
            NotifyPropertyChanged("Underscore10Visibility");
            NotifyPropertyChanged("Underscore11Visibility");
            NotifyPropertyChanged("Underscore12Visibility");
            NotifyPropertyChanged("HelpVisibility");
            NotifyPropertyChanged("IsRightButtonEnabled");
            NotifyPropertyChanged("IsLeftButtonEnabled");
            NotifyPropertyChanged("SelectedDigit");
        }

        /// <summary>
        /// The beep starts when the window loads; Unloaded stops it without forcing, in case a slew
        /// click has not already stopped it.
        /// </summary>
        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            Beeper.Instance.Beep();
        }

        private void Window_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            StopBeeper(false);
        }

    }
}
