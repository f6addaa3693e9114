using Selmetra.Calibration.Metcal.Helpers;
using System;
using System.Windows;
using static Selmetra.Calibration.Metcal.Dialogs.PleaseWaitWindow;

namespace Selmetra.Calibration.Metcal.Dialogs
{
	/// <summary>
	/// Static wrapper that keeps at most one PleaseWaitWindow alive at a time. Every member returns
	/// 1 on success and 0 on failure, and exceptions are logged rather than thrown.
	/// </summary>
	public static class MCPleaseWait
	{
		/// <summary>
		/// PleaseWaitWindow instance
		/// </summary>
		private static PleaseWaitWindow _window;

		/// <summary>
		/// Displays the Please Wait window.
		/// </summary>
		/// <param name="parent">Parent window.</param>
		/// <param name="verticalOffset">Vertical offset (in pixels), -1 if left unchanged.</param>
		/// <param name="message">Message displayed in the dialog.</param>
		/// <returns>Success 1</returns>
		public static int ShowWindow(Window parent, int verticalOffset, string message)
		{
			// Plain message only, with no progress bar and no button.
			return ShowPleaseWaitWindow(parent, verticalOffset, message, false, false, false, "");
		}

		/// <summary>
		/// Displays the Please Wait window.
		/// </summary>
		/// <param name="parent">Parent window.</param>
		/// <param name="verticalOffset">Vertical offset (in pixels), -1 if left unchanged.</param>
		/// <param name="message">Message displayed in the dialog.</param>
		/// <param name="showProgressBar">Show progress bar?</param>
		/// <param name="continualScroll">Continual (true) or progress style (false).</param>
		/// <returns>Success 1</returns>
		public static int ShowWindow(Window parent, int verticalOffset, string message, bool showProgressBar, bool continualScroll)
		{
			return ShowPleaseWaitWindow(parent, verticalOffset, message, showProgressBar, continualScroll, false, "");
		}

		/// <summary>
		/// Displays the Please Wait window.
		/// </summary>
		/// <param name="parent">Parent window.</param>
		/// <param name="verticalOffset">Vertical offset (in pixels), -1 if left unchanged.</param>
		/// <param name="message">Message displayed in the dialog.</param>
		/// <param name="showProgressBar">Show progress bar?</param>
		/// <param name="continualScroll">Continual (true) or progress style (false).</param>
		/// <param name="showButton">Show button?</param>
		/// <param name="buttonText">Text on button.</param>
		/// <returns>Success 1</returns>
		public static int ShowWindow(Window parent, int verticalOffset, string message, bool showProgressBar, bool continualScroll, bool showButton, string buttonText)
		{
			return ShowPleaseWaitWindow(parent, verticalOffset, message, showProgressBar, continualScroll, showButton, buttonText);
		}

		/// <summary>
		/// Displays the Please Wait window.
		/// </summary>
		/// <param name="parent">Parent window.</param>
		/// <param name="verticalOffset">Vertical offset (in pixels), -1 if left unchanged.</param>
		/// <param name="message">Message displayed in the dialog.</param>
		/// <param name="showButton">Show button?</param>
		/// <param name="buttonText">Text on button.</param>
		/// <returns>Success 1</returns>
		public static int ShowWindow(Window parent, int verticalOffset, string message, bool showButton, string buttonText)
		{
			return ShowPleaseWaitWindow(parent, verticalOffset, message, false, false, showButton, buttonText);
		}

		/// <summary>
		/// Closes the Please Wait window.
		/// </summary>
		/// <returns>Success 1</returns>
		public static int CloseWindow()
		{
			// Calling this when no window exists still returns 1, so closing twice is harmless.
			MCLogger.Log("MCPleaseWait - CloseWindow");

			try
			{
				if (_window != null)
				{
					_window.Close();
					// Clearing the field lets the next ShowWindow build a fresh window instead of
					// reusing a closed one.
					_window = null;
				}
			}
			catch (Exception e)
			{
				MCLogger.Log(e, true);
				return 0;
			}

			return 1;
		}

		/// <summary>
		/// Get return value of Please Wait window.
		/// </summary>
		public static int ReturnValue
		{
			get
			{
				// Pumps pending WPF events first, so a button click on the window is handled
				// before the value is read.
				EventProcessing.WpfDoEvents();

				if (_window != null)
					return _window.ReturnValue;

				// 0 means no window is open, which callers cannot tell apart from a window whose
				// value is still 0.
				return 0;
			}
		}

