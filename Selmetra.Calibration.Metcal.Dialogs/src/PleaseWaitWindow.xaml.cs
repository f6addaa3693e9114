using System.Windows;
using Selmetra.Calibration.Metcal.Helpers;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Metcal.i18n;
using System.Windows.Controls;

namespace Selmetra.Calibration.Metcal.Dialogs
{
	/// <summary>
	/// Please wait shows a window that goes above all windows in MCC, until taken down
	/// Could be useful for cases where a process needs to be run behind the scenes - 
	/// gives the user some feedback that the app is not locked up. Beeper beeps while
	/// the abort button is shown.
	/// </summary>
	public partial class PleaseWaitWindow : Window, INotifyPropertyChanged
	{
		/// <summary>
		/// These hold localization keys, not display text; the getters translate them through
		/// L.Instance each time they are read.
		/// </summary>
		private string _dialogTitleKey = "M_PLEASEWAIT_TITLE";
		private string _messageKey = "";
		private string _abortButtonTextKey = "WPFBTN_ABORT";

		/// <summary>
		/// The only value ever stored in _returnValue; it stays 0 unless the abort button closes
		/// the window.
		/// </summary>
		private const int Abort = 1;

		private int _returnValue;
		private bool _showAbortButton;
		private bool _showProgressBar;
		private bool _continualScroll;
		private double _percentComplete;

		public PleaseWaitWindow(Window parent)
		{
			InitializeComponent();
			DataContext = this;
			Owner = parent;

			Activated += (source, args) =>
			{
				WindowHelper.BringToTop(this);
				WindowHelper.DisableCloseButton(this);
				WindowHelper.RemoveControlBox(this);
			};

			btnAbort.Click += (source, args) =>
			{
				_returnValue = Abort;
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
				return _returnValue;
			}
		}

		public string DialogTitle
		{
			get
			{
				return L.Instance.__(_dialogTitleKey);
			}
			set
			{
				// An empty or null title keeps the previous key, so the title never falls back to
				// an empty lookup.
				_dialogTitleKey = string.IsNullOrEmpty(value) ? _dialogTitleKey : value;
				NotifyPropertyChanged(nameof(DialogTitle));
			}
		}

		public string Message
		{
			get
			{
				return L.Instance.__(_messageKey);
			}
			set
			{
				// Unlike DialogTitle, an empty key is stored as given, and Message starts with an
				// empty key.
				_messageKey = value;
				NotifyPropertyChanged(nameof(Message));
			}
		}

		public string AbortButtonText
		{
			get
			{
				return L.Instance.__(_abortButtonTextKey);
			}
			set
			{
				_abortButtonTextKey = value;
				NotifyPropertyChanged(nameof(AbortButtonText));
			}
		}

		/// <summary>
		/// Indeterminate bar is continual
		/// Determinate bar may jump and dance around depending on the percent complete
		/// </summary>
		public Visibility ProgressBarVisibility
		{
			get
			{
				if (!_showProgressBar)
				{
					return Visibility.Collapsed;
				}

				return Visibility.Visible;
			}
		}

		public Visibility AbortButtonVisibility
		{
			get
			{
				if (!_showAbortButton)
				{
					return Visibility.Collapsed;
				}

				return Visibility.Visible;
			}
		}

		public double PercentComplete
		{
			get
			{
				return _percentComplete;
			}
		}

		public bool ContinualScroll
		{
			get
			{
				return _continualScroll;
			}
		}

		/// <summary>
		/// Both values are raised separately so the bar's visibility and indeterminate mode update
		/// even when only one changes.
		/// </summary>
		public void ShowProgressBar(bool show = true, bool isContinualScroll = true)
		{
			_showProgressBar = show;
			NotifyPropertyChanged(nameof(ProgressBarVisibility));

			_continualScroll = isContinualScroll;
			NotifyPropertyChanged(nameof(ContinualScroll));
		}

		/// <summary>
		/// The bar's range is 0 to 100, so callers pass a percentage, e.g. 42.5 for 42.5 %; values
		/// outside are clamped by the ProgressBar.
		/// </summary>
		public void UpdatePercentComplete(double percent)
		{
			_percentComplete = percent;
			NotifyPropertyChanged(nameof(PercentComplete));
		}

		public void ShowButton(bool show = true, string text = "")
		{
			_showAbortButton = show;
			NotifyPropertyChanged(nameof(AbortButtonVisibility));

			if (show)
			{
				// With no text supplied the current key is kept, which starts as the default abort
				// label.
				text = string.IsNullOrEmpty(text) ? _abortButtonTextKey : text;
				_abortButtonTextKey = text;
				NotifyPropertyChanged(nameof(AbortButtonText));
			}
		}

		/// <summary>
		/// Stop() in Beeper class has to decide whether to stop beeping
		/// if another event is pending.  In this case force beeper to stop.
		/// </summary>
		private void StopBeeper(bool forceStop)
		{
			Beeper.Instance.Stop(forceStop);
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// The beep starts only if ShowButton(true) was called before the window loaded;
			// showing the button later does not start it.
			if (AbortButtonVisibility == Visibility.Visible)
			{
				Beeper.Instance.Beep();
			}
		}

		private void Window_Unloaded(object sender, RoutedEventArgs e)
		{
			// Passing false lets Beeper decide whether to keep beeping for another pending event
			// instead of forcing it off.
			StopBeeper(false);
		}
	}
}
