/*
 * Runs a Caliburn.Micro bootstrapper that hosts the options dialog and resolves services from a
 * MEF composition container. The constructor calls Initialize, which runs SelectAssemblies and
 * Configure to build the container. Startup then calls IoC.Get, which GetInstance answers from
 * that container, to build one CommandRunner and the main view model. ShowDialog, GetCommandRunner
 * and GetWindowManager all depend on both steps having finished.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Linq;
using System.Reflection;
using System.Windows;
using Caliburn.Micro;
using Selmetra.Calibration.Metcal;
using Selmetra.Metcal.Editor.METCALOptions.ViewModels;
using MetCalOptions.Views;

namespace Selmetra.Metcal.Editor.METCALOptions
{
    public class METCALOptionsBootstrapper : BootstrapperBase
    {
        /// <summary>
        /// Set in Configure; every IoC lookup goes through GetInstance into this container, so it
        /// must exist before any IoC.Get call.
        /// </summary>
        private CompositionContainer _compContainer;
        private METCALEditorOptionsViewModel _mainViewModel;
        /// <summary>
        /// One runner is shared: the view model receives it and GetCommandRunner hands the same
        /// instance to callers.
        /// </summary>
        private CommandRunner _runner;

        public METCALOptionsBootstrapper() : base(true)
        {
            Initialize();
            // Must follow Initialize, because IoC.Get in Startup needs the container that
            // Configure composes.
            Startup();            
        }

        #region Private METCALOptions

        private void Startup()
        {
            try
            {
                var eventAggregator = IoC.Get<IEventAggregator>();
                _runner = new CommandRunner(eventAggregator);
                _mainViewModel = new METCALEditorOptionsViewModel(_runner);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        protected override void Configure()
        {
            // The catalog covers every assembly in AssemblySource, including the extra one added
            // in SelectAssemblies.
            _compContainer = new CompositionContainer(
                new AggregateCatalog(
                    AssemblySource.Instance.Select(x => new AssemblyCatalog(x)).OfType<ComposablePartCatalog>()
                    )
            );

            var batch = new CompositionBatch();

            // Each service is registered as a single instance, so every lookup returns the same
            // window manager and the same event aggregator.
            batch.AddExportedValue<IWindowManager>(new WindowManager());
            batch.AddExportedValue<IEventAggregator>(new EventAggregator());
            batch.AddExportedValue(_compContainer);

            _compContainer.Compose(batch);
        }

        protected override object GetInstance(Type serviceType, string key)
        {
            // With no key, the contract comes from the type: Get<IWindowManager>() passes a null
            // key and matches the contract registered by AddExportedValue<IWindowManager>.
            string contract = string.IsNullOrEmpty(key) ? AttributedModelServices.GetContractName(serviceType) : key;
            try
            {
                var exports = _compContainer.GetExportedValues<object>(contract);
                // If several exports match, the first is used; if none match, an exception is
                // thrown.
                if (exports.Count() > 0)
                {
                    return exports.First();
                }

                throw new Exception(string.Format("Could not locate any instances of contract {0}.", contract));
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        protected override System.Collections.Generic.IEnumerable<Assembly> SelectAssemblies()
        {
            var list = base.SelectAssemblies().ToList();
            // Adds the assembly that holds OptionsDialogView, so views defined there can be
            // located.
            list.Add(typeof(OptionsDialogView).Assembly);
            return list;
        }

        protected override void OnExit(object sender, EventArgs e)
        {
            base.OnExit(sender, e);
        }

        public void ShowDialog()
        {            
            // Shows the view model built in Startup modally; the call returns once the window
            // closes.
            IoC.Get<IWindowManager>().ShowDialog(_mainViewModel, null, null);
        }
        public CommandRunner GetCommandRunner()
        {
            return _runner;
        }

        public IWindowManager GetWindowManager()
        {
            return IoC.Get<IWindowManager>();
        }

        #endregion        
    }
}
