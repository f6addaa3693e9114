using Selmetra.Calibration.Metcal.Helpers;
using System;
using System.ComponentModel;
using System.Windows;
using Metcal.i18n;

namespace Selmetra.Calibration.Metcal.Dialogs
{
	public partial class GoNoGoDialog : System.Windows.Window, INotifyPropertyChanged
	{
		/// <summary>
		/// Return codes reported through ReturnValue. Callers compare against these numbers, so
		/// they must not change.
		/// </summary>
		private const int Yes = 211;
		private const int No = 212;
		private const int Keyboard = 217;
		private const int Slew = 214;
		private const int Terminate = 205;

		private string _dialogTitleKey = "";
		private string _messageKey = "";
		private bool _showKeyboardButton = false;
		private bool _showSlewButton = false;
		/// <summary>
		/// Stays 0 unless a button was clicked, because the close button is disabled but the window
		/// can still close by other means.
		/// </summary>
		private int _returnValue = 0;

		public GoNoGoDialog()
		{
			InitializeComponent();

			DataContext = this;

			// Set the parent window as owner
			if (WindowHelper.MainWindow != null)
			{
				Owner = WindowHelper.MainWindow;
			}

			// Bring the dialog to the top.
			Activated += (source, args) =>
			{
				WindowHelper.BringToTop(this);
				WindowHelper.DisableCloseButton(this);
				WindowHelper.RemoveControlBox(this);
			};

			// Give the Yes button the focus.
			ContentRendered += (source, args) =>
			{
				btnYes.Focus();
			};

			// Yes button
			btnYes.Click += (source, args) =>
			{
				_returnValue = Yes;
				Close();
			};

			// No button
			btnNo.Click += (source, args) =>
			{
				_returnValue = No;
				Close();
			};

			// Keyboard button
			btnKeyboard.Click += (source, args) =>
			{
				_returnValue = Keyboard;
				Close();
			};

			// Slew button
			btnSlew.Click += (source, args) =>
			{
				_returnValue = Slew;
				Close();
			};

			// Terminate button
			btnTerminate.Click += (source, args) =>
			{
				_returnValue = Terminate;
				Close();
			};
		}

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Notifies property changed.
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		private void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		public int ReturnValue
		{
			get { return _returnValue; }
		}

		public string DialogTitle
		{
			get
			{
				// The setter stores a localisation key, and the getter returns the translated
				// text, not what was set.
				return L.Instance.__(_dialogTitleKey);
			}
			set
			{
				_dialogTitleKey = value;
				NotifyPropertyChanged();
			}
		}

		public string Message
		{
			get
			{
				// The translated message is trimmed so leading or trailing whitespace does not add
				// blank space to the wrapped text.
				return L.Instance.__(_messageKey).Trim();
			}
			set
			{
				_messageKey = value;
				NotifyPropertyChanged();
			}
		}

		public Visibility KeyboardButtonVisibility
		{
			get
			{
				if (_showKeyboardButton)
					return Visibility.Visible;
				else
					return Visibility.Collapsed;
			}
		}

		public Visibility SlewButtonVisibility
		{
			get
			{
				if (_showSlewButton)
					return Visibility.Visible;
				else
					return Visibility.Collapsed;
			}
		}
		/// <summary>
		/// Shows the keyboard button.
		/// </summary>
		public void ShowKeyboardButton()
		{
			// Buttons can only be revealed, never hidden again, because no member resets these
			// flags.
			_showKeyboardButton = true;

			NotifyPropertyChanged("KeyboardButtonVisibility");
		}

		/// <summary>
		/// Shows the slew button.
		/// </summary>
		public void ShowSlewButton()
		{
			_showSlewButton = true;

			NotifyPropertyChanged("SlewButtonVisibility");
		}

		/// <summary>
		/// Stops the beeper.
		/// </summary>
		private void StopBeeper(bool forceStop)
		{
			Beeper.Instance.Stop(forceStop);
		}

		/// <summary>
		/// Handles the Window_Loaded event.
		/// </summary>
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// Beeping starts on Loaded and stops on Unloaded, so it lasts exactly while the dialog
			// is in the visual tree.
			Beeper.Instance.Beep();
		}

		/// <summary>
		/// Handles the Window_Unloaded event.
		/// </summary>
		private void Window_Unloaded(object sender, RoutedEventArgs e)
		{
			// Passes false, a non-forced stop, whose exact effect is decided by Beeper.
			StopBeeper(false);
		}
	}
}
