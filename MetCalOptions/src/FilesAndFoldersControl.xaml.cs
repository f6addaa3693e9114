/*
 * Provides the files-and-folders page of the options UI as a WPF user control. The control is its
 * own data context and exposes one string property per configured file or directory, and each
 * property reads and writes straight through to the shared MetcalConfigurationManager singleton.
 * Browse handlers open a folder or file dialog seeded with the current manager value, store a
 * usable choice back into the manager, and then raise PropertyChanged with the matching property
 * name so the bound field refreshes. Prompt browse buttons use a file dialog or a prompt-storage
 * lookup depending on RunTime.UseMetConnect, and the editor buttons check the stored path before
 * opening the prompt designer. When the manager reverts its changes, the control signals that
 * every property changed so all bindings re-read the reverted values.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Configuration;
using Selmetra.Calibration.Metcal.Enums;
using Selmetra.Calibration.Metcal.Helpers;
using MetCalConfigurationLib;
using Zaltevik;
using Metcal.i18n;
using Zaltevik.Prompts;
using Selmetra.Calibration.Metcal.Dialogs;

namespace MetCalOptions
{
	/// <summary>
	/// Interaction logic for FilesAndFoldersControl.xaml
	/// </summary>
	public partial class FilesAndFoldersControl : UserControl, IMetCalOptionsControl, INotifyPropertyChanged
	{
		#region Public Events

		/// <summary>
		/// Bindings declared in the XAML subscribe to this event, because the constructor makes the
		/// control its own DataContext.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// When called from a property setter, CallerMemberName fills in that property's name; the
		/// click handlers pass the name explicitly, and a null name signals that every property
		/// changed.
		/// </summary>
		private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
		{
			// The event field is null while nothing is subscribed, so invoking it without this
			// check would throw a NullReferenceException.
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion

		#region Private Members

		private StringBuilder _errMsg = new StringBuilder();
		/// <summary>
		/// Shared singleton that holds the actual values; every path property goes through it, so
		/// the control keeps no copies and always shows the manager's current state.
		/// </summary>
		private MetcalConfigurationManager _mcm = MetcalConfigurationManager.Instance;

		#endregion

		#region Constructor and Destructor

		public FilesAndFoldersControl()
		{
			InitializeComponent();
			this.DataContext = this; // needed to enable binding within this control

			// Subscribes so that the control can refresh all of its bindings when the manager
			// reverts pending edits; see mcm_ChangesReverted at the end.
			_mcm.ChangesReverted += mcm_ChangesReverted;
		}

		/// <summary>
		/// Chains to the parameterless constructor first, so InitializeComponent, the DataContext
		/// assignment and the revert subscription all run before the enabled flag is stored.
		/// </summary>
		public FilesAndFoldersControl(bool isEnabled)	: this()
		{
			// ControlEnabled has no setter and raises no notification, so this constructor is the
			// only place the flag is set.
			_controlEnabled = isEnabled;
		}

		#endregion

		#region Public Properties

		// IMetCalOptionsControl extras...
		public string ErrorMessage
		{
			get { return _errMsg.ToString(); }
		}

		// No need for ControlEnabled to be a Dependency Property as it will never be updated
		private bool _controlEnabled = false;
		public bool ControlEnabled
		{
			get { return _controlEnabled; }
		}

		//Prompt Editor Properties
		public Visibility PromptEditorVisibility
		{
			get
			{
				// Returns Collapsed unless the CommonTools admin-account check passes or the
				// configuration reports the securable item as visible. The value is recomputed on
				// every read, so a binding only picks up a new result when PromptEditorVisibility
				// is raised again.
				if (!CommonTools.IsMetConnectAdminAccount() && !MetCalConfigurationLib.MetCalConfiguration.GetInstance().IsVisible(SecurableItem.CANCEL_MENUITEM))
				{
					return Visibility.Collapsed;
				}
				return Visibility.Visible;
			}
		}

		//Instrument Config file Property	
		public string InstrumentConfigFile
		{
			get
			{
				return _mcm.InstrumentConfigurationFile;
			}
			// Setter pattern shared by every path property in this region: the value goes straight
			// to the manager, any exception it throws is caught and dropped, and PropertyChanged
			// fires regardless. As a result, the bound field re-reads whatever the manager
			// actually holds afterwards.
			set
			{
				try
				{
					_mcm.InstrumentConfigurationFile = value;
				}
				catch
				{
				}

				NotifyPropertyChanged();
			}
		}

		//Guardband Property	
		public string GuardbandConfigFile
		{
			get
			{
				return _mcm.GuardbandConfigurationFile;
			}
			set
			{
				try
				{
					_mcm.GuardbandConfigurationFile = value;
				}
				catch
				{
				}

				NotifyPropertyChanged();
			}
		}

		//Guardband Table Property	
		public string GuardbandTableFile
		{
			get
			{
				return _mcm.GuardbandTableFile;
			}
			set
			{
				try
				{
					_mcm.GuardbandTableFile = value;
				}
				catch
				{
				}

				NotifyPropertyChanged();
			}
		}

		//MU Config Property	
		public string MeasUncertConfigurationFile
		{
			get
			{
				return _mcm.MeasurementUncertaintyConfigurationFile;
			}
			set
			{
				try
				{
					_mcm.MeasurementUncertaintyConfigurationFile = value;
				}
				catch
				{
				}

				NotifyPropertyChanged();
			}
		}

		//Variable File Property	
		public string VariableFile
		{
			get
			{
				return _mcm.VariableFile;
			}
			set
			{
				try
				{
					_mcm.VariableFile = value;
				}
				catch
				{
				}

				NotifyPropertyChanged();
			}
		}

		//Pre Test Prompt Property	
		public string PreTestPrompt
		{
			get
			{
				return _mcm.PreTestPrompt;
			}
			set
			{
				try
				{
					_mcm.PreTestPrompt = value;
				}
				catch
				{
				}

				NotifyPropertyChanged();
			}
		}

		//Pass Prompt Property	
		public string PassPrompt
		{
			get
			{
				return _mcm.PassPrompt;
			}
			set
			{
				try
				{
					_mcm.PassPrompt = value;
				}
				catch
				{
				}

				NotifyPropertyChanged();
			}
		}

		//Fail Prompt Property	
		public string FailPrompt
		{
			get
			{
				return _mcm.FailPrompt;
			}
			set
			{
				try
				{
					_mcm.FailPrompt = value;
				}
				catch
				{
				}

				NotifyPropertyChanged();
			}
		}

		//792A Data File Dir Property	
		public string Model792ADataFileDir
		{
			get
			{
				// The control's property name differs from the manager member it wraps, so change
				// notifications must use "Model792ADataFileDir" and not the manager's member name.
				return _mcm.Selmetra792_DataDirectory;
			}
			set
			{
				try
				{
					_mcm.Selmetra792_DataDirectory = value;
				}
				catch
				{
				}

				NotifyPropertyChanged();
			}
		}

		//Accuracy File Dir Property	
		public string AccuracyFileDir
		{
			get
			{
				return _mcm.AccuracyDirectory;
			}
			set
			{
				try
				{
					_mcm.AccuracyDirectory = value;
				}
				catch
				{
				}

				NotifyPropertyChanged();
			}
		}

		//Accuracy Primary File Dir Property	
		public string AccuracyPrimaryDir
		{
			get
			{
				return _mcm.AccuracyPrimaryDirectory;
			}
			set
			{
				try
				{
					_mcm.AccuracyPrimaryDirectory = value;
				}
				catch
				{
				}

				NotifyPropertyChanged();
			}
		}

		//Correction File Dir Property	
		public string CorrectionFileDir
		{
			get
			{
				return _mcm.CorrectionFilesDirectory;
			}
			set
			{
				try
				{
					_mcm.CorrectionFilesDirectory = value;
				}
				catch
				{
				}

				NotifyPropertyChanged();
			}
		}

		//General Config File Dir Property	
		public string GeneralConfigFileDir
		{
			get
			{
				return _mcm.GeneralIniFileDirectory;
			}
			set
			{
				try
				{
					_mcm.GeneralIniFileDirectory = value;
				}
				catch
				{
				}

				NotifyPropertyChanged();
			}
		}

		//Instrument Info Dir Property	
		public string InstrumentInfoDir
		{
			get
			{
				return _mcm.InstrumentInformationDirectory;
			}
			set
			{
				try
				{
					_mcm.InstrumentInformationDirectory = value;
				}
				catch
				{
				}

				NotifyPropertyChanged();
			}
		}

		//Math File Dir Property	
		public string MathFileDir
		{
			get
			{
				return _mcm.MathFileDirectory;
			}
			set
			{
				try
				{
					_mcm.MathFileDirectory = value;
				}
				catch
				{
				}

				NotifyPropertyChanged();
			}
		}

		//Picture Dir Property	
		public string PictureDir
		{
			get
			{
				return _mcm.PictureDirectory;
			}
			set
			{
				try
				{
					_mcm.PictureDirectory = value;
				}
				catch
				{
				}

				NotifyPropertyChanged();
			}
		}

		//PXE Procedure Dir Property	
		public string PxeProcedureDir
		{
			get
			{
				return _mcm.PxeDirectory;
			}
			set
			{
				try
				{
					_mcm.PxeDirectory = value;
				}
				catch
				{
				}

				NotifyPropertyChanged();
			}
		}

		//Shared Dir Property	
		public string SharedDir
		{
			get
			{
				return _mcm.SharedDirectory;
			}
			set
			{
				try
				{
					_mcm.SharedDirectory = value;
				}
				catch
				{
				}

				NotifyPropertyChanged();
			}
		}

		//User Current Working Dir Property	
		public string UserCurrWorkDir
		{
			get
			{
				return _mcm.UserCurrentWorkingDirectory;
			}
			set
			{
				try
				{
					_mcm.UserCurrentWorkingDirectory = value;
				}
				catch
				{
				}

				NotifyPropertyChanged();
			}
		}

		//User Data Dir Property	
		public string UserDataDir
		{
			get
			{
				return _mcm.UserDataDirectory;
			}
			set
			{
				try
				{
					_mcm.UserDataDirectory = value;
				}
				catch
				{
				}

				NotifyPropertyChanged();
			}
		}

		//User Program Dir Property	
		public string UserProgramDir
		{
			get
			{
				return _mcm.UserProgramDirectory;
			}
			set
			{
				try
				{
					_mcm.UserProgramDirectory = value;
				}
				catch
				{
				}

				NotifyPropertyChanged();
			}
		}

		//Workstation Dir Property	
		public string WorkstationDir
		{
			get
			{
				return _mcm.WorkstationDirectory;
			}
			set
			{
				try
				{
					_mcm.WorkstationDirectory = value;
				}
				catch
				{
				}

				NotifyPropertyChanged();
			}
		}

		#endregion

		#region Public Methods
		// this is where you do any last minute field checking before 
		// model updates take place
		public bool DoValidation()
		{
			// no control here manages fields that require validation
			return true;
		}

		public void DoRestoreAfterDiscard()
		{
			// no way to selectively restore the original values because the model does them all...
		}

		/// <summary>
		/// Opens the prompt designer for a stored prompt path only after two checks; if either
		/// check fails, it shows an error dialog and returns without opening anything.
		/// </summary>
		public void ShowPromptFileEditor(string path)
		{
			try
			{
				Uri pathIsValid;
				
				// TryCreate with UriKind.Absolute rejects null, empty and relative paths. For
				// example, "prompts\pass.txt" gets the Specify_Path error, while
				// "C:\prompts\pass.txt" moves on to the existence check.
				if (!Uri.TryCreate(path, UriKind.Absolute, out pathIsValid) || pathIsValid == null)
				{
					MCMessageBox.ShowErrorDialog("Specify_Path");
					return;
				}

				// An absolute path to a missing file stops here with the file-not-found error, so
				// the designer only receives a path that existed when it was checked.
				if (!File.Exists(path))
				{
					MCMessageBox.ShowErrorDialog("ERROR_FILE_NOT_FOUND");
					return;
				}

				RuntimePrompts.ShowDesigner(path);
			}
			catch (Exception ex)
			{
				// Any exception from the checks or the designer is shown as the localized loading
				// error, followed on a new line by the exception message, so the click handlers
				// never receive it.
				MCMessageBox.ShowErrorDialog(L.Instance.__("MSG_ERROR_LOADING_PROMPT_EDITOR") +
											 Environment.NewLine + ex.Message);
			}
		}
		#endregion

		#region Event Handlers

		#region File and Folder Feature Events

		/// <summary>
		/// Each folder browse handler below follows the same steps: seed the folder dialog with the
		/// manager's current directory, store the result only when it is not null, empty or
		/// whitespace, and then raise PropertyChanged for the bound property.
		/// </summary>
		private void btnBrowseAccFileDir_Click(object sender, RoutedEventArgs e)
		{
			string seletedPath;

			string initialDirectory = _mcm.AccuracyDirectory;

			seletedPath = CommonTools.ShowOpenFolderDialog(initialDirectory);
			if (!String.IsNullOrWhiteSpace(seletedPath))
			{
				_mcm.AccuracyDirectory = seletedPath;
			}
			// This literal must match the property name exactly; if the property is renamed but
			// the string is not, the bound text keeps showing the old value after a successful
			// browse.
			NotifyPropertyChanged("AccuracyFileDir");
		}

		private void btnBrowseCorrectionFileDir_Click(object sender, RoutedEventArgs e)
		{
			string seletedPath;

			string initialDirectory = _mcm.CorrectionFilesDirectory;

			seletedPath = CommonTools.ShowOpenFolderDialog(initialDirectory);
			if (!String.IsNullOrWhiteSpace(seletedPath))
			{
				_mcm.CorrectionFilesDirectory = seletedPath;
			}
			NotifyPropertyChanged("CorrectionFileDir");
		}

		private void btnBrowseWorkstationDir_Click(object sender, RoutedEventArgs e)
		{
			string seletedPath;

			string initialDirectory = _mcm.WorkstationDirectory;

			seletedPath = CommonTools.ShowOpenFolderDialog(initialDirectory);
			if (!String.IsNullOrWhiteSpace(seletedPath))
			{
				_mcm.WorkstationDirectory = seletedPath;
			}
			NotifyPropertyChanged("WorkstationDir");
		}

		private void btnBrowseUserProgDir_Click(object sender, RoutedEventArgs e)
		{
			string seletedPath;

			string initialDirectory = _mcm.UserProgramDirectory;

			seletedPath = CommonTools.ShowOpenFolderDialog(initialDirectory);
			if (!String.IsNullOrWhiteSpace(seletedPath))
			{
				_mcm.UserProgramDirectory = seletedPath;
			}
			NotifyPropertyChanged("UserProgramDir");
		}

		private void btnBrowseUserDataDir_Click(object sender, RoutedEventArgs e)
		{
			string seletedPath;

			string initialDirectory = _mcm.UserDataDirectory;

			seletedPath = CommonTools.ShowOpenFolderDialog(initialDirectory);
			if (!String.IsNullOrWhiteSpace(seletedPath))
			{
				_mcm.UserDataDirectory = seletedPath;
			}
			NotifyPropertyChanged("UserDataDir");
		}

		private void btnBrowseUserCurWorkDir_Click(object sender, RoutedEventArgs e)
		{
			string seletedPath;

			string initialDirectory = _mcm.UserCurrentWorkingDirectory;

			seletedPath = CommonTools.ShowOpenFolderDialog(initialDirectory);
			if (!String.IsNullOrWhiteSpace(seletedPath))
			{
				_mcm.UserCurrentWorkingDirectory = seletedPath;
			}
			NotifyPropertyChanged("UserCurrWorkDir");
		}

		private void btnBrowseSharedDir_Click(object sender, RoutedEventArgs e)
		{
			string seletedPath;

			string initialDirectory = _mcm.SharedDirectory;

			seletedPath = CommonTools.ShowOpenFolderDialog(initialDirectory);
			if (!String.IsNullOrWhiteSpace(seletedPath))
			{
				_mcm.SharedDirectory = seletedPath;
			}
			NotifyPropertyChanged("SharedDir");
		}

		private void btnBrowsePXEDir_Click(object sender, RoutedEventArgs e)
		{
			string seletedPath;

			string initialDirectory = _mcm.PxeDirectory;

			seletedPath = CommonTools.ShowOpenFolderDialog(initialDirectory);
			if (!String.IsNullOrWhiteSpace(seletedPath))
			{
				_mcm.PxeDirectory = seletedPath;
			}
			NotifyPropertyChanged("PxeProcedureDir");
		}

		private void btnBrowsePictureDir_Click(object sender, RoutedEventArgs e)
		{
			string seletedPath;

			string initialDirectory = _mcm.PictureDirectory;

			seletedPath = CommonTools.ShowOpenFolderDialog(initialDirectory);
			if (!String.IsNullOrWhiteSpace(seletedPath))
			{
				_mcm.PictureDirectory = seletedPath;
			}
			NotifyPropertyChanged("PictureDir");
		}

		private void btnBroseInstrumentInfoDir_Click(object sender, RoutedEventArgs e)
		{
			string seletedPath;

			string initialDirectory = _mcm.InstrumentInformationDirectory;

			seletedPath = CommonTools.ShowOpenFolderDialog(initialDirectory);
			if (!String.IsNullOrWhiteSpace(seletedPath))
			{
				_mcm.InstrumentInformationDirectory = seletedPath;
			}
			NotifyPropertyChanged("InstrumentInfoDir");
		}

		private void btnBrowse792ADataDir_Click(object sender, RoutedEventArgs e)
		{
			string seletedPath;

			string initialDirectory = _mcm.Selmetra792_DataDirectory;

			seletedPath = CommonTools.ShowOpenFolderDialog(initialDirectory);
			if (!String.IsNullOrWhiteSpace(seletedPath))
			{
				_mcm.Selmetra792_DataDirectory = seletedPath;
			}
			NotifyPropertyChanged("Model792ADataFileDir");
		}

		private void btnBrowseAccFileDirPrimary_Click(object sender, RoutedEventArgs e)
		{
			string seletedPath;

			string initialDirectory = _mcm.AccuracyPrimaryDirectory;

			seletedPath = CommonTools.ShowOpenFolderDialog(initialDirectory);
			if (!String.IsNullOrWhiteSpace(seletedPath))
			{
				_mcm.AccuracyPrimaryDirectory = seletedPath;
			}
			NotifyPropertyChanged("AccuracyPrimaryDir");
		}

		private void btnBrowseGeneralFileDir_Click(object sender, RoutedEventArgs e)
		{
			string seletedPath;

			string initialDirectory = _mcm.GeneralIniFileDirectory;

			seletedPath = CommonTools.ShowOpenFolderDialog(initialDirectory);
			if (!String.IsNullOrWhiteSpace(seletedPath))
			{
				_mcm.GeneralIniFileDirectory = seletedPath;
			}
			NotifyPropertyChanged("GeneralConfigFileDir");
		}

		private void btnBroseMathDir_Click(object sender, RoutedEventArgs e)
		{
			string seletedPath;

			string initialDirectory = _mcm.MathFileDirectory;

			seletedPath = CommonTools.ShowOpenFolderDialog(initialDirectory);
			if (!String.IsNullOrWhiteSpace(seletedPath))
			{
				_mcm.MathFileDirectory = seletedPath;
			}
			NotifyPropertyChanged("MathFileDir");
		}

		private void btnBrowseConfigFile_Click(object sender, RoutedEventArgs e)
		{
			string result;
			// ShowOpenFileDialog reports through its return value whether a file was chosen, and
			// the manager is updated only when it returns true. The current file is the dialog's
			// starting point, and the filter is the localized JSON filter.
			if (CommonTools.ShowOpenFileDialog(_mcm.InstrumentConfigurationFile, out result, L.Instance.__("JSON_FILE_FILTER")))
			{
				_mcm.InstrumentConfigurationFile = result;
			}
			NotifyPropertyChanged("InstrumentConfigFile");
		}

		private void btnBrowseVariableFile_Click(object sender, RoutedEventArgs e)
		{
			string result;
			if (CommonTools.ShowOpenFileDialog(_mcm.VariableFile, out result, L.Instance.__("DAT_FILE_FILTER")))
			{
				_mcm.VariableFile = result;
			}
			NotifyPropertyChanged("VariableFile");
		}

		private void btnBrowsePromptFile_Click(object sender, RoutedEventArgs e)
		{
			// When MetConnect is in use, the pre-test prompt is picked as a text file through a
			// file dialog, and the early return skips the prompt storage lookup below.
			if (RunTime.UseMetConnect)
			{
				string result;
				if (CommonTools.ShowOpenFileDialog(_mcm.PreTestPrompt, out result, L.Instance.__("TXT_FILE_FILTER")))
				{
					_mcm.PreTestPrompt = result;
				}
				NotifyPropertyChanged("PreTestPrompt");
				return;
			}

			// Otherwise the path comes from McRegistry.PromptStorage under the "PRE_PROMPT" key,
			// and a blank result leaves the current manager value unchanged.
			string preTestPromptPath = McRegistry.PromptStorage.FindPrompt("PRE_PROMPT");
			if (!String.IsNullOrWhiteSpace(preTestPromptPath))
			{
				_mcm.PreTestPrompt = preTestPromptPath;
			}
			NotifyPropertyChanged("PreTestPrompt");
		}

		private void btnBrowsePassPrompt_Click(object sender, RoutedEventArgs e)
		{
			if (RunTime.UseMetConnect)
			{
				string result;
				if (CommonTools.ShowOpenFileDialog(_mcm.PassPrompt, out result, L.Instance.__("TXT_FILE_FILTER")))
				{
					_mcm.PassPrompt = result;
				}
				NotifyPropertyChanged("PassPrompt");
				return;
			}

			// Makes the same choice as the pre-test prompt handler, but uses the "PASS_PROMPT" key
			// when MetConnect is off.
			string passPromptPath = McRegistry.PromptStorage.FindPrompt("PASS_PROMPT");
			if (!String.IsNullOrWhiteSpace(passPromptPath))
			{
				_mcm.PassPrompt = passPromptPath;
			}
			NotifyPropertyChanged("PassPrompt");
		}

		private void btnBrowseFailPrompt_Click(object sender, RoutedEventArgs e)
		{
			if (RunTime.UseMetConnect)
			{
				string result;
				if (CommonTools.ShowOpenFileDialog(_mcm.FailPrompt, out result, L.Instance.__("TXT_FILE_FILTER")))
				{
					_mcm.FailPrompt = result;
				}
				NotifyPropertyChanged("FailPrompt");
				return;
			}

			// Makes the same choice as the pre-test prompt handler, but uses the "FAIL_PROMPT" key
			// when MetConnect is off.
			string failPromptPath = McRegistry.PromptStorage.FindPrompt("FAIL_PROMPT");
			if (!String.IsNullOrWhiteSpace(failPromptPath))
			{
				_mcm.FailPrompt = failPromptPath;
			}
			NotifyPropertyChanged("FailPrompt");
		}

		private void btnBrowseGuardBandInitFile_Click(object sender, RoutedEventArgs e)
		{
			string result;
			// The guardband configuration uses the localized INI filter, while the guardband table
			// file below uses the text filter.
			if (CommonTools.ShowOpenFileDialog(_mcm.GuardbandConfigurationFile, out result, L.Instance.__("INI_FILE_FILTER")))
			{
				_mcm.GuardbandConfigurationFile = result;
			}
			NotifyPropertyChanged("GuardbandConfigFile");
		}

		private void btnBrowseGuardBandTableFile_Click(object sender, RoutedEventArgs e)
		{
			string result;
			if (CommonTools.ShowOpenFileDialog(_mcm.GuardbandTableFile, out result, L.Instance.__("TXT_FILE_FILTER")))
			{
				_mcm.GuardbandTableFile = result;
			}
			NotifyPropertyChanged("GuardbandTableFile");
		}

		private void btnBrowseMUInitFile_Click(object sender, RoutedEventArgs e)
		{
			string result;
			if (CommonTools.ShowOpenFileDialog(_mcm.MeasurementUncertaintyConfigurationFile, out result, L.Instance.__("INI_FILE_FILTER")))
			{
				_mcm.MeasurementUncertaintyConfigurationFile = result;
			}
			// Notifies under the control's MeasUncertConfigurationFile name, not under the name of
			// the manager member it wraps.
			NotifyPropertyChanged("MeasUncertConfigurationFile");
		}
		#endregion

		private void btnPassPromptEditor_Click(object sender, RoutedEventArgs e)
		{
			// Passes the manager's current pass prompt path, so a path just chosen through the
			// browse handler is the one that gets checked and opened.
			ShowPromptFileEditor(_mcm.PassPrompt);
		}

		private void btnFailPromptEditor_Click(object sender, RoutedEventArgs e)
		{
			ShowPromptFileEditor(_mcm.FailPrompt);
		}

		private void btnPrePromptEditor_Click(object sender, RoutedEventArgs e)
		{
			ShowPromptFileEditor(_mcm.PreTestPrompt);
		}

		/// <summary>
		/// PromptEditorVisibility is raised only here and on revert, so moving the mouse over the
		/// panel re-raises it, letting bindings re-run the admin and visibility checks. When
		/// MetConnect is off, nothing is raised.
		/// </summary>
		private void stackPanelFiles_MouseMove(object sender, MouseEventArgs e)
		{
			if (RunTime.UseMetConnect)
			{
				NotifyPropertyChanged("PromptEditorVisibility");
			}
		}

		private void mcm_ChangesReverted(object sender, System.EventArgs e)
		{
			// Because the properties hold no values of their own, re-reading all of them after the
			// revert shows the manager's restored values.
			NotifyPropertyChanged(null); // notify all
		}

		#endregion
	}
}
