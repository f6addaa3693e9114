/*
 * Declares the contracts between the runtime's views and its implementation. IRunTimeApp covers
 * logon, asset and procedure selection, user accounts, security groups and licences. Because it
 * inherits IRunTimeEngine, it also carries the start, stop, abort and drawing members of a run.
 * IRunTimeAsset is what UUTs and SelectedAsset hand out. The two view-model interfaces have no
 * members, so callers can only hold them and pass them on.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Selmetra.Calibration.Metcal.DrawLib;

namespace Selmetra.Calibration.Metcal.Interfaces
{
    /// <summary>
    /// The runtime application: logon, asset and procedure selection, users, security groups and
    /// licences; it is also its own engine (App.RunTime.Engine = App.RunTime). MetcalClassic
    /// (mcr32lib) implements it over Zaltevik.RunTime.
    /// </summary>
    public interface IRunTimeApp : IRunTimeEngine, IDisposable
    {
        /// <summary>
        /// The interface itself extends IRunTimeEngine, so an implementation can return itself
        /// here; the setter lets callers put another engine in its place.
        /// </summary>
        IRunTimeEngine Engine { get; set; }
        IRunTimeAsset SelectedAsset { get; }
        ObservableCollection<IRunTimeAsset> UUTs { get; }
        string SelectedProcedureName { get; }

        bool LogOn(string commandLineArgs);
        void LogOff();
        void CleanUp();
        void ShowAboutDialog(IntPtr parentHwnd);
        void ShowHelp(IntPtr parentHwnd, uint topicID);
        bool MobileCheckOut();
        bool MobileCheckIn();
        long LaunchMetcalEditor();

        long SelectVELLAVANProcedure(IntPtr parentHwnd);
        long SelectProcedureExecutable(IntPtr parentHwnd);
        long SelectProcedureExecutableByFileName();
        bool SetSelectedProcedureExecutable(string procedure, string tpdUid);
        /// <summary>
        /// This overloads the engine's UpdateProcedureInfo(Pxe, string, string), which the app also
        /// inherits, so an implementer must supply both. The defaults for tpdUid and isByAsset
        /// apply only when the call goes through this interface type.
        /// </summary>
        bool UpdateProcedureInfo(string selectedProcedureName, string tpdUid = null, bool isByAsset = true);
        void VoidSelectedProcedure();
        void RemoveAsset();
        long SelectAsset(IntPtr parentHwnd);
        void SetActiveWindowHandle(IntPtr hwnd);
        bool SetSelectedAsset(string asset);
        long SelectAssetViaWorkOrder();

        string GetCurrentUserName();
        /// <summary>
        /// Optional parameters such as silent here, includeDeleted and GoldNumber take their
        /// defaults from this declaration when called through the interface, whatever the
        /// implementation declares.
        /// </summary>
        bool AddUpdateUserAccount(UserAccount user, bool silent = false);
        bool DeleteUserAccount(Guid id);
        List<UserAccount> GetAllUserAccounts(bool includeInactive, bool includeDeleted = false);
        UserAccount GetUserAccount(Guid id);
        List<SecurityGroupItem> GetAllSecurityGroups(bool silent);
        List<UserAccount> GetAllMembersForSecurityGroup(Guid groupID);
        bool AddUserToSecurityGroup(Guid groupID, Guid userID, bool silent);
        bool RemoveUserFromSecurityGroup(Guid groupID, Guid userID);
        List<SecurityPermissionItem> GetAllPermissionsForGroup(Guid groupID);
        List<SecurityUserGroupItem> GetAllGroupsForUser(Guid userID);
        /// <summary>
        /// permissionSecurityLinkID is the ID of a SecurityPermissionItem from
        /// GetAllPermissionsForGroup; isActive turns that permission on or off for the group.
        /// </summary>
        bool SetPermissionForGroup(Guid groupID, Guid permissionSecurityLinkID, bool isActive);
        bool DeleteSecurityGroup(Guid id);
        bool AddSecurityGroup(string groupName, Guid groupID);

        List<LicenseInUse> GetAllLicensesInUse();
        int GetTotalLicenseCount();
        int GetAvailableLicenseCount();
        int GetLicensesInUseCount();
        bool ApplyLicenses(string licenseData);
        bool ForceReleaseLicense(string workstation);
        string GenerateLicenseRequest(string CompanyName, string MailingAddress, string Zip, string Country, string ContactName, string Telephone, string ProductCodes, string appVersion, string GoldNumber = "");
        bool IsLicenseStillValid();
        DateTime GetLicenseExpirationDate();
        bool IsLicenseExpired();
    }

    /// <summary>The engine that runs the selected procedure on the selected asset.</summary>
    public interface IRunTimeEngine
    {
        bool AutoRun { get; set; }
        bool IsRunning { get; }
        bool CanStart { get; }
        bool CanStop { get; }
        bool CanAbort { get; }
        IRunTimeEngineViewModel RunTimeEngineViewModel { get; }

        long Start(IntPtr hwnd);
        long Stop();
        long Abort();
        bool UpdateProcedureInfo(Pxe pxe, string path, string tpduid);
        /// <summary>
        /// Takes both the construct and the line to draw it with, the two values that EventDraw and
        /// EventDrawCreate carry separately.
        /// </summary>
        void Draw(DrawConstruct draw, DrawLine drawLine);
        void DestroyDraw();
    }

    /// <summary>The view model of the run tab (RunTimeEngineViewModel).</summary>
    public interface IRunTimeEngineViewModel
    {
    }

    /// <summary>The view model of the setup tab (RunTimeStepSetupViewModel).</summary>
    public interface IRunTimeStepSetupViewModel
    {
    }

    /// <summary>A unit under test as the runtime lists it.</summary>
    public interface IRunTimeAsset
    {
        string Number { get; }
        string Mtag { get; }
        /// <summary>
        /// Interval is the only settable member, held as a string, unlike the numeric Interval
        /// class of configured devices.
        /// </summary>
        string Interval { get; set; }
        string DefaultCalibrationProcedure { get; }
    }
}
