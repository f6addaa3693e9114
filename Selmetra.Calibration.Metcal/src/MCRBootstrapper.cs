/*
 * Drives application startup and shutdown through Caliburn.Micro. The constructor sets up
 * MCLogger, loads settings from MetcalPath.MetcalIni and the default communication settings, then
 * calls Initialize, which makes Caliburn.Micro call SelectAssemblies and then Configure. Configure
 * starts loading localization in the background and builds the MEF container that GetInstance
 * later resolves services from. OnStartup starts a memory-logging timer, shows the
 * MCRuntimeViewModel root view and may start an automatic run, shutting down on several paths.
 * OnExit stops the timer and calls MCRuntimeViewModel.Closing. Failures are logged, and most
 * startup failures are also shown in a message box before shutdown.
 */
using System;
using System.Media;
using System.Linq;
using System.Windows;
using System.ComponentModel;
using System.Diagnostics;
using System.Timers;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using Caliburn.Micro;
using Selmetra.Calibration.Metcal.Helpers;
using Selmetra.Calibration.Metcal.Exceptions;
using Selmetra.Calibration.Communications;
using Selmetra.Calibration.Metcal.Configuration;
using Selmetra.Calibration.Metcal.ViewModels;
using Selmetra.Calibration.Metcal.Views;
using Metcal.i18n;
using Application = System.Windows.Application;
using MessageBox = System.Windows.Forms.MessageBox;
using Timer = System.Timers.Timer;

namespace Selmetra.Calibration.Metcal
{
    public class MCRBootstrapper : BootstrapperBase
    {
        #region Fields

        /// <summary>
        /// Created in Configure and searched by GetInstance, so it stays null until Configure has
        /// run.
        /// </summary>
        private CompositionContainer _compContainer;

        /// <summary>
        /// Created in OnStartup and disposed in OnExit.
        /// </summary>
        private Timer memoryTimer;
        /// <summary>
        /// Holds the previous private-memory sample in bytes; 0 means no sample has been taken yet.
        /// </summary>
        private long lastMemory;

