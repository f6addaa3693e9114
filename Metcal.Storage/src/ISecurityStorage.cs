/*
 * Declares the user, security group, permission and licence calls of a back end that manages them.
 * Users and groups are identified by Guid ids, and membership and permission calls pair a group id
 * with a user id or a permission link id.
 */
using System;
using System.Collections.Generic;
using Selmetra.Calibration.Metcal;

namespace Metcal.Storage
{
    /// <summary>
    /// A storage that also keeps the users, security groups, permissions and licences of the
    /// database (the MetConnect back end). Zaltevik.RunTime forwards the runtime's user and
    /// licence dialogs to it.
    /// </summary>
    public interface ISecurityStorage
    {
        bool AddUpdateUserAccount(UserAccount userAccount, bool silent);
        bool DeleteUserAccount(Guid id);
        List<UserAccount> GetAllUserAccounts(bool includeInactive, bool includeDeleted);
        UserAccount GetUserAccount(Guid id);
        List<SecurityGroupItem> GetAllSecurityGroups(bool silent);
        List<UserAccount> GetAllMembersForSecurityGroup(Guid groupUid);
        bool AddUserToSecurityGroup(Guid groupID, Guid userID, bool silent);
        bool RemoveUserFromSecurityGroup(Guid groupID, Guid userID);
        List<SecurityPermissionItem> GetAllPermissionsForGroup(Guid groupID);
        List<SecurityUserGroupItem> GetAllGroupsForUser(Guid userID);
        bool SetPermissionForGroup(Guid groupID, Guid permissionSecurityLinkID, bool isActive);
        bool DeleteSecurityGroup(Guid id);
        bool AddSecurityGroup(string groupName, Guid groupID);

        List<LicenseInUse> GetAllLicensesInUse();
        /// <summary>
        /// The total, available and in-use counts come from three separate calls, so a caller
        /// comparing them reads each one at its own moment.
        /// </summary>
        int GetTotalLicenseCount();
        int GetAvailableLicenseCount();
        int GetLicensesInUseCount();
        bool ApplyLicenses(string licenseData);
        bool ForceReleaseLicense(string workstation);
        bool ReleaseLicense();
        /// <summary>
        /// Every request field is a positional string, so swapping two arguments still compiles.
        /// </summary>
        string GenerateLicenseRequest(string CompanyName, string MailingAddress, string Zip, string Country, string ContactName, string Telephone, string ProductCodes, string appVersion, string GoldNumber);
        DateTime GetLicenseExpirationDate();
    }
}
