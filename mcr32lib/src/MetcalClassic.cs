using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Caliburn.Micro;
using Selmetra.Calibration.Metcal.Events;
using Selmetra.Calibration.Metcal.DrawLib;
using Selmetra.Calibration.Metcal.Exceptions;
using Selmetra.Calibration.Metcal.Helpers;
using Selmetra.Calibration.Metcal.Interfaces;
using Selmetra.Calibration.Metcal.ViewModels;

namespace Selmetra.Calibration.Metcal
{
    /// <summary>
    /// Thin wrapper over the legacy runtime: nearly every member forwards to _rt, which stays null
    /// only after Dispose. Forwarders that cast a null-conditional result to bool, int or
    /// string-less value types throw NullReferenceException once _rt is null, while those returning
    /// references simply yield null.
    /// </summary>
    public class MetcalClassic : IDisposable, IRunTimeApp, IRunTimeEngine
    {
        // Properties

        /// <summary>
        /// Logical indicator of whether this RunTime is busy running a procedure
        /// </summary>
        public bool IsRunning => (Boolean)(_rt?.IsRunning);


        /// <summary>
        /// Logical indicator of whether the Start button should be allowed
        /// </summary>
        public bool CanStart => ((!_rt.IsRunning) && (this.AssetAndProcedureSet));


        /// <summary>
        /// Logical indicator of whether the Abort button should be allowed
        /// </summary>
        public bool CanAbort => _rt.IsRunning;


        /// <summary>
        /// Stop and Abort share one rule: both are only offered while a procedure is running.
        /// </summary>
        public bool CanStop => CanAbort;

        /// <summary>
        /// Indicates whether the currently selected procedure will run automatically as soon
        /// as an asset and a procedure have both been selected.
        /// </summary>
        public bool AutoRun { get; set; }


        /// <summary>
        /// The logical indicator of whether the non-metcal simulation mode is enabled
        /// </summary>
        public bool SimulationMode => (Boolean)(_rt?.SimulationMode);


        /// <summary>
        /// Retrieve a reference to the procedure for this runtime instance
        /// </summary>
        public string SelectedProcedureName => (String)(_rt?.SelectedProcedureName);


        /// <summary>
        /// A reference to our parent engine object.
        /// </summary>
        public IRunTimeEngine Engine { get; set; }


        /// <summary>
        /// Current asset selection for the procedure (or null if nothing has yet been selected)
        /// </summary>
        public IRunTimeAsset SelectedAsset => _rt?.SelectedAsset;


        /// <summary>
        /// List of UUT assets in a group formatted for GUI list display
        /// </summary>
        public ObservableCollection<IRunTimeAsset> UUTs => _uuts;


        /// <summary>
        /// Logical indicator of whether an asset has been selected and a procedure has been selected
        /// </summary>
        private bool AssetAndProcedureSet
        {
            // Both an asset and a non-empty procedure name are needed; CanStart combines this with
            // the runtime not already running.
            get
            {
                // A null asset means nothing has been chosen yet, so starting is not possible.
                if (SelectedAsset == null) return false;
                // An empty name counts the same as no procedure, so voiding the procedure disables
                // Start.
                if (string.IsNullOrEmpty(SelectedProcedureName)) return false;

                return true;
            }
        }

        #region IRuntimeApp Interface

        /// <summary>
        /// Logs on to the MET/CAL database using the given credentials.
        /// The database logon is required to reterive anything related to a group of assets, the current selected asset
        /// select a procedure or any action taken on the databse.
        /// The database logon is not required for stand only runs of MCL using a .pxe file to run.
        /// </summary>
        /// <param name="commandLineArgs">Command line arguments when MCL was launched<br/>
        /// For example:<br/>
        /// asdf1234 /@LA[username]:[password]</param>
        public bool LogOn(string commandLineArgs) => (Boolean)( _rt?.DbOn(commandLineArgs) );

