using System;
using System.IO;
using System.Linq;
using Caliburn.Micro;
using MetConnect.Storage;
using MetConnectService;
using ODataStandIn;
using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Configuration;
using Selmetra.Calibration.Metcal.Helpers;
using Xunit;
using Zaltevik;
using static BackEnd.Tests.TestSupport;

namespace BackEnd.Tests.Runtime
{
    /// <summary>
    /// Logging on and managing users, security groups and permissions through the runtime engine
    /// (what MetcalClassic forwards the user dialogs to), against the MetConnect stand-in.
    /// </summary>
    [Collection("Runtime session")]
    public class UserManagementTests : IDisposable
    {
        /// <summary>
        /// The admin's id is fixed, while the other ids are new for every test instance.
        /// </summary>
        private static readonly Guid AdminUid = new Guid("915F9722-3175-4E4D-A571-4A478E8E5172");
        private readonly Guid _techUid = Guid.NewGuid();
        private readonly Guid _techs = Guid.NewGuid();
        private readonly Guid _manageUsers = Guid.NewGuid();
        private readonly Guid _play = Guid.NewGuid();
        private readonly MetConnectServer _server;
        private readonly string _savedUrl;

        public UserManagementTests()
        {
            // StandInServer.FreePort picks the port, so the base URL is only known at run time.
            _server = new MetConnectServer($"http://127.0.0.1:{StandInServer.FreePort()}/");
            _server.AddUser(AdminUid, "admin", "secret", "Ada", "Admin");
            _server.AddUser(_techUid, "tech", "pw", "Tom", "Tech");
            // Security fields map a permission's id to the name GetAllPermissionsForGroup reports.
            _server.SecurityFields[_manageUsers] = "Manage Users";
            _server.SecurityFields[_play] = "Play";
            // An existing group with a member, so a new user's group list contains a group that
            // user does not belong to.
            _server.Store.Add("SecurityGroups", ConExtensions.ToSecurityGroup("Techs", _techs));
            _server.Store.Add("SecurityGroupMembers", ConExtensions.ToSecurityGroupMember(_techs, _techUid));
            _server.Start();

            // Saved before it is changed; Dispose writes it back.
            _savedUrl = MetcalConfigurationManager.Instance.MetConnectServerUrl;
            MetcalConfigurationManager.Instance.MetConnectServerUrl = _server.BaseUrl;
        }

        public void Dispose()
        {
            RunTime.DbDisconnect();
            MetcalConfigurationManager.Instance.MetConnectServerUrl = _savedUrl;
            _server.Dispose();
        }

        private static string LogOnArgs(string user, string password) =>
            "/@LA" + user + ":" + Encrypted(password);

        [Fact]
        public void LogOn_ManageUsersGroupsAndPermissions_LogOff()
        {
            var engine = new RunTime(new CommandRunner(new EventAggregator()));
            // Checked after the constructor has set the MetConnect URL.
            Assert.True(RunTime.UseMetConnect);

            Assert.True(engine.DbOn(LogOnArgs("admin", "secret")));
            Assert.Equal("admin", engine.GetCurrentUserName());
            Assert.True(CommonTools.IsMetConnectAdminAccount());

            var operators = Guid.NewGuid();
            Assert.True(engine.AddSecurityGroup("Operators", operators));
            Assert.Contains(engine.GetAllSecurityGroups(true), g => g.ID == operators && g.GroupName == "Operators");

            var user = new UserAccount { ID = Guid.NewGuid(), FirstName = "Olga", LastName = "Oper", UserName = "oper" };
            // The hash is made from the password and the user's own id.
            user.PasswordHash = Selmetra.Calibration.Encryption.Encryption.HashPassword("start", user.ID);
            Assert.True(user.IsUserValid());
            Assert.True(engine.AddUpdateUserAccount(user, true));
            Assert.Contains(engine.GetAllUserAccounts(true, false), u => u.UserName == "oper");
            // A second account with a new id but the existing user name "oper" is refused.
            Assert.False(engine.AddUpdateUserAccount(new UserAccount { ID = Guid.NewGuid(), FirstName = "X", LastName = "Y", UserName = "oper", PasswordHash = "h" }, true));

            Assert.True(engine.AddUserToSecurityGroup(operators, user.ID, true));
            Assert.Contains(engine.GetAllMembersForSecurityGroup(operators), m => m.ID == user.ID);
            // Every group is listed for the user, and IsActive marks those the user belongs to.
            var groups = engine.GetAllGroupsForUser(user.ID);
            Assert.True(groups.Single(g => g.ID == operators).IsActive);
            Assert.False(groups.Single(g => g.ID == _techs).IsActive);

            // Each permission is listed for the group, and none is active at first.
            Assert.All(engine.GetAllPermissionsForGroup(operators), p => Assert.False(p.IsActive));
            Assert.True(engine.SetPermissionForGroup(operators, _play, true));
            var permissions = engine.GetAllPermissionsForGroup(operators);
            Assert.True(permissions.Single(p => p.Permission == "Play").IsActive);
            Assert.False(permissions.Single(p => p.Permission == "Manage Users").IsActive);
            // Setting the same permission to false turns it off again.
            Assert.True(engine.SetPermissionForGroup(operators, _play, false));
            Assert.All(engine.GetAllPermissionsForGroup(operators), p => Assert.False(p.IsActive));

            Assert.True(engine.RemoveUserFromSecurityGroup(operators, user.ID));
            // After removal the group is still listed for the user, only inactive.
            Assert.False(engine.GetAllGroupsForUser(user.ID).Single(g => g.ID == operators).IsActive);
            Assert.True(engine.DeleteUserAccount(user.ID));
            Assert.DoesNotContain(engine.GetAllUserAccounts(true, false), u => u.UserName == "oper");

            // Logging off clears the registered storage and the admin state.
            engine.DbOff();
            Assert.Null(McRegistry.MetcalStorage);
            Assert.False(CommonTools.IsMetConnectAdminAccount());
        }

        [Fact]
        public void WithNoReadableLicence_ThePlayGateCountsTheLicenceAsExpired()
        {
            var engine = new RunTime(new CommandRunner(new EventAggregator()));
            Assert.True(engine.DbOn(LogOnArgs("admin", "secret")));

            // No licence is installed, so its expiry date cannot be read.
            Assert.Equal(DateTime.MaxValue, RunTime.GetLicenseExpirationDate());
            Assert.True(RunTime.IsLicenseExpired());
        }
    }
}
