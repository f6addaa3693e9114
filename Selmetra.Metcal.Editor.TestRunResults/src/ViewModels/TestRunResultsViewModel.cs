/*
 * Wraps a RunTimeResultsViewModel and tracks its own attached window so the bootstrapper can find
 * and close it. The constructor subscribes Results to the runner's EventUpdateTestPoint events and
 * requires a non-null runner.
 */
using Caliburn.Micro;
using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Events;
using Selmetra.Calibration.Metcal.ViewModels;
using System;
using System.Windows;

namespace Selmetra.Metcal.Editor.TestRunResults.ViewModels;

public class TestRunResultsViewModel : PropertyChangedBase, IViewAware
{
    private Window _dialogWindow;
    private CommandRunner _runner;

    public TestRunResultsViewModel(CommandRunner runner)
    {
        Results = new RunTimeResultsViewModel();
        _runner = runner;
        _runner.Subscribe<EventUpdateTestPoint>(Results);
    }

    public RunTimeResultsViewModel Results { get; set; }

    public void Close()
    {
        if (_dialogWindow == null)
            return;

        _dialogWindow.Close();
        // Clearing the field makes a second Close a no-op.
        _dialogWindow = null;
    }

    public event EventHandler<ViewAttachedEventArgs> ViewAttached;

    public void AttachView(object view, object context = null)
    {
        // A view that is not a Window leaves the field null, so Close does nothing and GetView
        // returns null.
        _dialogWindow = view as Window;

        if (ViewAttached != null) ViewAttached(this, new ViewAttachedEventArgs { View = view, Context = context });
    }

    public object GetView(object context = null)
    {
        return _dialogWindow;
    }
}