        /// <summary>
        /// Logs off of the MET/CAL database.
        /// </summary>
        public void LogOff() => _rt?.DbOff();

        /// <summary>
        /// Cleans up any resources being used.
        /// </summary>
        public void CleanUp() => _rt?.CleanUp();

        /// <summary>
        /// Shows the MET/CAL runtime about box.
        /// </summary>
        /// <param name="parentHwnd">The parent window's thwnd.</param>
        public void ShowAboutDialog( IntPtr parentHwnd ) => _rt?.ShowAboutDialog( parentHwnd );

        /// <summary>
        /// Performes a Mobile Checkout
        /// </summary>
        /// <returns>True if successfull; otherwise False.</returns>
        public bool MobileCheckOut() => (Boolean)( _rt?.MobileCheckOut() );

        /// <summary>
        /// Performes a Mobile Checkin
        /// </summary>
        /// <returns>True if successfull; otherwise False.</returns>
        public bool MobileCheckIn() => (Boolean)( _rt?.MobileCheckIn() );

        /// <summary>
        /// Shows the MET/CAL runtime's help file.
        /// </summary>
        /// <param name="parentHwnd">The parent window's thwnd</param>
        /// <param name="topicID">The HTML topic ID of the help topic to be dislayed</param>
        public void ShowHelp( IntPtr parentHwnd, uint topicID ) => _rt?.ShowHelp( parentHwnd, topicID );

        /// <summary>
        /// Launches the MET/CAL procedure Editor.
        /// </summary>
        /// <returns>A HRESULT defining the error code or Error_Success if nothing goes wrong.</returns>
        public long LaunchMetcalEditor() => (Int32)( _rt?.LaunchMetcalEditor() );

        /// <summary>
        /// Selects the MET/CAL legacy procedure to be ran.
        /// </summary>
        /// <param name="parentHwnd">The parent hWnd.</param>
        /// <returns>A HRESULT defining the error code or Error_Success if nothing goes wrong.</returns>
        public long SelectVELLAVANProcedure( IntPtr parentHwnd ) => (Int32)( _rt?.SelectVELLAVANProcedure( parentHwnd ) );

        /// <summary>
        /// Selects the MET/CAL procedure .pxe to be ran.
        /// </summary>
        /// <param name="parentHwnd">The parent hWnd.</param>
        /// <returns>A HRESULT defining the error code or Error_Success if nothing goes wrong.</returns>
        public long SelectProcedureExecutable( IntPtr parentHwnd ) => (Int32)( _rt?.SelectProcedureExecutable( parentHwnd ) );

        /// <summary>
        /// Sets the new selected procedure executable bypassing file open dialog.
        /// </summary>
        /// <param name="procedure">The procedure executable to launch.</param>
        /// <param name="tpdUid">The TPD UID of the test point distribution assigned to the procedure.</param>
        /// <returns>
        ///   <c>true</c> if the procedure file is valid and loaded properly; otherwise, <c>false</c>.
        /// </returns>
        public bool SetSelectedProcedureExecutable ( string procedure, string tpdUid )
        {
            // Stays false for any file that is not a .pxe, so the runtime is never asked to load
            // another kind of file.
            bool Success = false;

            // The extension test ignores case, so "RUN.PXE" and "run.pxe" are both accepted; a
            // null procedure throws here before the runtime is called.
            if ( procedure.EndsWith ( ".pxe", StringComparison.OrdinalIgnoreCase ) )
            {
                // The cast throws if _rt has already been disposed rather than returning false.
                Success = (Boolean)(_rt?.SetSelectedProcedureExecutable ( procedure, tpdUid ));
            }

            return Success;
        }

