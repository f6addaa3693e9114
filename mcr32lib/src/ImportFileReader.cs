/*
 * Imports user accounts from a comma-separated text file in two passes, while a cancellable wait
 * dialog shows progress. ImportUsers opens the dialog and calls LoadUserFile, which parses and
 * validates each line into the shared _usersToImport list. ProcessUsers then matches each user's
 * group names against the security groups fetched from _app, creates the account and adds it to
 * each group it found. Problems along the way are appended to the shared _errors list instead of
 * being thrown, and are logged once at the end. WasCancelled records whether the user stopped
 * either pass.
 */
using Selmetra.Calibration.Metcal.Dialogs;
using Selmetra.Calibration.Metcal.Helpers;
using Selmetra.Calibration.Metcal.Interfaces;
using Metcal.i18n;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Selmetra.Calibration.Metcal
{

    public class ImportFileReader
    {
        Interfaces.IRunTimeApp _app;
        System.Windows.Window _parentWin;

        /// <summary>
        /// Filled by LoadUserFile with the rows that passed ValidateUser, then read by
        /// ProcessUsers.
        /// </summary>
        List<ImportUser> _usersToImport = new List<ImportUser>();
        /// <summary>
        /// Collects every skipped line, rejected user and failed database call; any entry makes
        /// ImportUsers return false.
        /// </summary>
        List<string> _errors = new List<string>();
        /// <summary>
        /// Fetched once per ProcessUsers call, so each group-name lookup searches this list instead
        /// of querying _app.
        /// </summary>
        List<SecurityGroupItem> _allSecurityGroups;
        /// <summary>
        /// Upper bound on the trimmed length of the first name, last name and user name; a
        /// 51-character name is rejected.
        /// </summary>
        const int MAX_FIELD_LENGTH = 50;

        public ImportFileReader(Interfaces.IRunTimeApp app, System.Windows.Window parentWin)
        {
            _parentWin = parentWin;
            _app = app;
        }

        /// <summary>
        /// Returns true only when no error was recorded. A file with one bad line therefore returns
        /// false, even though numUsersAdded still counts the users created from the other lines.
        /// </summary>
        public bool ImportUsers(string filePath, out int numUsersAdded)
        {
            numUsersAdded = 0;
            SetupWaitDialog();

            if (string.IsNullOrWhiteSpace(filePath))
            {
                _errors.Add($"{L.Instance.__("INVALID_FILE_NAME")} : {filePath}");
                numUsersAdded = 0;
            }
            else
            {
                try
                {
                    // LoadUserFile returns false only when cancelled; then no user is created and
                    // numUsersAdded stays 0.
                    if (LoadUserFile(filePath.Trim()))
                    {
                        numUsersAdded = ProcessUsers();
                    }
                }
                catch (FileNotFoundException fnfe)
                {
                    _errors.Add($"{L.Instance.__("ERROR_FILE_NOT_FOUND") + ": " + fnfe.FileName }");
                    numUsersAdded = 0;
                }
                catch (Exception e)
                {
                    _errors.Add($"{L.Instance.__("E_READ")}: {e.Message}");
                    numUsersAdded = 0;
                }
            }
            
            // The dialog is closed and errors are logged on every path, including caught
            // exceptions, before the result is worked out.
            CloseWaitDialog();
            OutputErrorInfo();

            return !_errors.Any();
        }

        private void SetupWaitDialog() => MCPleaseWait.ShowWindow(_parentWin, 0, string.Empty, true, false, true, L.Instance.__("Cancel"));
        public bool WasCancelled { get; private set; } = false;
        private void OutputErrorInfo()
        {
            if (_errors.Any())
            {
                MCLogger.Log("Import Users issues [START] ********", LogVerbosity.Debug);
                foreach (string error in _errors)
                {
                    MCLogger.Log(error, LogVerbosity.Debug);
                }
                MCLogger.Log("Import Users issues [END] ********", LogVerbosity.Debug);
            }

        }
        private bool LoadUserFile(string filePath)
        {
            // ReadLines is lazy: Count enumerates the file once to size the progress bar, and the
            // foreach reads it a second time.
            var lines = File.ReadLines(filePath);
            int lineCt = lines.Count();
            int currLine = 0;

            MCLogger.Log("Reading File " + filePath, LogVerbosity.Informative);
            MCPleaseWait.UpdateMessage(L.Instance.__("READING_FILE") + "...");

            foreach (var line in lines)
            {
                // Any positive ReturnValue from the wait dialog counts as a cancel request; users
                // parsed so far stay in the list, but ProcessUsers is not reached.
                if (MCPleaseWait.ReturnValue > 0)
                {
                    WasCancelled = true;
                    return false;
                }
                // A line must split into exactly four comma-separated fields, so a name containing
                // a comma, or a trailing comma, changes the count and the line is skipped. The
                // fourth field holds group names separated by semicolons, e.g. "Admin;Tech" gives
                // two names.
                var userData = line.Split(',');
                if (userData.Length == 4)
                {
                    //firstname, lastname, username, groups
                    ImportUser user = new ImportUser
                    {
                       FirstName = userData[0].Trim(),
                       LastName = userData[1].Trim(),
                       UserName = userData[2].Trim(),
                       Groups = new List<string>(userData[3].Trim().Split(';'))
                    };
                    if (ValidateUser(user))
                    {
                        _usersToImport.Add(user);
                    }
                }
                else
                {
                    // currLine starts at 0, so the file's first line is reported as #0.
                    _errors.Add($"Skipping invalid line(#{currLine}: {line}");
                }
                currLine++;
                // With 4 lines, finishing the third sets progress to 3 / 4.0 * 100 = 75. An empty
                // file never enters the loop, so a lineCt of 0 is never divided by.
                MCPleaseWait.UpdateProgress(currLine / (double)lineCt * 100);
            }
            return true;
        }

        private int ProcessUsers()
        {
            int numUsers = _usersToImport.Count();
            int currUser = 0;
            int usersProcessed = 0;
            MCPleaseWait.UpdateMessage(L.Instance.__("PROCESSING_USERS") + "...");

            // If no security groups exist, nothing is imported and no error is added, so
            // ImportUsers can return true with zero users.
            _allSecurityGroups = _app.GetAllSecurityGroups(true);
            if (!_allSecurityGroups.Any())
            {
                return 0;
            }

            foreach (var user in _usersToImport)
            {
                if (MCPleaseWait.ReturnValue > 0)
                {
                    WasCancelled = true;
                    return usersProcessed;
                }
                //lookup group names, if any exist, add user
                var targetGroupList = GetUsersTargetSecurityGroups(user.Groups);
                // A user none of whose group names can be found is reported and skipped, and no
                // account is created.
                if (!targetGroupList.Any())
                {
                    _errors.Add($"No valid security groups found for user {user}. User not added.");
                }
                else
                {
                    var newUserID = Guid.NewGuid();
                    if (AddUserToDB(user, newUserID))
                    {
                        // The user counts as added once the account exists, even if some of the
                        // group memberships below fail; those failures only add errors.
                        usersProcessed++;
                        //need to add the user to the selected groups
                        foreach (var groupId in targetGroupList)
                        {
                            if (!_app.AddUserToSecurityGroup(groupId, newUserID, true))
                            {
                                _errors.Add($"Error adding user ({user}) to group (ID: {groupId})");
                            }
                        }
                    }
                }
                currUser++;
                // Progress steps once per entry in _usersToImport, skipped users included, so it
                // reaches 100 after the last one.
                MCPleaseWait.UpdateProgress(currUser / (double)numUsers * 100);
            }
            return usersProcessed;
        }

        private bool AddUserToDB(ImportUser user, Guid newUserID)
        {
            bool userAdded = false;
            string tmpHashPw = string.Empty;
            // Every imported account gets the same temporary password, decrypted from a fixed
            // value and hashed together with the new user's ID.
            tmpHashPw = Encryption.Encryption.HashPassword(Encryption.Encryption.Decrypt("<ENCRYPTED_TEMPORARY_PASSWORD>", "<PASSWORD_SALT>", string.Empty), newUserID);
            UserAccount newUserAcct = new UserAccount
            {
                ID = newUserID,
                PasswordHash = tmpHashPw,
                FirstName = user.FirstName,
                LastName = user.LastName,
                UserName = user.UserName,
            };

            //validate the user
            if (!newUserAcct.IsUserNameValid() || !newUserAcct.IsUserValid())
            {
                // The account object's own checks run before any database write; a rejected user
                // is logged and not saved.
                _errors.Add($"Invalid user: {user}");
            }
            else
            {
                if (!_app.AddUpdateUserAccount(newUserAcct, true))
                {
                    _errors.Add($"Error adding user: {user}");
                }
                else
                {
                    userAdded = true;
                }
            }
            return userAdded;
        }

        /// <summary>
        /// Names that are blank or match no group are dropped without an error. Duplicate names are
        /// not removed and yield duplicate IDs, so the same group can be added twice.
        /// </summary>
        private List<Guid> GetUsersTargetSecurityGroups(List<string> groups)
        {
            List<Guid> targetGroups = new List<Guid>();
            foreach (var groupName in groups)
            {
                Guid? groupId = GetSecurityGroupID(groupName);
                if (groupId != null)
                {
                    targetGroups.Add((Guid)groupId);
                }
            }
            return targetGroups;
        }

        private Guid? GetSecurityGroupID(string groupName)
        {
            if (string.IsNullOrWhiteSpace(groupName))
            {
                return null;
            }
            // Matching ignores case and takes the first group with that name.
            var targetGroup = _allSecurityGroups.FirstOrDefault(g => g.GroupName.Equals(groupName, StringComparison.OrdinalIgnoreCase));
            //return the target group's security group id or null if it's not found
            return targetGroup?.ID;
        }

        /// <summary>
        /// Checks that each name field is non-blank and at most MAX_FIELD_LENGTH characters. Split
        /// always returns at least one element, so the Groups check passes even for an empty fourth
        /// field; such users are rejected later in ProcessUsers, when no group name matches.
        /// </summary>
        private bool ValidateUser(ImportUser user)
        {
            //quick sanity check
            bool isValid = user != null &&
                 !string.IsNullOrWhiteSpace(user.FirstName) && user.FirstName.Length <= MAX_FIELD_LENGTH &&
                 !string.IsNullOrWhiteSpace(user.LastName) && user.LastName.Length <= MAX_FIELD_LENGTH &&
                 !string.IsNullOrWhiteSpace(user.UserName) && user.UserName.Length <= MAX_FIELD_LENGTH &&
                 user.Groups.Any();

            if (!isValid)
            {
                _errors.Add($"Invalid User: {user} (will not be imported)");
            }
            return isValid;

        }

        private void CloseWaitDialog()
        {
            // Only a ReturnValue of exactly 1 marks cancellation here, while the loops treat any
            // positive value as a cancel.
            if (MCPleaseWait.ReturnValue == 1)
            {
                WasCancelled = true;
            }
            MCPleaseWait.CloseWindow();
        }

        /// <summary>
        /// One parsed row of the import file; ToString formats it for the error messages.
        /// </summary>
        class ImportUser
        {
            public string FirstName { get; set; }
            public string LastName { get; set; }
            public string UserName { get; set; }
            public List<string> Groups { get; set; } = new List<string>();
            public override string ToString()
            {
                return $"FirstName: {FirstName}, LastName: {LastName}, UserName: {UserName}, Groups: {string.Join(", ", Groups)}";
            }
        }
    }
}
