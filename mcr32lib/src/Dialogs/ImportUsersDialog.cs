using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Selmetra.Calibration.Metcal.Interfaces;
using System.Windows.Interop;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Selmetra.Calibration.Metcal.Helpers;
using Metcal.i18n;

namespace Selmetra.Calibration.Metcal.Dialogs
{
	/// <summary>
	/// Interaction logic for ImportUsersDialog.xaml
	/// </summary>
	public partial class ImportUsersDialog : Window, INotifyPropertyChanged
	{
		#region Object Binding
		private string _importFileName;
		private bool _importing;
		private string _processDescription;
		private readonly IRunTimeApp _app;
		public event PropertyChangedEventHandler PropertyChanged;

		private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
		#endregion
		private bool _enableDialog = true;

		public ImportUsersDialog(IRunTimeApp app)
		{
			//core objects
			_app = app;
			InitializeComponent();
			// The window binds to itself, so the properties below notify through PropertyChanged.
			DataContext = this;
			Title = L.Instance.__("IMPORT_USERS");

		}

		public string ImportStatus
		{
			get { return _processDescription; }
			set { _processDescription = value; NotifyPropertyChanged(nameof(ImportStatus)); }
		}

		public string ImportFileName
		{
			get { return _importFileName; }
			set { _importFileName = value; NotifyPropertyChanged(nameof(ImportFileName)); }
		}

		public bool DialogEnabled
		{
			get { return _enableDialog; }
			set { _enableDialog = value; NotifyPropertyChanged(nameof(DialogEnabled)); }
		}

		#region Event handlers
		/// <summary>
		/// When Cancel button is clicked
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Cancel_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		/// <summary>
		/// When the Browse button is clicked
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Browse_Click(object sender, RoutedEventArgs e)
		{

			if (CommonTools.ShowOpenFileDialog(ImportFileName, out string name, L.Instance.__("CSV_FILE_FILTER")))
			{
				ImportFileName = name;
			}

		}

		/// <summary>
		/// When the Import button is clicked
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Import_Click(object sender, RoutedEventArgs e)
		{
			DoImportProcess(out bool closeDialog);
			if (closeDialog)
			{
				Close();
			}
		}

		/// <summary>
		/// Performs calling the import file reader
		/// </summary>
		/// <param name="closeDialog">The parameter to which indicates if dialog can be closed</param>
		private void DoImportProcess(out bool closeDialog)
		{
			closeDialog = true;
			var reader = new ImportFileReader(_app, this);
			try
			{
				// Sets _importing before the import so Window_Closing refuses to close while it
				// runs.
				SetupDialog(true);
					// A null ImportFileName throws here; the catch logs and reports it, and the
					// dialog stays open.
					bool result = reader.ImportUsers(ImportFileName.Trim(), out int importedUsersCount);
					
					if (reader.WasCancelled)
					{
						ImportStatus = string.Format("{0}  {1}:({2})", L.Instance.__("CANCELED"), L.Instance.__("USERS_IMPORTED"), importedUsersCount);
						closeDialog = false;
					}
					else
					if (!result)
					{
						MCMessageBox.ShowDialog(string.Format("{0} {1} {2}:({3})",
							L.Instance.__("USERS_IMPORTED_ISSUES"), Environment.NewLine, L.Instance.__("USERS_IMPORTED"), importedUsersCount));
					}
					else
					{
						MCMessageBox.ShowDialog(string.Format("{0}  {1}:({2})", L.Instance.__("MOBILE_STATUS_STEP_COMPLETE"), L.Instance.__("USERS_IMPORTED"), importedUsersCount));
					}
			}
			catch (Exception ex)
			{
				MCLogger.Log("Import users exception " + ex.Message,
					LogVerbosity.Critical);
				MCMessageBox.ShowDialog(string.Format("{0} {1} {2}",
					L.Instance.__("USERS_IMPORTED_ISSUES"), Environment.NewLine, ex.Message));
				closeDialog = false;
			}
			// Runs after the catch as well, so the dialog is enabled again and can close however
			// the import ended.
			SetupDialog(false);
		}

		/// <summary>
		/// Sets up the dialog for the process of the import task
		/// </summary>
		/// <param name="startImport">The value that indicates to set up the dialog</param>
		private void SetupDialog(bool startImport)
		{
			_importing = startImport;
			DialogEnabled = !startImport;
			if (startImport)
			{
				ImportStatus = string.Empty;
			}
		}

		/// <summary>
		/// On the importing it doesn't allow to close the dialog, otherwise proeeds
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Window_Closing(object sender, CancelEventArgs e)
		{
			if (_importing)
			{
				e.Cancel = true;
			}
		}
		#endregion
	}
}
