using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using Selmetra.Calibration.Communications.Helpers;
using Selmetra.Communications.Enumerations;
using Selmetra.Communications.Helpers;
using Selmetra.Communications.Interfaces;
using Selmetra.Communications.Settings;
using Metcal.i18n;

using Selmetra.Calibration.Metcal.Helpers;

namespace Selmetra.Calibration.Communications.UserInterface
{
	/// <summary>
	/// Interaction logic for TestSettingsDialog.xaml
	/// </summary>
	public partial class TestSettingsDialog : Window, INotifyPropertyChanged
	{
		// Retry up to three times for a closed session (similar to what NI-488.2 does out of the box).
		// This is necessary because PPCregisters will leave a GPIB session locked from the UUT when
		// switching to MET mode (according to NI support: https://forums.ni.com/t5/GPIB-and-Instrument-Control/IBWRT-Err-23-on-Second-Call-after-a-while/td-p/3277733)
		private const int maxRetries = 3;

		public event PropertyChangedEventHandler PropertyChanged;

		private void NotifyPropertyChanged([CallerMemberName] String propertyName = "")
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		public string SettingsString
		{
			get
			{
				// This is read only once through a OneWay binding, so a later change to the
				// interface settings will not refresh the text.
				return L.Instance.__("COMM_USING_SETTINGS") + " --> " + _commInterface.ToInterfaceString();
			}
		}
		public bool Asynchronous { get; set; }

		public Visibility AsynchronousVisibility
		{
			get { return Visibility.Collapsed; }
		}

		private string _commandText = "*IDN?";
		public string CommandText
		{
			get { return _commandText; }
			set
			{
				_commandText = value;
				NotifyPropertyChanged();
			}
		}

		private string _responseText;
		public string ResponseText
		{
			get { return _responseText; }
            private set
			{
				_responseText = value;
				NotifyPropertyChanged();
				// Pumps the dispatcher so each status message is drawn while the handler is still
				// blocking the UI thread.
				EventProcessing.WpfDoEvents();
			}
		}

		/// <summary>
		/// Takes the shared interface registered under the settings name and reconfigures it, so
		/// another user of that interface sees these settings too.
		/// </summary>
		public TestSettingsDialog(IInterfaceSettings settings)
		{
			MCLogger.Log("TestSettingsDialog");
			MCLogger.Log($"  settings: {settings}", LogVerbosity.Verbose);
			_commInterface = CommunicationManager.Instance.GetCommunicationsInterface(settings.GetName());

			_commInterface.ConfigureCommSettings(settings);

			Title = L.Instance.__("COMM_TEST_COMMUNICATIONS");
			InitializeComponent();

			DataContext = this;

			// Runs on every activation, not only the first one, because the window styling may
			// have to be applied again.
			Activated += delegate
			{
				this.BringToTop();
				this.DisableCloseButton();
				this.RemoveControlBox();
			};

			btnSend.Click += TestSend;
			btnReceive.Click += TestReceive;
			btnQuery.Click += TestQuery;
			btnClose.Click += delegate
			{
				// Setting DialogResult before the interface is closed means the caller receives
				// true even if the close or removal throws.
				DialogResult = true;
				_commInterface.Close();
				CommunicationManager.Instance.RemoveCommunicationsInterface(_commInterface.Settings.GetName());
				Close();
			};
		}

		private ICommunicationInterface _commInterface;

		private bool OpenInterface()
		{
			// The buffer size is set before every open because a retry after an invalid session
			// reopens the interface.
			_commInterface.SetBufferSize(CommunicationManagerHelper.CommBufferSize);
			if (!_commInterface.Open())
			{
				ResponseText = "<error: " + _commInterface.LastErrorMessage + ">";
				return false;
			}
			return true;
		}

		private void TestSend(object sender, RoutedEventArgs e)
		{
			MCLogger.Log("TestSend");
			MCLogger.Log("  command: " + _commandText, LogVerbosity.Verbose);
			MCLogger.Log("  command terminator: " + _commInterface.Settings.CommandTerminator, LogVerbosity.Verbose);
			ResponseText = "<sending command...>";
			// With three attempts, the retry message shows counts 1 and 2, and the third failure
			// ends the loop with the last retry message still displayed.
			int retries = maxRetries;
			do
			{
				// The counter goes down before the attempt, so the loop condition sees the number
				// of attempts still left.
				retries--;
				if (!OpenInterface())
				{
					// Errors should be reported in the response area.
					return;
				}

				try
				{
					ConfigureInterfaceSettings();

					// The terminator setting is stored with escapes such as "\n", and Unescape
					// turns them into the real control characters before they are appended.
					var result =_commInterface.Send(
						_commandText + System.Text.RegularExpressions.Regex.Unescape(_commInterface.Settings.CommandTerminator)
                        , false);
					// Code 120 marks a stale session, and closing it makes the next pass reopen
					// it.
					if (_commInterface.LastErrorCode == 120u)
					{
                        // This happens when we close the session but then use it again on the first subsequent call. We
						// need to open it again. Not all instruments need this since NI-488.2 has built-in code to check
						// for a closed session.
                        ResponseText = $"<invalid session - retrying ({maxRetries - retries})...>";
						_commInterface.Close();
					}
					else
					{
						ResponseText = result == CommunicationConstants.FCERR_NO_ERROR ? "<command sent>" : $"<error sending command: {_commInterface.LastErrorMessage} (Code: {_commInterface.LastErrorCode})>";
                        // Clearing the counter ends the loop after any outcome that is not a stale
                        // session.
                        retries = 0;
					}
				}
				catch (Exception ex)
				{
					ResponseText = "<error sending command: " + ex.Message + ">";
					retries = 0;
				}
				// The pause runs after every attempt, including the last one, so each click takes
				// at least half a second.
				System.Threading.Thread.Sleep(500);
			}
			while (retries > 0);

			MCLogger.Log("Response: " + ResponseText, LogVerbosity.Verbose);
			MCLogger.Log("LastErrorMessage: " + _commInterface.LastErrorMessage, LogVerbosity.Verbose);
			MCLogger.Log($"LastErrorCode: {_commInterface.LastErrorCode}", LogVerbosity.Verbose);
		}

