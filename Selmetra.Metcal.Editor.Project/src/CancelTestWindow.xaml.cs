/*
 * Shows a progress window with one or two progress bars and a cancel button. The constructor lays
 * the window out once from a ProgressWinInfo and shows its first values; the owner then pushes
 * later snapshots through UpdateStatus or steps a bar with the increment methods. A cancel click
 * can first ask for confirmation using WarningMessage. It then either sets IsWindowCancelled and
 * leaves the window open, or closes the dialog, depending on CancelClosesWindowImmediately.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using Selmetra.Calibration.Metcal.Helpers;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

namespace Selmetra.Metcal.Editor.Project
{
	/// <summary>
	/// Interaction logic for CancelTestWindow.xaml
	/// </summary>
	public partial class CancelWindow : Window
	{
		public CancelWindow(ProgressWinInfo progWinInfo, string windowTitle = null)
		{
			InitializeComponent();
			if (!string.IsNullOrEmpty(windowTitle))
			{
				this.Title = windowTitle;
			}
			// The cancelling notice stays hidden until a confirmed cancel makes it visible.
			tbCancel.Visibility = System.Windows.Visibility.Hidden; //show me later
			this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
			this.InitialSetup(progWinInfo);
			this.UpdateDisplay(progWinInfo);
		}

		public bool CancelClosesWindowImmediately { get; set; }

		public bool IsWindowCancelled { get; set; }

		public string WarningMessage { get; set; }

		private void InitialSetup(ProgressWinInfo winInfo)
		{
			this.pbarFirst.IsIndeterminate = winInfo.Progress1_ContinuousProgress;
			this.pbarSecond.IsIndeterminate = winInfo.Progress2_ContinuousProgress;

			if (!winInfo.UseDualProgressBars)
			{
				// This layout is set only here, so a later UpdateStatus with UseDualProgressBars
				// true does not bring row 1 back.
				this.theGrid.RowDefinitions[1].Height = new GridLength(0);
				this.progressWin.Height = 145;
			}
		}

		private void UpdateDisplay(ProgressWinInfo winInfo)
		{
			this.pbarFirst.IsIndeterminate = winInfo.Progress1_ContinuousProgress;
			// A maximum of zero or less keeps the current Maximum. For example, MAXValue 0 with
			// Value 40 on a fresh bar shows 40 of the default 100.
			if (winInfo.Progress1_MAXValue > 0)
			{
				this.pbarFirst.Maximum = winInfo.Progress1_MAXValue;
			}
			this.pbarFirst.Value = winInfo.Progress1_Value;
			this.tbFirstText.Text = winInfo.Progress1_Text;
			if (winInfo.UseDualProgressBars)
			{
				this.pbarSecond.IsIndeterminate = winInfo.Progress2_ContinuousProgress;
				if (winInfo.Progress2_MAXValue > 0)
				{
					this.pbarSecond.Maximum = winInfo.Progress2_MAXValue;
				}
				this.pbarSecond.Value = winInfo.Progress2_Value;
				this.tbSecondText.Text = winInfo.Progress2_Text;
			}
		}

		public void UpdateStatus(ProgressWinInfo winInfo)
		{
			this.UpdateDisplay(winInfo);
		}

		public void IncrementFirstProgress()
		{
			this.pbarFirst.Value++;
		}

		public void IncrementSecondProgress()
		{
			this.pbarSecond.Value++;
		}

    private void btnCancel_Click(object sender, RoutedEventArgs e)
    {
      this.Dispatcher.Invoke(() =>
      {
        // Starts as Yes, so with no WarningMessage the cancel goes ahead without asking.
        System.Windows.Forms.DialogResult response = System.Windows.Forms.DialogResult.Yes;
        if (!String.IsNullOrEmpty(this.WarningMessage))
        {
          // Display message box prompting the user to cancel or not
          response = System.Windows.Forms.MessageBox.Show(this.WarningMessage, "",
              System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button2);
        }

        if (response == System.Windows.Forms.DialogResult.Yes)
        {
          this.IsWindowCancelled = true;
          if (this.CancelClosesWindowImmediately == false)
          {
            this.tbCancel.Visibility = System.Windows.Visibility.Visible;
            this.btnCancel.IsEnabled = false;
          }
          else
          {
            // On a window shown with ShowDialog this closes it, and ShowDialog returns true;
            // IsWindowCancelled is already set.
            base.DialogResult = true;
          }
        }
      });
    }

    private void progressWin_SourceInitialized(object sender, EventArgs e)
    {
      // Runs once the native window handle exists, which is later than the constructor.
      WindowHelper.DisableCloseButton(this);
    }
	}
}
