using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Metcal.Storage;
using Newtonsoft.Json;
using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Helpers;
using Selmetra.Calibration.Metcal.Dialogs;

namespace MetConnect.Storage
{
    /// <summary>
    /// Users, security group members, group permissions and licences, as the runtime's user and
    /// licence dialogs manage them (through Zaltevik.RunTime). Rows are soft deleted (lDeleted -1).
    /// </summary>
    public partial class ConMetcalStorage : ISecurityStorage
    {
        /// <summary>A permission (UCI data field) and whether the group has it (lActive != 0).</summary>
        private class GetSecurityPermissionsForGroup_Result
        {
            public Guid nUCIDataUID { get; set; }
            public string cField { get; set; }
            public int lActive { get; set; }
        }

        public List<UserAccount> GetAllUserAccounts(bool includeInactive, bool includeDeleted)
        {
            StorageLogger.Log("GetAllUserAccounts", LogVerbosity.Debug);
            // Every user row is loaded first. The filters and the case-insensitive sort by user
            // name then run in memory, so "adam" and "Adam" sort together.
            return dataContext.Users.ToList()
                .Where(u => (includeInactive || u.lActive != 0) && (includeDeleted || u.lDeleted == 0))
                .Select(u => u.ToUserAccount())
                .OrderBy(u => u.UserName, StringComparer.OrdinalIgnoreCase)
                .ToList();
        }

        public bool AddUserToSecurityGroup(Guid groupID, Guid userID, bool silent)
        {
            StorageLogger.Log("AddUserToSecurityGroup", LogVerbosity.Debug);
            try
            {
                // Adding is idempotent. When an undeleted membership already exists, nothing is
                // saved and the call still returns true.
                if (!dataContext.SecurityGroupMembers.Where(m => m.nSecurityGroupUID == groupID && m.nUserUID == userID && m.lDeleted == 0).Any())
                {
                    dataContext.AddToSecurityGroupMembers(ConExtensions.ToSecurityGroupMember(groupID, userID));
                    SaveChanges($"Add user {userID} to security group {groupID}");
                }
                return true;
            }
            catch (Exception ex)
            {
                LogException(ex, "AddUserToSecurityGroup");
                // The silent flag hides only the dialog. The failure is still logged and false is
                // returned.
                if (!silent)
                {
                    MCMessageBox.ShowErrorDialog("ADD_USER_TO_GROUP_FAILED");
                }
                return false;
            }
        }

        public bool RemoveUserFromSecurityGroup(Guid groupID, Guid userID)
        {
            StorageLogger.Log("RemoveUserFromSecurityGroup", LogVerbosity.Debug);
            try
            {
                // All rows soft deleted here share one update time. When the user is not a member,
                // nothing changes, but SaveChanges still runs and true is returned.
                var now = DateTime.UtcNow;
                foreach (var member in dataContext.SecurityGroupMembers.Where(m => m.nSecurityGroupUID == groupID && m.nUserUID == userID && m.lDeleted == 0).ToList())
                {
                    member.lDeleted = -1;
                    member.tUpdateTime = now;
                    dataContext.UpdateObject(member);
                }
                SaveChanges($"Remove user {userID} from security group {groupID}");
                return true;
            }
            catch (Exception ex)
            {
                LogException(ex, "RemoveUserFromSecurityGroup");
                return false;
            }
        }

        /// <summary>Every security group, marked IsActive where the user is a member.</summary>
        public List<SecurityUserGroupItem> GetAllGroupsForUser(Guid userID)
        {
            StorageLogger.Log("GetAllGroupsForUser", LogVerbosity.Debug);
            // Only undeleted memberships count. A group whose membership rows are all soft deleted
            // is listed as not active.
            var memberOf = new HashSet<Guid?>(dataContext.SecurityGroupMembers.Where(m => m.nUserUID == userID && m.lDeleted == 0).ToList().Select(m => m.nSecurityGroupUID));
            return dataContext.SecurityGroups.Where(g => g.lDeleted == 0).ToList()
                .Select(g => new SecurityUserGroupItem { ID = g.nSecurityGroupUID, GroupName = g.cGroupName, IsActive = memberOf.Contains(g.nSecurityGroupUID) })
                .OrderBy(g => g.GroupName, StringComparer.OrdinalIgnoreCase)
                .ToList();
        }