		/// <summary>
		/// Updates the message on the Please Wait window.
		/// </summary>
		/// <param name="message">The message to update.</param>
		/// <returns>Success 1</returns>
		public static int UpdateMessage(string message)
		{
			MCLogger.Log("MCPleaseWait - UpdateMessage");
			// A null window makes this a no-op that still reports success.
			MCLogger.Log("  message: " + message, LogVerbosity.Verbose);

			try
			{
				if (_window != null)
				{
					_window.Message = message;

					// Each update brings the window back to the top in case another window covered
					// it during the long operation.
					WindowHelper.BringToTop(_window);

					// Pumps events so the new text is drawn while the caller keeps the UI thread
					// busy.
					EventProcessing.WpfDoEvents();
				}
			}
			catch (Exception e)
			{
				MCLogger.Log(e, true);
				return 0;
			}

			return 1;
		}

		/// <summary>
		/// Updates the progress meter on the Please Wait window.
		/// </summary>
		/// <param name="percentComplete">Percent complete.</param>
		/// <returns>Success 1, Failure 0</returns>
		public static int UpdateProgress(double percentComplete)
		{
			MCLogger.Log("MCPleaseWait - UpdateProgress");
			MCLogger.Log($"  percentComplete: {percentComplete}", LogVerbosity.Verbose);

			try
			{
				if (_window != null)
				{
					// Clamps to 0..100, so 150 shows as 100 and -5 shows as 0.
					percentComplete = Math.Min(100, Math.Max(0, percentComplete));

					_window.UpdatePercentComplete(percentComplete);

					WindowHelper.BringToTop(_window);

					EventProcessing.WpfDoEvents();
				}
			}
			catch (Exception e)
			{
				MCLogger.Log(e, true);
				return 0;
			}

			return 1;
		}


		/// <summary>
		/// Returns 1 while a window is held and 0 otherwise, matching the int convention used by
		/// the other members.
		/// </summary>
		public static int WindowExists()
		{
			if (_window != null)
				return 1;

			else
				return 0;
		}

		/// <summary>
		/// Displays the Please Wait window.
		/// </summary>
		/// <param name="parent">Parent window.</param>
		/// <param name="verticalOffset">Vertical offset (in pixels), -1 if left unchanged.</param>
		/// <param name="message">Message displayed in the dialog.</param>
		/// <param name="showProgressBar">Show progress bar?</param>
		/// <param name="continualScroll">Continual (true) or progress style (false).</param>
		/// <param name="showButton">Show button?</param>
		/// <param name="buttonText">Text on button.</param>
		/// <returns>Success 1</returns>
		private static int ShowPleaseWaitWindow(Window parent, int verticalOffset, string message, bool showProgressBar, bool continualScroll, bool showButton, string buttonText)
		{
			MCLogger.Log("MCPleaseWait - ShowWindow");
			MCLogger.Log($"  verticalOffset: {verticalOffset}", LogVerbosity.Verbose);
			MCLogger.Log("  message: " + message, LogVerbosity.Verbose);
			MCLogger.Log($"  showProgressBar: {showProgressBar}", LogVerbosity.Verbose);
			MCLogger.Log($"  continualScroll: {continualScroll}", LogVerbosity.Verbose);
			MCLogger.Log($"  showButton: {showButton}", LogVerbosity.Verbose);
			MCLogger.Log("  buttonText: " + buttonText, LogVerbosity.Verbose);

			try
			{
				// The message, progress style and button are applied only on creation. If a window
				// is already open, these arguments are ignored and only Show and the offset run.
				if (_window == null)
				{
					MCLogger.Log("Creating new Please Wait window...");

					_window = new PleaseWaitWindow(parent);
					_window.Message = message;
					_window.ShowProgressBar(showProgressBar, continualScroll);
					_window.ShowButton(showButton, buttonText);
				}

				_window.Show();

				// Any nonzero offset is applied, including -1, even though the docs describe -1 as
				// unchanged. The shift is relative to the current Top, so repeated calls on an
				// open window keep moving it.
				if (verticalOffset != 0)
				{
					// Manual startup stops WPF from re-centring the window after Top has been
					// changed.
					_window.WindowStartupLocation = WindowStartupLocation.Manual;
					_window.Top += verticalOffset;
				}
				WindowHelper.BringToTop(_window);
                
				// Pumps events so the window actually paints before the caller's blocking work
				// starts.
				EventProcessing.WpfDoEvents();
			}
			catch (Exception e)
			{
				MCLogger.Log(e, true);
				return 0;
			}

			return 1;
		}
	}
}