		private const uint VI_ERROR_INV_PARAMETER = 0x8FFF0078;
		private void TestReceive(object sender, RoutedEventArgs e)
		{
			MCLogger.Log("TestReceive");
			ResponseText = "<receiving response...>";
			int retries = maxRetries;
			do
			{
				retries--;
				if (!OpenInterface())
				{
					// Errors should be reported in the response area.
					return;
				}

				try
				{
					ConfigureInterfaceSettings();
					var response = "";
					// Receive sends nothing. It only reads whatever the instrument already has
					// waiting, for example the reply to an earlier Send.
					var result = _commInterface.Receive(out response, false);
					if (_commInterface.LastErrorCode == 120u)
					{
						// This happens when we close the session but then use it again on the first subsequent call. We
						// need to open it again. Not all instruments need this since NI-488.2 has built-in code to check
						// for a closed session.
                        ResponseText = DateTime.Now + $" <invalid session - retrying ({maxRetries - retries})...>";
						_commInterface.Close();
					}
					else
					{
						// On success the raw reply replaces the whole response text, with no
						// status prefix.
						ResponseText = result == CommunicationConstants.FCERR_NO_ERROR ? response : $"<error receiving response: {_commInterface.LastErrorMessage} (Code: {_commInterface.LastErrorCode})>";
						retries = 0;
					}
				}
				catch (Exception ex)
				{
					ResponseText = DateTime.Now + " <error receiving response: " + ex.Message + ">";
					retries = 0;
				}
				System.Threading.Thread.Sleep(500);
			}
			while (retries > 0);

			MCLogger.Log("Response: " + ResponseText, LogVerbosity.Verbose);
			MCLogger.Log("LastErrorMessage: " + _commInterface.LastErrorMessage, LogVerbosity.Verbose);
			MCLogger.Log($"LastErrorCode: {_commInterface.LastErrorCode}", LogVerbosity.Verbose);
		}

		private void TestQuery(object sender, RoutedEventArgs e)
		{
			MCLogger.Log("TestQuery");
			MCLogger.Log("  command: " + _commandText, LogVerbosity.Verbose);
			MCLogger.Log("  command terminator: " + _commInterface.Settings.CommandTerminator, LogVerbosity.Verbose);
			ResponseText = "<querying response to command...>";
			int retries = maxRetries;
			do
			{
				retries--;
				if (!OpenInterface())
				{
					// Errors should be reported in the response area.
					return;
				}

				try
				{
					ConfigureInterfaceSettings();
					var response = "";
					// Query writes the command and reads the reply in a single call, with the same
					// terminator handling as Send.
					var result = _commInterface.Query(
						_commandText + System.Text.RegularExpressions.Regex.Unescape(_commInterface.Settings.CommandTerminator)
                        , out response, false);
					if (_commInterface.LastErrorCode == 120u)
					{
						// This happens when we close the session but then use it again on the first subsequent call. We
						// need to open it again. Not all instruments need this since NI-488.2 has built-in code to check
						// for a closed session.
						ResponseText = DateTime.Now + $" <invalid session - retrying ({maxRetries - retries})...>";
						_commInterface.Close();
					}
					else
					{
						ResponseText = result == CommunicationConstants.FCERR_NO_ERROR ? response : $"<error querying response: {_commInterface.LastErrorMessage} (Code: {_commInterface.LastErrorCode})>";
						retries = 0;
					}
				}
				catch (Exception ex)
				{
					ResponseText = DateTime.Now + " <error querying response: " + ex.Message + ">";
					retries = 0;
				}
				System.Threading.Thread.Sleep(500);
			}
			while (retries > 0);

			MCLogger.Log("Response: " + ResponseText, LogVerbosity.Verbose);
			MCLogger.Log("LastErrorMessage: " + _commInterface.LastErrorMessage, LogVerbosity.Verbose);
			MCLogger.Log($"LastErrorCode: {_commInterface.LastErrorCode}", LogVerbosity.Verbose);
		}

		/// <summary>
		/// The indexer overwrites an existing key, so calling this again on the same
		/// interface leaves the setting in place.
		/// </summary>
		private void ConfigureInterfaceSettings()
		{
			if (_commInterface.IsGpib)
			{
				((Dictionary<string, object>)_commInterface.Parameters)["DataTerminationMode"] = "SetEnd";
			}
		}
	}
}