        /// <summary>Every permission the database knows, marked IsActive where the group has it (service api/Security/GetSecurityPermissionsForGroup).</summary>
        public List<SecurityPermissionItem> GetAllPermissionsForGroup(Guid groupID)
        {
            StorageLogger.Log("GetAllPermissionsForGroup", LogVerbosity.Debug);
            var permissions = new List<SecurityPermissionItem>();
            // _metconnectUri is joined to the path without a separator, so it must end with a
            // slash.
            var url = $"{_metconnectUri}api/Security/GetSecurityPermissionsForGroup?groupUid={groupID}";
            try
            {
                using (var response = (HttpWebResponse)CreateSecurityRequest(url).GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    // A body of JSON null gives an empty list instead of null.
                    var rows = JsonConvert.DeserializeObject<List<GetSecurityPermissionsForGroup_Result>>(reader.ReadToEnd()) ?? new List<GetSecurityPermissionsForGroup_Result>();
                    permissions.AddRange(rows.Select(r => new SecurityPermissionItem { ID = r.nUCIDataUID, Permission = r.cField, IsActive = r.lActive != 0 }));
                }
            }
            catch (Exception ex)
            {
                // The rows are added only after the whole body parses, so a failure returns an
                // empty list, never a partial one.
                LogException(ex, "GetAllPermissionsForGroup");
                MCMessageBox.ShowErrorDialog("GET_SECURITY_GROUP_PERMISSIONS_FAILED");
            }
            return permissions;
        }

        /// <summary>Gives the group the permission (a field link) or takes it away (soft deletes the link).</summary>
        public bool SetPermissionForGroup(Guid groupID, Guid permissionSecurityLinkID, bool isActive)
        {
            StorageLogger.Log("SetPermissionForGroup", LogVerbosity.Debug);
            try
            {
                var links = dataContext.SecurityGroupFieldLinks.Where(l => l.nSecurityGroupUID == groupID && l.nUCIDataUID == permissionSecurityLinkID && l.lDeleted == 0).ToList();
                // Asking for a permission the group already has adds no second link. SaveChanges
                // still runs and true is returned.
                if (isActive && !links.Any())
                {
                    dataContext.AddToSecurityGroupFieldLinks(ConExtensions.ToSecurityGroupFieldLinks(groupID, permissionSecurityLinkID));
                }
                else if (!isActive)
                {
                    var now = DateTime.UtcNow;
                    // Every undeleted duplicate link is soft deleted, so the permission cannot
                    // survive through a second row.
                    foreach (var link in links)
                    {
                        link.lDeleted = -1;
                        link.tUpdateTime = now;
                        dataContext.UpdateObject(link);
                    }
                }
                SaveChanges($"Set permission {permissionSecurityLinkID} of security group {groupID}: {isActive}");
                return true;
            }
            catch (Exception ex)
            {
                LogException(ex, "SetPermissionForGroup");
                return false;
            }
        }

        /// <summary>The licences taken by workstations (active licence details).</summary>
        public List<LicenseInUse> GetAllLicensesInUse()
        {
            StorageLogger.Log("GetAllLicensesInUse", LogVerbosity.Debug);
            return dataContext.LicenseDetails.Where(ld => ld.lActive != 0 && ld.lDeleted == 0).ToList()
                .Select(ld => ld.ToLicenseInUse())
                .ToList();
        }

        /// <summary>How many users the installed licences allow together.</summary>
        public int GetTotalLicenseCount()
        {
            StorageLogger.Log("GetTotalLicenseCount", LogVerbosity.Debug);
            // No installed licences gives 0. Enumerable.Sum on int is checked, so a total past
            // int.MaxValue throws OverflowException.
            return GetInstalledLicenses().Sum(l => l.MaxUsers);
        }

        public int GetLicensesInUseCount()
        {
            StorageLogger.Log("GetLicensesInUseCount", LogVerbosity.Debug);
            // This uses the same filter as GetAllLicensesInUse, so the count equals the length of
            // that list.
            return dataContext.LicenseDetails.Where(ld => ld.lActive != 0 && ld.lDeleted == 0).Count();
        }
    }
}
