using System;
using System.Collections.Generic;
using System.Linq;
using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Helpers;

namespace Zaltevik
{
    /// <summary>
    /// Users, security groups, permissions and licences: kept by the MetConnect storage
    /// (ISecurityStorage). Without it there are none: lists are empty, changes fail and no
    /// licence is in force.
    /// </summary>
    public partial class RunTime
    {
        public bool AddUpdateUserAccount(UserAccount user, bool silent) => Security?.AddUpdateUserAccount(user, silent) ?? false;

        public bool DeleteUserAccount(Guid id) => Security?.DeleteUserAccount(id) ?? false;

        public List<UserAccount> GetAllUserAccounts(bool includeInactive, bool includeDeleted) =>
            Security?.GetAllUserAccounts(includeInactive, includeDeleted) ?? new List<UserAccount>();

        public UserAccount GetUserAccount(Guid id) => Security?.GetUserAccount(id);

        public List<SecurityGroupItem> GetAllSecurityGroups(bool silent) =>
            Security?.GetAllSecurityGroups(silent) ?? new List<SecurityGroupItem>();

        public List<UserAccount> GetAllMembersForSecurityGroup(Guid groupID) =>
            Security?.GetAllMembersForSecurityGroup(groupID) ?? new List<UserAccount>();

        public bool AddUserToSecurityGroup(Guid groupID, Guid userID, bool silent) => Security?.AddUserToSecurityGroup(groupID, userID, silent) ?? false;

        public bool RemoveUserFromSecurityGroup(Guid groupID, Guid userID) => Security?.RemoveUserFromSecurityGroup(groupID, userID) ?? false;

        public List<SecurityPermissionItem> GetAllPermissionsForGroup(Guid groupID) =>
            Security?.GetAllPermissionsForGroup(groupID) ?? new List<SecurityPermissionItem>();

        public List<SecurityUserGroupItem> GetAllGroupsForUser(Guid userID) =>
            Security?.GetAllGroupsForUser(userID) ?? new List<SecurityUserGroupItem>();

        public bool SetPermissionForGroup(Guid groupID, Guid permissionSecurityLinkID, bool isActive) =>
            Security?.SetPermissionForGroup(groupID, permissionSecurityLinkID, isActive) ?? false;

        public bool DeleteSecurityGroup(Guid id) => Security?.DeleteSecurityGroup(id) ?? false;

        public bool AddSecurityGroup(string groupName, Guid groupID) => Security?.AddSecurityGroup(groupName, groupID) ?? false;

        public List<LicenseInUse> GetAllLicensesInUse() => Security?.GetAllLicensesInUse() ?? new List<LicenseInUse>();

        public int GetTotalLicenseCount() => Security?.GetTotalLicenseCount() ?? 0;

        public int GetAvailableLicenseCount() => Security?.GetAvailableLicenseCount() ?? 0;

        public int GetLicensesInUseCount() => Security?.GetLicensesInUseCount() ?? 0;

        public bool ApplyLicenses(string licenseData) => Security?.ApplyLicenses(licenseData) ?? false;

        public bool ForceReleaseLicense(string workstation) => Security?.ForceReleaseLicense(workstation) ?? false;

        public string GenerateLicenseRequest(string CompanyName, string MailingAddress, string Zip, string Country, string ContactName, string Telephone, string ProductCodes, string appVersion, string GoldNumber) =>
            Security?.GenerateLicenseRequest(CompanyName, MailingAddress, Zip, Country, ContactName, Telephone, ProductCodes, appVersion, GoldNumber) ?? string.Empty;

        /// <summary>
        /// The licence this workstation took at logon is still allocated to it in the database.
        /// Without the licence database there is no licence.
        /// </summary>
        public static bool IsLicenseStillValid()
        {
            var security = Security;
            if (security == null)
            {
                return false;
            }
            try
            {
                return security.GetAllLicensesInUse().Any(l => string.Equals(l.Workstation, Environment.MachineName, StringComparison.OrdinalIgnoreCase));
            }
            catch (Exception ex)
            {
                MCLogger.Log(ex, true);
                return false;
            }
        }

        /// <summary>When the licences end: DateTime.MinValue never (no expiry date), DateTime.MaxValue unknown (no licence database, no licence or an error).</summary>
        public static DateTime GetLicenseExpirationDate()
        {
            return Security?.GetLicenseExpirationDate() ?? DateTime.MaxValue;
        }

        /// <summary>The licence has ended; an unknown end date counts as ended, a licence without one never ends.</summary>
        public static bool IsLicenseExpired()
        {
            DateTime expiration = GetLicenseExpirationDate();
            return expiration == DateTime.MaxValue || (expiration != DateTime.MinValue && expiration < DateTime.Now);
        }
    }
}
