using System;
using System.Collections.Generic;
using System.Linq;

namespace Selmetra.Calibration.Metcal
{
    /// <summary>A user of the Metcal database as the user and security group dialogs edit it.</summary>
    public class UserAccount
    {
        /// <summary>The longest first, last or user name the database keeps.</summary>
        public const int MaxNameLength = 50;

        public Guid ID { get; set; }
        public bool Active { get; set; } = true;
        public string FirstName { get; set; } = string.Empty;
        public string LastName { get; set; } = string.Empty;
        public string UserName { get; set; } = string.Empty;
        public string Initials { get; set; }
        /// <summary>The password hashed with the account's ID (Encryption.HashPassword).</summary>
        public string PasswordHash { get; set; }
        public DateTime LastLoginUTC { get; set; } = DateTime.MinValue;

        /// <summary>Names the system keeps for itself; no other account may take them.</summary>
        public static List<string> GetReservedUserNames()
        {
            return new List<string> { "admin" };
        }

        /// <summary>A user name is valid when it is not blank, not longer than MaxNameLength and has no surrounding spaces.</summary>
        public bool IsUserNameValid()
        {
            return !string.IsNullOrWhiteSpace(UserName) && UserName.Length <= MaxNameLength && UserName == UserName.Trim();
        }

        /// <summary>A valid user name that is not one of the reserved names.</summary>
        public bool IsUserNameAllowed()
        {
            return IsUserNameValid() && !GetReservedUserNames().Any(u => u.Equals(UserName, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>An account can be saved when it has an ID, first, last and user name within MaxNameLength, and a password.</summary>
        public bool IsUserValid()
        {
            return ID != Guid.Empty
                && !string.IsNullOrWhiteSpace(FirstName) && FirstName.Length <= MaxNameLength
                && !string.IsNullOrWhiteSpace(LastName) && LastName.Length <= MaxNameLength
                && IsUserNameValid()
                && !string.IsNullOrWhiteSpace(PasswordHash);
        }

        public override string ToString() => UserName;
    }

    /// <summary>A security group and how many users belong to it.</summary>
    public class SecurityGroupItem
    {
        public Guid ID { get; set; }
        public string GroupName { get; set; }
        public int Members { get; set; }
        public override string ToString() => GroupName;
    }

    /// <summary>One permission of a security group, on or off.</summary>
    public class SecurityPermissionItem
    {
        /// <summary>The permission's link ID, which SetPermissionForGroup takes.</summary>
        public Guid ID { get; set; }
        public string Permission { get; set; }
        public bool IsActive { get; set; }
        public override string ToString() => Permission;
    }

    /// <summary>One security group as seen from a user: IsActive when the user is a member.</summary>
    public class SecurityUserGroupItem
    {
        public Guid ID { get; set; }
        public string GroupName { get; set; }
        public bool IsActive { get; set; }
        public override string ToString() => GroupName;
    }

    /// <summary>A licence taken by a workstation, as the licence dialog lists it.</summary>
    public class LicenseInUse
    {
        public Guid ID { get; set; }
        public string Application { get; set; }
        public string Module { get; set; }
        public string Workstation { get; set; }
        public int UseCount { get; set; }
        public string Status { get; set; }
        public bool IsReserved { get; set; }
        public string LastLoginString { get; set; }
    }
}