        /// <summary>
        /// This worker loads the i18n library and active translation files.  
        /// We are doing this to allow the application to start up while the i18n facilities to load in the background.
        /// </summary>
        private readonly BackgroundWorker i18nLoader = new BackgroundWorker();

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Passing true makes Caliburn.Micro hook the WPF Application's startup and exit events,
        /// which is how OnStartup and OnExit get called.
        /// </summary>
        public MCRBootstrapper() : base( true )
        {
            try
            {
                // This is set before anything else, so that every log request Caliburn.Micro makes
                // during Initialize goes to CaliburnLogger.
                LogManager.GetLog = type => new CaliburnLogger( type );

                // Directory, name, verbosity and Enabled are all set before the first Log call, so
                // the startup banner below is written with these settings.
                MCLogger.SetLogDirectory( MetcalPath.LogFilesPath() );
                MCLogger.SetLogName( "metcal" );
                MCLogger.Verbosity = LogVerbosity.Detail;
                MCLogger.Enabled = true;

                MCLogger.Log( "************************************", LogVerbosity.Brief );
                MCLogger.Log( "MET/CAL Runtime Startup", LogVerbosity.Brief );
                MCLogger.Log( "MET/CAL Version: " + VersionUtilites.MetcalVersionFormattedFull, LogVerbosity.Brief );

                MCLogger.Log( "Command line: " + Environment.CommandLine, LogVerbosity.Detail );

                MCLogger.Log( "************************************", LogVerbosity.Brief );

                MCLogger.Log( "Loading configuration: " + MetcalPath.MetcalIni, LogVerbosity.Detail );
                MetcalConfigurationManager configuration = MetcalConfigurationManager.Instance;

                // A false result is only logged together with the configuration's MessageQueue;
                // startup is not stopped.
                if( !configuration.LoadSettings( MetcalPath.MetcalIni, false ) )
                {
                    MCLogger.Log( "MCBootstrapper ctor(), Error loading configuration settings." + Environment.NewLine + Environment.NewLine + configuration.MessageQueue, LogVerbosity.Brief );
                }

                MCLogger.Log( "Loading localization files...", LogVerbosity.Detail );
                // Only the handler is attached here; the worker itself is started in Configure,
                // which Initialize triggers.
                i18nLoader.DoWork += i18nLoader_DoWork;

                MCLogger.Log( "Loading default communication settings...", LogVerbosity.Detail );
                var comm = CommunicationManager.Instance;
                // Reads SharedDirectory and a dev-support key from the configuration, so it must
                // come after LoadSettings.
                comm.LoadDefaultCommSettingsConfigurationFile(configuration.SharedDirectory );
                comm.ShowInterfacesDialog = configuration.IsDevSupportEnabledForKey( "show_interfaces_dialog" );

                // Initialize the bootstrapper
                Initialize();
            }
            catch( Exception ex )
            {
                // Any exception during construction, including one from Initialize, is logged,
                // then announced with a sound and a message box, and then the application ends.
                // The null-conditional call covers the case where no Application object exists.
                MCLogger.Log( "MCBootstrapper ctor() Exception", LogVerbosity.Brief );
                MCLogger.Log( ex, true );
                SystemSounds.Asterisk.Play();
                MessageBox.Show( ex.Message + Environment.NewLine + "Terminating MET/CAL.", 
                                 "MET/CAL Runtime Startup Error", 
                                 MessageBoxButtons.OK, 
                                 MessageBoxIcon.Error );
                Application.Current?.Shutdown();
            }
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Runs on a thread-pool thread each time the timer elapses. Sizes use integer division:
        /// 52,428,800 private bytes is logged as 51200 kB / 50 MB, and if the previous sample was
        /// 50,331,648 the change reads 2048 kB. The change part is left out while lastMemory is
        /// still 0, that is, on the first tick.
        /// </summary>
        private void MemoryTimer_Elapsed( object sender, ElapsedEventArgs e )
        {
            Int64 memUsage = 0;
            using( Process proc = Process.GetCurrentProcess() )
            {
                memUsage = proc.PrivateMemorySize64;
            }
            string memoryMessage = string.Format( "Memory usage: {0} kB / {1} MB",
                                                  memUsage / 1024,
                                                  memUsage / (1024 * 1024) );
            if( lastMemory != 0 )
            {
                memoryMessage += string.Format( "  (Change: {0} kB)",
                                                ( memUsage - lastMemory ) / 1024 );
            }
            MCLogger.Log( memoryMessage, LogVerbosity.Detail );
            lastMemory = memUsage;
        }

        /// <summary>
        /// Execute the i18n loading code on another thread while the main application starts up.
        /// </summary>
        private void i18nLoader_DoWork( object sender, DoWorkEventArgs e )
        {
            try
            {
                // InitLang runs only while no locale is set, so a locale that is already set is
                // kept.
                if( string.IsNullOrEmpty( global::Zaltevik.i18n.L.Instance.CurrentLocale ) )
                {
                    global::Zaltevik.i18n.L.Instance.InitLang( MetcalConfigurationManager.Instance.UiLanguage, MetcalConfigurationManager.Instance.ShowLanguageTags );
                }
            }
            catch( Exception ex )
            {
                MCLogger.Log( "MCBootstrapper i18nLoader_DoWork() Exception", LogVerbosity.Brief );
                MCLogger.Log( ex, true );
                // After logging, the exception is rethrown; BackgroundWorker catches it and
                // reports it as the worker's completion error, not on the UI thread.
                throw;
            }

        }

        /// <summary>
        /// Override to configure the composition container to perform dependency injection.
        /// </summary>
        protected override void Configure()
        {
            // The localization worker is started first, so it runs alongside container
            // construction. Calling RunWorkerAsync on a worker that is still busy would throw.
            try
            {
                // Load the i18n stuff while the app starts up.
                i18nLoader.RunWorkerAsync();

                // Builds one AssemblyCatalog for each assembly that Caliburn.Micro registered from
                // SelectAssemblies, and merges them so the container sees the exports of all of
                // them.
                _compContainer = new CompositionContainer(
                    new AggregateCatalog(
                        AssemblySource.Instance.Select( x => new AssemblyCatalog( x ) ).OfType<ComposablePartCatalog>() ) );

                var batch = new CompositionBatch();

                // Each service is exported as a single ready-made instance, so every import of
                // IWindowManager or IEventAggregator gets the same object.
                batch.AddExportedValue<IWindowManager>( new WindowManager() );
                batch.AddExportedValue<IEventAggregator>( new EventAggregator() );
                // The container exports itself, so composed parts can import it.
                batch.AddExportedValue( _compContainer );
                
                _compContainer.Compose( batch );
            }
            catch( Exception ex )
            {
                MCLogger.Log( "MCBootstrapper Configure() Exception", LogVerbosity.Brief );
                MCLogger.Log( ex, true );
                throw;
            }

        }

        /// <summary>
        /// Determines how to process requests for new instances.
        /// </summary>
        protected override object GetInstance( Type serviceType, string key )
        {
            MCLogger.Log( "MCBootstrapper GetInstance()" );
            MCLogger.Log( "  key: " + key, LogVerbosity.Detail );
            // An empty or null key falls back to the type's MEF contract name. For example,
            // serviceType IWindowManager with no key gives that interface's contract name, and the
            // lookup finds the WindowManager exported in Configure.
            string contract = string.IsNullOrEmpty( key ) ?
                AttributedModelServices.GetContractName( serviceType ) : key;
            try
            {
                var exports = _compContainer.GetExportedValues<object>( contract );
                // If several parts export the contract, only the first one is returned.
                if( exports.Any() )
                {
                    return exports.First();
                }

                // Thrown so that a missing contract goes through the same catch handling as any
                // other lookup failure.
                throw new Exception( "Could not locate any instances of contract " + contract + "." );
            }
            catch( Exception ex )
            {
                MCLogger.Log( "MCBootstrapper GetInstance() Exception", LogVerbosity.Brief );
                MCLogger.Log( ex, true );

                // A flagged INI error is turned into a MetcalINIException, which OnStartup handles
                // by shutting down without a message box. Any other failure is rethrown unless
                // MCRuntimeViewModel reports that a shutdown is required.
                if( MCRuntimeViewModel.MetcalINIExceptionThrown() )
                {
                    throw new MetcalINIException();
                }

                if( !MCRuntimeViewModel.MustShutdown() )
                {
                    throw;
                }
            }

            // This is reached only when the lookup failed and a shutdown is required, so the
            // caller gets null instead of an exception.
            return null;
        }

        /// <summary>
        /// Adds more assemblies to look for concreate classes that extend application classes.
        /// </summary>
        protected override IEnumerable<System.Reflection.Assembly> SelectAssemblies()
        {
            try
            {
                // Caliburn.Micro searches this list for views and view models, and Configure
                // builds its catalog from it, so these two assemblies must be added here for their
                // types to be found.
                var assemblyList = base.SelectAssemblies().ToList();
                assemblyList.Add( typeof( RunTimeEngineView ).Assembly );
                assemblyList.Add( typeof( MetCalOptions.Views.OptionsDialogView ).Assembly );
                return assemblyList;
            }
            catch( Exception ex )
            {
                MCLogger.Log( "MCBootstrapper SelectAssemblies() Exception", LogVerbosity.Brief );
                MCLogger.Log( ex, true );
                throw;
            }
        }

        /// <summary>
        /// Shows the root ViewModel for the application.
        /// </summary>
        protected override void OnStartup( object sender, StartupEventArgs e )
        {
            MCLogger.Log( "OnStartup - setting up memory timer...", LogVerbosity.Detail );
            memoryTimer = new Timer();
            // 10000 ms, so memory usage is logged every ten seconds until OnExit disposes the
            // timer.
            memoryTimer.Interval = 10000;
            memoryTimer.Enabled = true;
            memoryTimer.Elapsed += MemoryTimer_Elapsed;

            try
            {
                // This is added so that the app does not shut down when the far right XP window (Users / Zones / IR Ports) is closed.
                Application.ShutdownMode = ShutdownMode.OnExplicitShutdown;

                MCLogger.Log( "OnStartup - displaying root view...", LogVerbosity.Detail );
                // Caliburn.Micro resolves the root view model through GetInstance, so INI and
                // composition failures show up in the catch blocks below.
                DisplayRootViewFor<MCRuntimeViewModel>();

                MCLogger.Log( "OnStartup - checking for shutdown status...", LogVerbosity.Detail );
                // Because shutdown is explicit, nothing else would end the application here; this
                // check ends it whenever MCRuntimeViewModel requires a shutdown.
                if( MCRuntimeViewModel.MustShutdown() )
                {
                    Application.Current.Shutdown();
                    return;
                }

                MCLogger.Log( "OnStartup - checking if launched from CMMS system...", LogVerbosity.Detail );
                // When AutoRun_CmmsSystem and UseVellaVan are both set, a unit must be chosen from
                // the work order. If none is chosen, the application shuts down before any
                // automatic run starts.
                if( CommonTools.AutoRun_CmmsSystem && 
                    global::Zaltevik.RunTime.UseVellaVan && 
                    !SetUUTviaWorkOrder() )
                {
                    if( Application.Current != null )
                        Application.Current.Shutdown();
                    return;
                }

                MCLogger.Log( "OnStartup - checking for auto-run...", LogVerbosity.Detail );
                // Either auto-run flag starts the engine without user action. With
                // AutoRun_CmmsSystem, the application shuts down as soon as Start returns; a local
                // auto-run leaves it open.
                if( CommonTools.AutoRun_CmmsSystem || 
                    CommonTools.AutoRun_Local )
                {
                    App.RunTime.Engine.AutoRun = true;
                    App.RunTime.Engine.Start( IntPtr.Zero );

                    if( CommonTools.AutoRun_CmmsSystem )
                    {
                        if( Application.Current != null )
                            Application.Current.Shutdown();
                    }
                }
            }
            catch( MetcalINIException miex )
            {
                // An INI failure is only logged before shutdown; no message box is shown.
                MCLogger.Log( "MCBootstrapper OnStartup() MetcalINIException", LogVerbosity.Brief );
                MCLogger.Log( miex, true );
                if( Application.Current != null )
                {
                    Application.Current.Shutdown();
                }
            }
            catch( Exception ex )
            {
                MCLogger.Log( "MCBootstrapper OnStartup() Exception", LogVerbosity.Brief );
                MCLogger.Log( ex, true );
                // The message puts the exception text, the inner exception's text and, for a
                // CompositionException, each composition error on separate lines. For example,
                // message A with inner message B shows A and B on two lines.
                string extendedMessage = string.Empty;
                if( ex is CompositionException )
                {
                    extendedMessage = string.Join( "\r\n", ( (CompositionException)ex ).Errors );
                }
                string message = ex.Message;
                if( ex.InnerException != null )
                {
                    message += "\r\n" + ex.InnerException.Message;
                }
                if( !string.IsNullOrWhiteSpace( extendedMessage ) )
                {
                    message += "\r\n" + extendedMessage;
                }

                MessageBox.Show( message,
                                 L.Instance.__( "Abnormal_Termination" ),
                                 MessageBoxButtons.OK, 
                                 MessageBoxIcon.Error );
                if( Application.Current != null )
                {
                    Application.Current.Shutdown();
                }
            }
        }

        private bool SetUUTviaWorkOrder()
        {
            // Returns true only when the work order is not blank and SelectAssetViaWorkOrder
            // returns exactly 1; any other result, such as 0, counts as failure.
            bool selected = false;
            if( !string.IsNullOrWhiteSpace( global::Zaltevik.Cmd.WorkOrder ) )
            {
                if( App.RunTime.SelectAssetViaWorkOrder() == 1 )
                {
                    selected = true;
                }
            }

            return selected;
        }

        protected override void OnExit(object sender, EventArgs e)
        {
            try
            {
                // The timer is null only if OnStartup never ran. Unhooking and disposing it first
                // stops memory logging before the rest of exit handling.
                if (memoryTimer != null)
                {
                    memoryTimer.Elapsed -= MemoryTimer_Elapsed;
                    memoryTimer.Dispose();
                }

                base.OnExit(sender, e);

                // Runs last, after the timer is gone and the base class has handled the exit.
                MCRuntimeViewModel.Closing();
            }
            catch( Exception ex )
            {
                MCLogger.Log( "MCBootstrapper OnExit() Exception", LogVerbosity.Brief );
                MCLogger.Log( ex, true );
                throw;
            }

        }
        #endregion Methods
    }
}
