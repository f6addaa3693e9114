/*
 * Maintains users and security groups through the shared dataContext. Each change is queued on the
 * context and then committed by SaveChanges together with a description. Deletions are soft: rows
 * receive lDeleted = -1 and a fresh UTC tUpdateTime instead of being removed. Failures appear as
 * error dialogs and a false result, except that AddUpdateUserAccount can suppress its dialogs with
 * silent and rethrows errors raised by its duplicate check and lookup.
 */
using System;
using System.Linq;
using System.Windows;
using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Helpers;
using RaldeNor;
using Selmetra.Calibration.Metcal.Dialogs;
using System.Data.Services.Client;
using Metcal.Storage;

namespace MetConnect.Storage
{
    public partial class ConMetcalStorage
    {
        /// <summary>
        /// Chooses update or insert depending on whether a non-deleted user with userAccount.ID
        /// exists. A user name already held by another non-deleted user blocks both paths.
        /// </summary>
        public bool AddUpdateUserAccount(Selmetra.Calibration.Metcal.UserAccount userAccount, bool silent)
        {
            StorageLogger.Log("AddUpdateUserAccount");
            StorageLogger.Log("  User: " + userAccount.UserName, LogVerbosity.Debug);
            StorageLogger.Log(string.Format("  silent: {0}",silent), LogVerbosity.Debug);

            try
            {
                //check if the user name already exist
                if (dataContext.Users.Where(x => x.cUsername == userAccount.UserName && x.nUserUID != userAccount.ID && x.lDeleted == 0).Count() > 0)
                {
                    // With silent set, a duplicate name returns false without a dialog.
                    if (!silent)
                    {
                        MCMessageBox.ShowErrorDialog("User_Name_Already_Exists");
                    }

                    return false;
                }

                //update exist one, otherwise, create new User
                var mc_user = dataContext.Users.Where(x => x.nUserUID == userAccount.ID && x.lDeleted == 0).FirstOrDefault();
                if (mc_user != null)    // update
                {
                    try
                    {
                        dataContext.UpdateObject(userAccount.ToUser(mc_user));
                        SaveChanges("Updating user account: " + userAccount.UserName);
                        return true;
                    }
                    catch (Exception ex1)
                    {
                        // Save failures are logged and reported as false instead of being
                        // rethrown, unlike failures in the queries above, which reach the outer
                        // catch and propagate.
                        LogException(ex1, "AddUpdateUserAccount (update)");
                        if (!silent)
                        {
                            MCMessageBox.ShowErrorDialog("Add_Update_User_Failed");

                        }
                    }

                    return false;
                }
                else                    // create new
                {
                    try
                    {
                        // The new row is built by ToUser() without an existing entity and is
                        // queued as an insert before SaveChanges.
                        dataContext.AddToUsers(userAccount.ToUser());
                        SaveChanges("Adding new user: " + userAccount.UserName);
                        return true;
                    }
                    catch (Exception ex2)
                    {
                        LogException(ex2, "AddUpdateUserAccount (new)");
                        if (!silent)
                        {
                            MCMessageBox.ShowErrorDialog("Add_Update_User_Failed");
                        }
                    }
                    return false;
                }
            }
            catch (Exception ex)
            {
                LogException(ex, "AddUpdateUserAccount");
                throw;
            }
        }

        /// <summary>
        /// Looks up the user by UID without an lDeleted filter. Deleting an already deleted user
        /// therefore marks it again and returns true, while an unknown id returns false without a
        /// dialog.
        /// </summary>
        public bool DeleteUserAccount(Guid id)
        {
            StorageLogger.Log("DeleteUserAccount");
            StorageLogger.Log(string.Format("  User: {0}", id), LogVerbosity.Debug);

            var mc_user = dataContext.Users.Where(x => x.nUserUID == id).FirstOrDefault();
            if (mc_user != null)
            {
                try
                {
                    // The row is kept and only flagged, so the other queries in this class, which
                    // filter on lDeleted == 0, stop seeing it.
                    mc_user.lDeleted = -1;
                    mc_user.tUpdateTime = DateTime.UtcNow;
                    dataContext.UpdateObject(mc_user);
                    SaveChanges("Marking user account deleted: " + mc_user.cUsername);

                    return true;
                }
                catch (Exception ex)
                {
                    LogException(ex, "DeleteUserAccount");
                    MCMessageBox.ShowErrorDialog("Delete_User_Failed");
                }
            }
            return false;
        }

        public bool DeleteSecurityGroup(Guid id)
        {
            bool rVal = false;
            var dateNow=DateTime.UtcNow;

            StorageLogger.Log("DeleteSecurityGroup");
            StorageLogger.Log(string.Format("  Group ID: {0}", id), LogVerbosity.Debug);

            // First delete the group memebership info
            var groupMember = dataContext.SecurityGroupMembers.Where(x => x.nSecurityGroupUID == id).ToList();
            if (groupMember != null)
            {
                try
                {
                    // Membership rows and the group row are both queued before the single
                    // SaveChanges call below commits them.
                    foreach (var member in groupMember)
                    {
                        member.lDeleted = -1;
                        member.tUpdateTime = dateNow;
                        dataContext.UpdateObject(member);
                    }

                    var mc_group = dataContext.SecurityGroups.Where(x => x.nSecurityGroupUID == id).FirstOrDefault();
                    // When the group row is absent, only the membership rows are marked, and true
                    // is still returned. This also holds when there are no members at all.
                    if (mc_group != null)
                    {
                        mc_group.lDeleted = -1;
                        mc_group.tUpdateTime = dateNow;
                        dataContext.UpdateObject(mc_group);
                    }

                    SaveChanges(string.Format("Delete security group and its members (Group ID:{0}", id));
                    rVal = true;
                }
                catch (Exception ex)
                {
                    // Any failure in marking or saving shows a dialog and leaves rVal false.
                    LogException(ex, "DeleteSecurityGroup");
                    MCMessageBox.ShowErrorDialog("DELETE_SECURITY_GROUP_FAILED");
                }
            }

            return rVal;
        }

        public bool AddSecurityGroup(string groupName, Guid groupID)
        {
            bool rVal = false;

            StorageLogger.Log("AddSecurityGroup");
            StorageLogger.Log("  Group Name: " + groupName, LogVerbosity.Debug);

            // Null or empty names are refused before any query runs. A whitespace-only name passes
            // this check.
            if (string.IsNullOrEmpty(groupName))
            {
                MCMessageBox.ShowErrorDialog("GROUP_NAME_EMPTY");
                return false;
            }

            try
            {
                //check if the group name exist 
                if (dataContext.SecurityGroups.Where(x => x.cGroupName.ToLower() == groupName.ToLower() && x.lDeleted == 0).Count() > 0)
                {
                    // Reached when a non-deleted group has the same name ignoring case; for
                    // example, an existing "Admins" blocks "admins".
                    MCMessageBox.ShowErrorDialog("GROUP_NAME_ALREADY_EXISTS");
                    return rVal;
                }

                // The name is trimmed before it is stored. groupID is passed through to
                // ToSecurityGroup unchanged.
                dataContext.AddToSecurityGroups(groupName.Trim().ToSecurityGroup(groupID));
                SaveChanges("Add security group (Group Name: " + groupName);

                rVal = true;
            }
            catch (Exception ex)
            {
                LogException(ex, "AddSecurityGroup");
                MCMessageBox.ShowErrorDialog("ADD_SECURITY_GROUP_FAILED");
            }
            return rVal;
        }
    }
}
