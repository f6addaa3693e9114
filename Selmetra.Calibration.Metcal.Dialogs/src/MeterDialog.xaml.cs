using System;
using System.Windows;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using Selmetra.Calibration.Metcal.Helpers;
using System.ComponentModel;

using L = Metcal.i18n.L;
using Metcal.i18n;

namespace Selmetra.Calibration.Metcal.Dialogs
{
	/*
	 * User is presented with a message window that
	 * the user can either advance or terminate.
	 */

	public partial class MeterDialog : Window, INotifyPropertyChanged
	{
		/// <summary>
		/// Fixed codes handed back through ReturnValue; None (0) stays if the window closes without
		/// either button being pressed.
		/// </summary>
		private const int None = 0;
		private const int Advance = 210;
		private const int Terminate = 205;

		private int _returnValue = None;
		private string _dialogTitle = "";
		private string _message = "";

		//=====================================================================------
		public MeterDialog()
		{
			// Must run before the button handlers below are attached, since btnAdvance and
			// btnTerminate only exist after it.
			InitializeComponent();

			DataContext = this;

			// We want this window to sit on top of the main MCC window
			if (WindowHelper.MainWindow != null)
			{
				Owner = WindowHelper.MainWindow;

				// Manual startup location places the dialog 20 pixels down and right of the main
				// window; with no main window WPF's default position is used.
				Top = WindowHelper.MainWindow.Top + 20;
				Left = WindowHelper.MainWindow.Left + 20;
			}

			// Activated can fire many times, so these helpers run again each time the window
			// regains focus.
			Activated += (source, args) =>
			{
				WindowHelper.BringToTop(this);
				WindowHelper.DisableCloseButton(this);
				WindowHelper.RemoveControlBox(this);
			};

			ContentRendered += (source, args) =>
			{
				btnAdvance.Focus();
			};


			btnAdvance.Click += (source, args) =>
			{
				_returnValue = Advance;
				Close();
			};

			btnTerminate.Click += (source, args) =>
			{
				_returnValue = Terminate;
				Close();
			};
		}

		public event PropertyChangedEventHandler PropertyChanged;
		private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		//=====================================================================------
		public int ReturnValue
		{
			get
			{
				// Bindings didn't get updated properly in this window and it was stuck
				// at 0 no matter what the button status
				EventProcessing.WpfDoEvents(); // Workaround for binding glitch.
				return _returnValue;
			}
		}

		public string DialogTitle
		{
			get
			{
				return _dialogTitle;
			}
			set
			{
				_dialogTitle = value;
				NotifyPropertyChanged(nameof(DialogTitle));
			}
		}

		public string Message
		{
			get
			{
				// Getter trims, so bound text drops leading and trailing whitespace while the
				// stored value keeps it.
				return _message.Trim();
			}
			set
			{
				_message = value;
				NotifyPropertyChanged(nameof(Message));
			}
		}
	}
}
