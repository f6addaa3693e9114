// Stands in for Caliburn.Micro's BootstrapperBase: wires IoC and AssemblySource, hooks Application start/exit.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace Caliburn.Micro
{
    public abstract class BootstrapperBase
    {
        private readonly bool _useApplication;
        private bool _isInitialized;

        protected BootstrapperBase(bool useApplication = true)
        {
            _useApplication = useApplication;
        }

        protected Application Application { get; set; }

        /// <summary>Runs once: fills AssemblySource, wires IoC to this bootstrapper, calls Configure and hooks the application.</summary>
        public void Initialize()
        {
            if (_isInitialized) return;
            _isInitialized = true;

            if (_useApplication && Application.Current != null)
            {
                Application = Application.Current;
                Application.Startup += OnStartup;
                Application.Exit += OnExit;
                Application.DispatcherUnhandledException += OnUnhandledException;
            }

            AssemblySource.Instance.Clear();
            foreach (var assembly in SelectAssemblies().Where(a => a != null).Distinct())
                AssemblySource.Instance.Add(assembly);

            IoC.GetInstance = GetInstance;
            IoC.GetAllInstances = GetAllInstances;
            IoC.BuildUp = BuildUp;

            Configure();
        }

        protected virtual void Configure() { }

        protected virtual IEnumerable<Assembly> SelectAssemblies()
        {
            var entry = Assembly.GetEntryAssembly();
            // The entry assembly is added when there is one, unlike Caliburn.Micro, whose default
            // returns only the bootstrapper's own assembly.
            return entry != null ? new[] { entry, GetType().Assembly }.Distinct() : new[] { GetType().Assembly };
        }

        protected virtual object GetInstance(Type service, string key)
        {
            if (service == typeof(IWindowManager)) return new WindowManager();
            return Activator.CreateInstance(service);
        }

        protected virtual IEnumerable<object> GetAllInstances(Type service) => new[] { Activator.CreateInstance(service) };

        protected virtual void BuildUp(object instance) { }

        protected virtual void OnStartup(object sender, StartupEventArgs e) { }

        protected virtual void OnExit(object sender, EventArgs e) { }

        protected virtual void OnUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e) { }

        /// <summary>Shows the view of the TViewModel that IoC gives as the application's main window.</summary>
        protected void DisplayRootViewFor<TViewModel>(IDictionary<string, object> settings = null)
        {
            DisplayRootViewFor(typeof(TViewModel), settings);
        }

        protected void DisplayRootViewFor(Type viewModelType, IDictionary<string, object> settings = null)
        {
            var windowManager = IoC.Get<IWindowManager>();
            windowManager.ShowWindow(IoC.GetInstance(viewModelType, null), null, settings);
        }
    }
}