        /// <summary>
        /// Changes the values displayed in the procedure name or does a full update of the procedure information. This will 
        /// change the values of the SelectedProcedureName and the ProcedureInfoUpdate event
        /// </summary>
        /// <param name="selectedProcedureName"></param>
        /// <param name="tpdUid"></param>
        /// <param name="isByAsset"></param>
        /// <returns></returns>
        public bool UpdateProcedureInfo(string selectedProcedureName, string tpdUid, bool isByAsset) => (Boolean)(_rt?.UpdateProcedureInfo(selectedProcedureName, tpdUid, isByAsset));

        /// <summary>
        /// Voids or unselects the selected procedure.
        /// </summary>
        public void VoidSelectedProcedure() => _rt?.VoidSelectedProcedure();


        /// <summary>
        /// Unselects the asset, procedures
        /// </summary>
        public void RemoveAsset() { _rt?.RemoveSelectedAsset(); }

        /// <summary>
        /// Selects an asset table record to be tested or uses autosearch but will display the AssetSearcDialog
        /// </summary>
        /// <param name="parentHwnd"></param>
        /// <returns></returns>
        public long SelectAsset( IntPtr parentHwnd ) => (Int32)( _rt?.SelectAsset( parentHwnd ) );

        /// <summary>
        /// Sets the active window handle for the MessageBox (execute and desetialize method)
        /// </summary>
        /// <param name="hwnd">HWND of the owner window</param>
        public void SetActiveWindowHandle ( IntPtr hwnd ) => _rt?.setActiveWindowHandle( hwnd );
        
        /// <summary>
        /// Queries the database for an asset and sets the selected asset 
        /// </summary>
        /// <param name="asset">Logical selector for the asset details to be found in the MC database</param>
        /// <returns>Tru if asset was found in the database and loaded, False if not found in the database</returns>
        public bool SetSelectedAsset( string asset ) => (Boolean)( _rt?.SetAsset( asset ) );


        /// <summary>
        /// Selects the new selected procedure executable by file name.
        /// </summary>
        /// <returns>A HRESULT defining the error code or Error_Success if nothing goes wrong.</returns>
        public long SelectProcedureExecutableByFileName () => (Int32)( _rt?.SelectProcedureExecutableByFileName () );


        /// <summary>
        /// Selects new asset by work order number..
        /// </summary>
        /// <returns>A HRESULT defining the error code or Error_Success if nothing goes wrong.</returns>
        public long SelectAssetViaWorkOrder () => (Int32)( _rt?.SelectAssetViaWorkOrder () );

        /// <summary>
        /// Returns null once the runtime has been disposed.
        /// </summary>
        public string GetCurrentUserName () { return ( _rt?.GetCurrentUserName () ); }

        public bool AddUpdateUserAccount ( UserAccount user, bool silent ) => (Boolean)( _rt?.AddUpdateUserAccount ( user, silent ) );

        public bool DeleteUserAccount ( System.Guid id ) => (Boolean)( _rt?.DeleteUserAccount ( id ) );

        /// <summary>
        /// These list lookups return null rather than an empty list once the runtime has been
        /// disposed.
        /// </summary>
        public List<UserAccount> GetAllUserAccounts (bool includeInactive, bool includeDeleted) => _rt?.GetAllUserAccounts ( includeInactive, includeDeleted );

        public UserAccount GetUserAccount ( Guid id ) => _rt?.GetUserAccount ( id );

        public List<SecurityGroupItem> GetAllSecurityGroups ( bool silent ) => _rt?.GetAllSecurityGroups ( silent );

        public List<UserAccount> GetAllMembersForSecurityGroup ( Guid groupID ) => _rt?.GetAllMembersForSecurityGroup ( groupID );

        public bool AddUserToSecurityGroup ( Guid groupID, Guid userID, bool silent ) => (Boolean)( _rt?.AddUserToSecurityGroup ( groupID, userID,silent ) );

        public bool RemoveUserFromSecurityGroup ( Guid groupID, Guid userID ) => (Boolean)( _rt?.RemoveUserFromSecurityGroup ( groupID, userID ) );

