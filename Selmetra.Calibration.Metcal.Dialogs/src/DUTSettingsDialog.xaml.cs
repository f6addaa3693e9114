using Selmetra.Calibration.Metcal.Helpers;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using Metcal.i18n;

namespace Selmetra.Calibration.Metcal.Dialogs
{
	public partial class DUTSettingsDialog : System.Windows.Window, INotifyPropertyChanged
	{
		/// <summary>
		/// Rows are added through AddDUTSetting, and the collection raises its own change events
		/// for the grid.
		/// </summary>
		private ObservableCollection<DUTSettings> _settings = new ObservableCollection<DUTSettings>();

		public DUTSettingsDialog()
		{
			InitializeComponent();

			DataContext = this;

			// Start centered above parent window
			if (WindowHelper.MainWindow != null)
			{
				Owner = WindowHelper.MainWindow;
				WindowStartupLocation = WindowStartupLocation.CenterOwner;
			}

			Activated += (sender, args) =>
			{
				WindowHelper.BringToTop(this);
				WindowHelper.DisableCloseButton(this);
				WindowHelper.DisableMinimizeButton(this);
				WindowHelper.RemoveControlBox(this);
			};

			// Fires after first render, so handlers of PopulateSettingsList run with the dialog
			// visible and can call AddDUTSetting.
			ContentRendered += (source, args) =>
			{
				btnOk.Focus();
                PopulateSettingsListEvent();
			};

			btnOk.Click += (source, args) =>
			{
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

		/// <summary>
		/// Adds a setting to be displayed on the Settings dialog.
		/// </summary>
		/// <param name="name">Setting name.</param>
		/// <param name="value">Setting value.</param>
		public void AddDUTSetting(string name, string value)
		{
			Settings.Add(new DUTSettings { Name = name, Value = value });

			// No property is named "DUTSettings", so this notification updates no binding. The
			// grid refreshes through the ObservableCollection.
			NotifyPropertyChanged("DUTSettings");
		}

		public string DialogTitle
		{
			get
			{
				return L.Instance.__("M_SETSTEP_TITLE");
			}
		}

		/// <summary>
		/// Gets the DUT source switch settings.
		/// </summary>
		public ObservableCollection<DUTSettings> Settings
		{
			get { return _settings; }
		}

		public string NameHeader
		{
			get
			{
				return L.Instance.__("Name");
			}
		}

		public string ValueHeader
		{
			get
			{
				return L.Instance.__("Value");
			}
		}

		public event EventHandler PopulateSettingsList;

		/// <summary>
		/// Populate the settings lists.
		/// </summary>
		private void PopulateSettingsListEvent()
		{
			// A handler must set Response to something other than 0 to keep the dialog open. With
			// no subscriber, Response stays at its default, which closes the dialog if that
			// default is 0.
			var args = new DUTSettingsEventArgs();

			PopulateSettingsList?.Invoke(this, args);

			if (args.Response == 0)
			{
				Close();
			}
		}
	}
}
