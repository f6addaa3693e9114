/*
 * Hosts the test run results window through Caliburn.Micro with a MEF container and opens it as
 * soon as the bootstrapper is constructed. Configure builds the container from the assemblies
 * SelectAssemblies returns and registers a window manager, an event aggregator and the container
 * itself. GetInstance resolves from that container, which is how OnStartup's IoC call finds the
 * window manager. The remaining public methods act on the window attached to the view model, and
 * _autoMinimized links Minimize to RestoreWindow. Clear sends a reset event through the shared
 * CommandRunner.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Linq;
using System.Reflection;
using System.Windows;
using Caliburn.Micro;
using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Events;
using Selmetra.Calibration.Metcal.Views;
using Selmetra.Metcal.Editor.TestRunResults.ViewModels;
using Selmetra.Metcal.Editor.TestRunResults.Views;

namespace Selmetra.Metcal.Editor.TestRunResults;

public class TestRunResultsBootstrapper : BootstrapperBase
{
    private CompositionContainer _compContainer;
    private TestRunResultsViewModel _mainViewModel;
    private CommandRunner _runner;
    private bool _autoMinimized;

    public TestRunResultsBootstrapper(CommandRunner runner) : base(true)
    {
        _runner = runner;

        // Initialize must run first because it calls SelectAssemblies and Configure, so the
        // container exists before OnStartup resolves IWindowManager.
        Initialize();
        // Opens the window immediately instead of waiting for an application startup event, and
        // OnStartup ignores both null arguments.
        OnStartup(null, null);
    }

    protected override void Configure()
    {
        _compContainer = new CompositionContainer(new AggregateCatalog(AssemblySource.Instance.Select(x => new AssemblyCatalog(x)).OfType<ComposablePartCatalog>()));

        var batch = new CompositionBatch();
        batch.AddExportedValue<IWindowManager>(new WindowManager());
        batch.AddExportedValue<IEventAggregator>(new EventAggregator());
        batch.AddExportedValue(_compContainer);

        _compContainer.Compose(batch);
    }

    protected override object GetInstance(Type serviceType, string key)
    {
        // With an empty key, the contract comes from the type, so IWindowManager resolves under
        // "Caliburn.Micro.IWindowManager".
        string contract = string.IsNullOrEmpty(key) ? AttributedModelServices.GetContractName(serviceType) : key;

        try
        {
            var exports = _compContainer.GetExportedValues<object>(contract);
            // If several exports match, the first one wins. If none match, the exception below
            // names the contract.
            if (exports.Count() > 0)
            {
                return exports.First();
            }

            throw new Exception(string.Format("Could not locate any instances of contract {0}.", contract));
        }
        catch (Exception e)
        {
            throw e;
        }
    }

    protected override IEnumerable<Assembly> SelectAssemblies()
    {
        var assembliesToExport = base.SelectAssemblies().ToList();
        // The catalog in Configure is built from AssemblySource, so this adds the assembly holding
        // RunTimeResultsView to the views and exports Caliburn can find.
        assembliesToExport.Add(typeof(RunTimeResultsView).Assembly);

        return assembliesToExport;
    }

    protected override void OnStartup(object sender, StartupEventArgs e)
    {
        try
        {
            // The view model is created directly rather than taken from the container. ShowWindow
            // attaches the view, after which GetView returns it.
            _mainViewModel = new TestRunResultsViewModel(_runner);
            IoC.Get<IWindowManager>().ShowWindow(_mainViewModel, null, null);
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    public void Close()
    {
        if (_mainViewModel != null)
        {
            _mainViewModel.Close();
        }
    }

    public void BringToTop()
    {
        if (_mainViewModel != null)
        {
            // GetView is null until a view has been attached, and again after Close, hence the
            // checks.
            var dialogForm = _mainViewModel.GetView() as Window;
            if (dialogForm != null)
            {
                dialogForm.Activate(); // brings to top or minimize to show up
                dialogForm.Focus(); // added for setting focus of the window
            }
        }
    }

    public void Clear()
    {
        if (_runner != null)
        {
            // The event carries no test point. Subscribers such as the Results view model receive
            // it through the runner.
            var eventPointUpdate = new EventUpdateTestPoint(TestPointMode.ResetGrid, null);
            _runner.TriggerEvent(eventPointUpdate);
        }
    }

    public void Minimize()
    {
        if (_mainViewModel != null)
        {
            var dialogForm = _mainViewModel.GetView() as TestRunResultsView;
            // The window is flagged only when this call minimizes it, so a window the user
            // minimized stays minimized on RestoreWindow.
            if (dialogForm != null && dialogForm.WindowState != WindowState.Minimized)
            {
                _autoMinimized = true;
                dialogForm.WindowState = WindowState.Minimized;
            }
        }
    }

    public void RestoreWindow()
    {
        if (_mainViewModel != null)
        {
            var dialogForm = _mainViewModel.GetView() as TestRunResultsView;
            if (dialogForm != null && _autoMinimized)
            {
                // The view keeps its last non-minimized state, so a window that was maximized
                // before Minimize returns to Maximized.
                dialogForm.WindowState = dialogForm.ResultsWindowState;
                _autoMinimized = false;
            }
        }
    }
}