        public List<SecurityPermissionItem> GetAllPermissionsForGroup ( Guid groupID ) => _rt?.GetAllPermissionsForGroup ( groupID );

        public List<SecurityUserGroupItem> GetAllGroupsForUser ( Guid userID ) => _rt?.GetAllGroupsForUser ( userID );

        public bool SetPermissionForGroup (Guid groupID, Guid permissionSecurityLinkID, bool isActive) => (Boolean)( _rt?.SetPermissionForGroup (groupID,permissionSecurityLinkID,isActive) );

        public bool DeleteSecurityGroup ( Guid id ) => (Boolean)( _rt?.DeleteSecurityGroup ( id ) );

        public bool AddSecurityGroup ( string groupName ,Guid groupID) => (Boolean)( _rt?.AddSecurityGroup ( groupName, groupID ) );

        public List<LicenseInUse> GetAllLicensesInUse ()  => _rt?.GetAllLicensesInUse () ; 

        public int GetTotalLicenseCount ()  => (Int32)( _rt?.GetTotalLicenseCount () );
        
        public int GetAvailableLicenseCount ()  => (Int32)( _rt?.GetAvailableLicenseCount () );

        public int GetLicensesInUseCount () => (Int32)( _rt?.GetLicensesInUseCount () );

        public bool ApplyLicenses ( string licenseData ) => (Boolean)( _rt?.ApplyLicenses ( licenseData ) );

        public bool ForceReleaseLicense ( string workstation ) => (Boolean)(_rt?.ForceReleaseLicense ( workstation ));


        /// <summary>
        /// GoldNumber defaults to an empty string so callers without one can omit it.
        /// </summary>
        public string GenerateLicenseRequest ( string CompanyName, string MailingAddress, string Zip, string Country, string ContactName, string Telephone, string ProductCodes, string appVersion, string GoldNumber = "" ) => (_rt?.GenerateLicenseRequest (CompanyName, MailingAddress, Zip, Country, ContactName, Telephone, ProductCodes, appVersion, GoldNumber));
        
        /// <summary>
        /// The licence checks call static runtime members, so they keep working after Dispose,
        /// unlike the instance forwarders.
        /// </summary>
        public bool IsLicenseStillValid () { return ( global::Zaltevik.RunTime.IsLicenseStillValid () ); }

        public DateTime GetLicenseExpirationDate () { return ( global::Zaltevik.RunTime.GetLicenseExpirationDate () ); }

        public bool IsLicenseExpired () { return ( global::Zaltevik.RunTime.IsLicenseExpired () ); }

        #endregion

        public IRunTimeEngineViewModel RunTimeEngineViewModel { get; private set; }

        #region IRuntimeEngine

        /// <summary>
        /// Starts this instance.
        /// </summary>
        /// <param name="hwnd">The parent window's hWnd.</param>
        /// <returns>
        ///   A non-zero value indicates errors or states other than Metcal.Success
        ///   <list type="bullet">
        ///     <item>Metcal.PuffFailure</item>
        ///     <item>Metcal.ScriptInvalid</item>
        ///     <item>Metcal.ScriptAborted</item>
        ///     <item>Metcal.ScriptFinished</item>
        ///     <item>Metcal.Terminating</item>
        ///     <item>Metcal.Terminated</item>
        ///     <item>Metcal.Networkfailure</item>
        ///     <item>Metcal.NetworkTimeout</item>
        ///     <item>Metcal.EmbeddedResource</item>
        ///     <item>Metcal.DatabaseFailure</item>
        ///     <item>Metcal.BadFileFormat</item>
        ///   </list><para />
        /// </returns>
        public long Start (IntPtr hwnd)
        {
            // The UI update timer runs only for the duration of the blocking execution call, so
            // the GUI keeps refreshing while the procedure runs.
            _UIUpdater.StartTimer ();
            // The Int32 result is widened to long; if _rt is null the cast throws and the timer is
            // left running.
            long Result = (Int32)_rt?.StartProcedureExecution ( hwnd );
            // Stopping here, before returning, keeps the timer from firing between runs.
            _UIUpdater.StopTimer ();
            return Result;
        }

