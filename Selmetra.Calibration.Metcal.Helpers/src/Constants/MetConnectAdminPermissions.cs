/*
 * Identifies the built-in core administrator, either by one fixed user ID or by the user name
 * "admin", and supplies that account's permission names as a single comma-separated string. The
 * three static methods share no state and can be called in any order.
 */
using System;

namespace Selmetra.Calibration.Metcal.Constants
{
    /// 
    /// Class to hold Permission Constants persisted in Met/CONNECT database
    /// Core Admin and Quote Server.
    /// 
    public class MetConnectAdminPermissions
    {
        /// <summary>
        /// Guid.ToString produces lowercase hex, so the case-insensitive comparison is what lets it
        /// match the uppercase literal.
        /// </summary>
        public static bool IsCoreAdminUser(Guid userID)
        {
            return String.Compare(userID.ToString(), "915F9722-3175-4E4D-A571-4A478E8E5172", StringComparison.InvariantCultureIgnoreCase) == 0 ? true : false;
        }

        /// <summary>
        /// Only the exact name matches, in any letter case: "Admin" and "ADMIN" pass, but " admin"
        /// with a space does not, and a null name compares unequal and returns false.
        /// </summary>
        public static bool IsCoreAdminUser(string userName)
        {
            return String.Compare(userName, "admin", StringComparison.InvariantCultureIgnoreCase) == 0 ? true : false;
        }

        public static string GetCoreAdminUserPermissions()
        {
            // None of the entries contains a comma, so each name can be recovered intact when the
            // joined string is split on commas.
            string[] adminPermissions = new string[]{   "Manage Security Groups and Permissions"
                                        , "Manage Licenses"
                                        , "Manage Users"

                                        // Workstation Settings
                                        , "Instrument Control Settings"
                                        , "Simulation Mode Settings"
                                        , "Simulation mode"
                                        , "Safety Settings"
                                        , "Configured Instruments"
                                        , "Change Password"
                                        , "Post Test Dialog Settings"
                                        , "Workstation Configuration Settings"

                                        // Application Settings
                                        , "Files and Folders Settings"
                                        , "Instrument Configuration Settings"
                                        , "Results Settings"
                                        , "Metrology Settings"
                                        , "Runtime Settings"
                                        , "Configure View"
                                        , "Edit Export Settings"
                                        , "Temperature and Humidity Settings"
                                        };
            // The names are joined with a bare comma and no space, so the first three give "Manage
            // Security Groups and Permissions,Manage Licenses,Manage Users".
            return String.Join(",", adminPermissions);


        }

    }


}
