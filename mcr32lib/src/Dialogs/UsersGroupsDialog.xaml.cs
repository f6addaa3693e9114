/*
 * Dialog that shows every security group for one user, with a checkbox for membership, and saves
 * only the memberships that changed. Loading fetches the user's group list from the runtime app
 * and snapshots each item's ID, name and active flag into a second list. The checkbox handlers
 * then flip IsActive on the live items. Save walks both lists by index, adds or removes the user
 * for each group whose flag differs from the snapshot, then closes; closing any other way sends
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Selmetra.Calibration.Metcal.Converters;
using Selmetra.Calibration.Metcal.Interfaces;
using Selmetra.Calibration.Metcal.Helpers;
using Caliburn.Micro;
using Selmetra.Calibration.Metcal.Prompts;
using static Selmetra.Calibration.Metcal.McRegistry;
using Metcal.Storage;
using Metcal.i18n;

namespace Selmetra.Calibration.Metcal.Dialogs
{
    public partial class UsersGroupsDialog : Window, INotifyPropertyChanged
    {
        #region Properties
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;


        private i18nAllCaps allCaps = new i18nAllCaps();
        #endregion Properties

        # region Constructors
        public UsersGroupsDialog(Guid userID, IRunTimeApp app)
        {
            // The user ID and app are stored before InitializeComponent. Loading comes after it
            // because LoadGroupsForUser assigns to the SecurityGroups grid that
            // InitializeComponent creates.
            _userID = userID;
            _app = app;
            InitializeComponent();
            Title = L.Instance.__("USER_SECURITY_GROUPS");
            this.DataContext = this;

            LoadGroupsForUser();

            Activated += (source, args) =>
            {
                WindowHelper.BringToTop(this);
                WindowHelper.RemoveControlBox(this);
            };
        }
        #endregion Constructors  

        #region Event Handlers
        public string GridColPermissionHeader
        {
            get
            {
               // Passes the translated group-name text as the converter parameter, with null
               // value, target type and culture, and casts the result to string.
               return (string)allCaps.Convert(null, null, L.Instance.__("GROUP_NAME"), null);
            }
        }

        private void LoadGroupsForUser()
        {
            _allUsersGroups = _app.GetAllGroupsForUser(_userID);

            // Make a copy of the ones from the database...we'll need it when we want to save
            CopyOriginalGroups();

            // The grid shows the live items, so the checkbox handlers change these objects while
            // the snapshot stays untouched.
            SecurityGroups.ItemsSource = _allUsersGroups;  
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            // Pairing by index relies on the snapshot being built in the same order from the same
            // list. For example, with group A originally active and B inactive, unchecking A and
            // checking B removes the user from A and adds them to B. A box toggled twice matches
            // its snapshot and triggers no call.
            for (int i = 0; i < _allUsersGroups.Count; i++)
            { 
                var permission = _allUsersGroups[i];

                if (permission.IsActive != _allUsersGroupsOrig[i].IsActive)
                {
                    if (permission.IsActive)
                    {
                        //save the changes
                        _app.AddUserToSecurityGroup(_allUsersGroups[i].ID, _userID, false);
                    }
                    else
                    {
                        _app.RemoveUserFromSecurityGroup(_allUsersGroups[i].ID, _userID);
                    }                   
                }                
            }

            Close();
        }


        /// <summary>
        /// The checkbox binding is OneWay, so the item is updated here by hand. The row is taken
        /// from the sender's data context, not from the grid selection. SecurityGroups can be null while
        /// InitializeComponent builds the template.
        /// </summary>
        private void IsActive_Checked(object sender, RoutedEventArgs e)
        {
            if (SecurityGroups == null) 
            { 
                return;  
            }

            // The item being changed is the one bound to the clicked checkbox
            var item = (sender as FrameworkElement)?.DataContext as SecurityUserGroupItem;
            if (item == null)
            {
                return;
            }
            item.IsActive = true;

        }

        private void IsActive_UnChecked(object sender, RoutedEventArgs e)
        {
            if (SecurityGroups == null) 
            { 
                return;  
            }

            // The item being changed is the one bound to the clicked checkbox
            var item = (sender as FrameworkElement)?.DataContext as SecurityUserGroupItem;
            if (item == null)
            {
                return;
            }
            // Save_Click turns this into a removal only when the snapshot had the group active.
            item.IsActive = false;
        }

        private void CopyOriginalGroups()
        {
            // New objects are created rather than keeping references, so later IsActive changes on
            // the live items cannot alter the originals.
            _allUsersGroupsOrig = new List<SecurityUserGroupItem>();
            foreach (var item in _allUsersGroups)
            {
                _allUsersGroupsOrig.Add(new SecurityUserGroupItem { ID = item.ID, GroupName = item.GroupName, IsActive = item.IsActive });
            }
        }
        #endregion Event Handlers

        #region Private Properties
        // The application to get group information from
        private IRunTimeApp _app;
        private Guid _userID;
        private List<SecurityUserGroupItem> _allUsersGroups;
        private List<SecurityUserGroupItem> _allUsersGroupsOrig;
        #endregion Private Properties


    }
}