        /// <summary>
        /// Stops this instance if the system is waiting in a step
        /// </summary>
        /// <returns>
        ///   A non-zero value indicates errors or states other than Metcal.Success
        /// </returns>
        public long Stop () => (Int32)( _rt?.TerminateStep () );


        /// <summary>
        /// Aborts the run of the procedure waiting in a step delay (use Stop if the system is waiting in a step, use abort otherwise)
        /// </summary>
        /// <returns>
        ///   A non-zero value indicates errors or states other than Metcal.Success
        ///   <list type="bullet">
        ///     <item>Metcal.AbortScript</item>
        ///   </list>
        /// </returns>
        public long Abort () => (Int32)(_rt?.Terminate ());


        #endregion

        /// <summary>
        /// Overload taking a loaded Pxe and its path instead of a procedure name.
        /// </summary>
        public bool UpdateProcedureInfo ( Pxe pxe, string path, string tpduid ) => (Boolean)( _rt?.UpdateProcedureInfo ( pxe, path, tpduid ) );


        public void Draw(DrawConstruct draw, DrawLine drawLine) { _rt?.Draw(draw, drawLine); }

        public void DestroyDraw() { _rt?.DestroyDraw(); }


        #region member variables

        private global::Zaltevik.RunTime _rt;
        private Selmetra.Calibration.Metcal.CommandRunner _runner;
        private readonly ObservableCollection<IRunTimeAsset> _uuts = new ObservableCollection<IRunTimeAsset> ();
        private UIUpdater _UIUpdater;

        #endregion

        #region parameterized constructor

        /// <summary>
        /// Construction order matters: the runtime must exist before the view model, which receives
        /// this wrapper, and the view model must exist before it is subscribed to runner events.
        /// </summary>
        public MetcalClassic ( CommandRunner runner, IWindowManager windowManager )
        {
            _runner = runner;

            this.AutoRun = false;


            try
            {
                // The runtime receives the runner so it can publish the GUI events subscribed to
                // below.
                _rt = new global::Zaltevik.RunTime ( _runner ); //init the metcal runtime
            }
            catch ( MetcalINIException )
            {
                // INI errors are rethrown unchanged so callers can tell a configuration problem
                // from other start-up failures.
                throw;
            }
            catch ( Exception e )
            {
                // Any other failure is wrapped with a clear message, keeping the cause as the
                // inner exception.
                throw new Exception ( "Failed to create an instance of the MET/CAL classic Runtime", e );
            }

            

            this.RunTimeEngineViewModel = new RunTimeEngineViewModel ( this, runner, windowManager );

            // The casts assume the view model handles all three event types; if it did not, the
            // constructor would throw InvalidCastException.
            _runner.Subscribe<EventUpdateControlGUI> ( (IHandle<EventUpdateControlGUI>)this.RunTimeEngineViewModel );
            _runner.Subscribe<EventUpdateButtonStates> ( (IHandle<EventUpdateButtonStates>)this.RunTimeEngineViewModel );
            _runner.Subscribe<EventShowingPromptFile> ( (IHandle<EventShowingPromptFile>)this.RunTimeEngineViewModel );

            // Created last; Start depends on it for its refresh timer.
            _UIUpdater = new UIUpdater ( _runner );
        }

        #endregion



        #region IDisposable Support

        /// <summary>
        /// Logs off and cleans up before releasing the runtime, because both forward to _rt and do
        /// nothing once it is null.
        /// </summary>
        public void Dispose()
        {
            this.LogOff ();
            this.CleanUp ();

            // Calling Dispose a second time throws, since _rt is already null here.
            _rt.Dispose ();
            _rt = null;
        }

        #endregion

    }
}
