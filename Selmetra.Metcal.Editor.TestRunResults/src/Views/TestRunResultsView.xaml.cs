/*
 * Defines the results window, titled with the localized TEST_RESULT text. Once loaded, it passes
 * itself to RegistryHelper.ReadFromRegistry and takes the application's main window as its owner.
 * On closing, it calls SaveToRegistry. Exceptions from both handlers are logged rather than
 * thrown.
 */
using Selmetra.Calibration.Metcal.Helpers;
using Selmetra.Metcal.Editor.Project;
using Metcal.i18n;
using System;
using System.Windows;

namespace Selmetra.Metcal.Editor.TestRunResults.Views;

/// <summary>
/// Interaction logic for TestRunResultsView.xaml
/// </summary>
public partial class TestRunResultsView : Window
{
    private WindowState _windowState;

    public WindowState ResultsWindowState
    {
        get { return _windowState; }
    }

    public TestRunResultsView()
    {
        InitializeComponent();

        Title = L.Instance.__("TEST_RESULT");
        Loaded += (source, args) =>
        {
            try
            {
                RegistryHelper.ReadFromRegistry(this);
                Topmost = false;
                // Setting the owner here, after load, ties the window to the main window without
                // keeping it topmost.
                Owner = Application.Current.MainWindow;
            }
            catch (Exception ex)
            {
                EditorLogger.Log(ex);
            }
        };
        Closing += (source, args) =>
        {
            try
            {
                RegistryHelper.SaveToRegistry(this);
            }
            catch (Exception ex)
            {
                EditorLogger.Log(ex);
            }
        };

        StateChanged += (source, args) =>
        {
            // Minimized is never stored. For example, Normal, then Maximized, then Minimized
            // leaves ResultsWindowState as Maximized.
            if (WindowState != WindowState.Minimized) _windowState = WindowState;
        };
    }
    protected override void OnSourceInitialized(EventArgs e)
    {
        base.OnSourceInitialized(e);
        // Runs after the base call, so the window's native handle exists.
        WindowHelper.DisableCloseButton(this);
    }
}
