/*
 * Shows the members of one security group and lets the user add members, remove selected ones, or
 * open the group's permission dialog. Each add or remove goes straight to IRunTimeApp, one user
 * per call. After that, LoadUsersForGroups fetches the member list again, rebinds the grid and
 * selects the first row. Accounts named admin are dropped from the list on every load, so they
 * can't be selected for removal here.
 */
using Selmetra.Calibration.Metcal.Converters;
using Selmetra.Calibration.Metcal.Helpers;
using Selmetra.Calibration.Metcal.Interfaces;
using Metcal.i18n;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;

namespace Selmetra.Calibration.Metcal.Dialogs
{
    /// <summary>
    /// Interaction logic for ManageGroupUsers.xaml
    /// </summary>
    public partial class ManageGroupUsersDialog : Window, INotifyPropertyChanged
    {
        #region Binding
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
        private IRunTimeApp _app;
        /// <summary>
        /// The members as last fetched, minus admin; rebuilt by every LoadUsersForGroups call.
        /// </summary>
        private List<UserAccount> _allMembersInGroup;
        private UserAccount _selectedMember = null;
        Converters.i18nAllCaps allCaps = new Converters.i18nAllCaps();

        public ManageGroupUsersDialog(IRunTimeApp app, string groupName, Guid groupID, bool isEditing)
        {
            _app = app;
            InitializeComponent();
            DataContext = this;
            GroupName = groupName;
            GroupID = groupID;
            // isEditing only picks the window title; the loading is the same either way.
            if (isEditing)
            {
                Title = L.Instance.__("EDIT_SECURITY_GROUP");
            }
            else
            {
                Title = L.Instance.__("ADD_SECURITY_GROUP");
            }
            LoadUsersForGroups();
        }

        public string GroupName { get; set; }
        public Guid GroupID { get; set; }
        public UserAccount SelectedMember
        {
            get
            {
                return _selectedMember;
            }
            set
            {
                _selectedMember = value;
                NotifyPropertyChanged(nameof(SelectedMember));
            }
        }

        public string GridColUserNameHeader
        {
            get
            {
                return (string)allCaps.Convert(null, null, L.Instance.__("User_Name"), null);
            }
        }

        public string GridColLastNameHeader
        {
            get
            {
                return (string)allCaps.Convert(null, null, L.Instance.__("Last_Name"), null);
            }
        }

        public string GridColFirstNameHeader
        {
            get
            {
                return (string)allCaps.Convert(null, null, L.Instance.__("First_Name"), null);
            }
        }

        private void LoadUsersForGroups()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            _allMembersInGroup = _app.GetAllMembersForSecurityGroup(GroupID);
            // Case-insensitive, so "Admin" and "ADMIN" are removed too.
            _allMembersInGroup.RemoveAll(x => x.UserName.Equals("admin", StringComparison.OrdinalIgnoreCase));
            SecurityGroupMembers.ItemsSource = _allMembersInGroup;
            if (_allMembersInGroup != null && _allMembersInGroup.Count > 0)
            {
                // Each load, including the reload after an add or remove, resets the selection to
                // the first member; an empty list leaves SelectedMember unchanged.
                SelectedMember = _allMembersInGroup[0];
            }
            Mouse.OverrideCursor = null;
        }

        private void SetPermissions_Click(object sender, RoutedEventArgs e)
        {
            // Opens modally for the same group; permission changes are written by that dialog's
            // own Save, not by this one.
            var dialog = new ManageGroupPermissionsDialog(_app, GroupName, GroupID)
            {
                Owner = this
            };
            dialog.ShowDialog();
        }

        /// <summary>
        /// IDs of the members currently listed; admin accounts removed at load are not among them.
        /// </summary>
        private List<Guid> CurrentMembersInGroup()
        {
            List<Guid> retvals = new List<Guid>();
            foreach (var member in this._allMembersInGroup)
            {
                retvals.Add(member.ID);
            }
            return retvals;
        }

        private void SelectUsers_Click(object sender, RoutedEventArgs e)
        {
            ManageUsersDialog dialog = new ManageUsersDialog(_app, true)
            {
                Owner = this,
                ExcludedUsers = CurrentMembersInGroup()
            };

            // GetValueOrDefault treats a null result like false, so nothing is added unless the
            // picker returns true.
            if (dialog.ShowDialog().GetValueOrDefault())
            {
                Mouse.OverrideCursor = Cursors.Wait;
                foreach (var user in dialog.SelectedUsers)
                {
                    // Adds one user per call, passing false as the third argument; the list is
                    // reloaded only after all the calls.
                    _app.AddUserToSecurityGroup(GroupID, user.ID, false);
                }
                Mouse.OverrideCursor = null;
                LoadUsersForGroups();
            }
        }

        private void RemoveUser_Click(object sender, RoutedEventArgs e)
        {
            // MBButton.No is passed as the default button; removal runs only on a Yes answer.
            if (MCMessageBox.ShowDialog("DELETE_MEMBERS_FROM_SECURITY_GROUP_CONFIRMATION", "",
                MBImage.Exclamation,
                MBButton.Yes | MBButton.No, MBButton.No) == MBButton.Yes)
            {

                Mouse.OverrideCursor = Cursors.Wait;
                // Acts on every selected row, which can be several, not just SelectedMember.
                foreach (UserAccount member in SecurityGroupMembers.SelectedItems)
                {
                    _app.RemoveUserFromSecurityGroup(GroupID, member.ID);
                }
                Mouse.OverrideCursor = null;
                LoadUsersForGroups();
            }
        }
    }
}
