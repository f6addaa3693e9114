using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.ComponentModel;
using Selmetra.Calibration.Metcal.Interfaces;
using System.Windows.Interop;
using Selmetra.Calibration.Metcal.Converters;

namespace Selmetra.Calibration.Metcal.Dialogs
{
    /// <summary>
    /// Interaction logic for ManageUsersDialog.xaml
    /// </summary>
    public partial class ManageUsersDialog : Window, INotifyPropertyChanged
    {
        private IRunTimeApp _app;
        private List<UserAccount> _allUserAccounts;
        private List<UserAccount> _filteredUserAccounts;
        private UserAccount _selectedUser;
        private Boolean _showInactiveUsers;
        private readonly bool _selectUserMode;
        private const int _helpTopicId = 4533;

        /// <summary>
        /// INotifyPropertyChanged pro4perty change
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        Converters.i18nAllCaps allCaps = new Converters.i18nAllCaps();

        /// <summary>
        /// Manage USer dialog constructor
        /// </summary>
        /// <param name="app"></param>
        public ManageUsersDialog(IRunTimeApp app, bool selectUserMode = false)
        {
            // _app and the mode are stored before anything reads them; SetUserSelectMode needs the
            // grid, so it runs after InitializeComponent.
            _app = app;
            _selectUserMode = selectUserMode;
            InitializeComponent();

            if (selectUserMode)
            {
                // The visibility and selection-mode properties raise no change notification, so
                // they are set here in the constructor, before the bindings read them, and never
                // changed later.
                SetUserSelectMode();
            }
            else
            {
                Title = Zaltevik.i18n.L.Instance.__("Manage_Users");
            }
            DataContext = this;

            //Add this so that if a user is edited the user names can be checked from the main load
            this.Activated += (source, args) => LoadUserAccounts();
        }

        /// <summary>
        /// Visibility of OK/Cancel panel
        /// </summary>
        public Visibility OkCancelPanelVisibility { get; private set; } = Visibility.Collapsed;

        /// <summary>
        /// If True, inactive users will be shown in the grid
        /// </summary>
        public bool ShowInactiveUsers
        {
            get { return _showInactiveUsers; }
            set 
            {
                    _showInactiveUsers = value; 
                    NotifyPropertyChanged("ShowInactiveUsers");
            }
        }

        /// <summary>
        /// Selected users
        /// </summary>
        public List<UserAccount> SelectedUsers { get; private set; }

        /// <summary>
        /// Inactive Users Visibility
        /// </summary>
        public Visibility InactiveUserPanelVisibility { get; private set; }

        /// <summary>
        /// Add/remove user panel visibility
        /// </summary>
        public Visibility AddRemoveUserPanelVisibility { get; private set; }

        /// <summary>
        /// DataGrid Select mode
        /// </summary>
        public DataGridSelectionMode GridSelectMode { get; set; }

        /// <summary>
        /// Can a user be edited
        /// </summary>
        public bool CanEditUser => _selectedUser != null;

        /// <summary>
        /// Can a user be deleted
        /// </summary>
        public bool CanDeleteUser
        {
            get 
            {
                // A user cannot delete their own account or any reserved name. The own-name check
                // uses invariant culture and the reserved-name check uses current culture, both
                // ignoring case.
                return SelectedUser != null && !_app.GetCurrentUserName().Equals(_selectedUser.UserName, StringComparison.InvariantCultureIgnoreCase) 
                    && UserAccount.GetReservedUserNames().Any(u => u.Equals(_selectedUser.UserName, StringComparison.CurrentCultureIgnoreCase)) == false;
            }
        }

        /// <summary>
        /// Can select OK button
        /// </summary>
        public bool CanSelectOK => _selectedUser != null;

        /// <summary>
        /// Column header Activation
        /// </summary>
        public string GridColActiveHeader
        {
            get { return (string)allCaps.Convert(null, null, Zaltevik.i18n.L.Instance.__("Active"), null); }
        }

        /// <summary>
        /// Column header Last Name
        /// </summary>
        public string GridColLastNameHeader
        {
            get { return (string)allCaps.Convert(null, null, Zaltevik.i18n.L.Instance.__("Last_Name"), null); }
        }

        /// <summary>
        /// Column header First Name
        /// </summary>
        public string GridColFirstNameHeader
        {
            get { return (string)allCaps.Convert(null, null, Zaltevik.i18n.L.Instance.__("First_Name"), null); }
        }

        /// <summary>
        /// Column header UserName
        /// </summary>
        public string GridColUserNameHeader
        {
            get { return (string)allCaps.Convert(null, null, Zaltevik.i18n.L.Instance.__("User_Name"), null); }
        }

        /// <summary>
        /// Exclude these users
        /// </summary>
        public List<Guid> ExcludedUsers { get; set; }

        /// <summary>
        /// Set user select mode
        /// </summary>
        private void SetUserSelectMode()
        {
            // Selection mode hides the inactive toggle and the Active column, shows OK/Cancel
            // instead of the edit buttons, allows multi-select and lists active users only.
            this.InactiveUserPanelVisibility = System.Windows.Visibility.Hidden;
            this.OkCancelPanelVisibility = System.Windows.Visibility.Visible;
            this.AddRemoveUserPanelVisibility = Visibility.Collapsed;
            this.GridSelectMode = System.Windows.Controls.DataGridSelectionMode.Extended;
            ShowInactiveUsers = false;
            // Columns[0] is the Active column in the XAML, so reordering the columns changes what
            // gets hidden here.
            this.UserAccounts.Columns[0].Visibility = System.Windows.Visibility.Collapsed;
            this.Title = Zaltevik.i18n.L.Instance.__("SELECT_USERS");
        }

        /// <summary>
        /// Toogles whether inactive users are displayed in the list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToggleShowInactiveUsers(object sender, RoutedEventArgs e)
        {
            ShowInactiveUsers = !ShowInactiveUsers;
            FilterUserAccounts(FilterText.Text, ShowInactiveUsers);
        }

        /// <summary>
        /// Selected user
        /// </summary>
        public UserAccount SelectedUser
        {
            get => _selectedUser;
            set
            {
                _selectedUser = value;
                NotifyPropertyChanged("SelectedUser");
                NotifyPropertyChanged("CanEditUser");
                NotifyPropertyChanged("CanDeleteUser");
                NotifyPropertyChanged("CanSelectOK");
            }
        }

        /// <summary>
        /// Filter user accounts by First Name, Last Name or UserName
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="showInactive"></param>
        public void FilterUserAccounts(string filter, Boolean showInactive)
        {
            // Shortcut: with no text and inactive users shown, the full list is used directly.
            if (string.IsNullOrEmpty(filter) && showInactive == true)
            {
                UserAccounts.ItemsSource = _allUserAccounts;
                return;
            }

            // Inactive users are removed first, then the text filter runs. It is a
            // case-insensitive substring match on first name, last name or user name; for example
            // "son" matches the last name "Johnson".
            _filteredUserAccounts = _allUserAccounts;

            if (showInactive == false)
            {
                _filteredUserAccounts = _filteredUserAccounts.Where(u => u.Active == true).ToList();
            }

            if (!string.IsNullOrEmpty(filter))
            {
                _filteredUserAccounts = _filteredUserAccounts.FindAll(u =>
                    (u.FirstName.IndexOf(filter, StringComparison.InvariantCultureIgnoreCase) >= 0) 
                    || (u.LastName.IndexOf(filter, StringComparison.InvariantCultureIgnoreCase) >= 0) 
                    || (u.UserName.IndexOf(filter, StringComparison.InvariantCultureIgnoreCase) >= 0)).ToList();
            }

            UserAccounts.ItemsSource = _filteredUserAccounts;
        }

        /// <summary>
        /// Load User Accounts
        /// </summary>
        private void LoadUserAccounts()
        {
            // The ID is captured before reloading because the reloaded list holds new objects.
            // Guid.Empty means nothing was selected.
            Guid selected = SelectedUser?.ID ?? Guid.Empty;
            _allUserAccounts = _app.GetAllUserAccounts(true);
            // The "admin" account, in any letter case, is never listed.
            _allUserAccounts.RemoveAll(x => x.UserName.Equals("admin", StringComparison.OrdinalIgnoreCase)); //remove admin

            // Exclude these users
            if (this.ExcludedUsers != null)
            {
                // ExcludedUsers is applied on every load, so it must be set before the window is
                // first activated.
                _allUserAccounts = _allUserAccounts.Where(x => !this.ExcludedUsers.Contains(x.ID)).ToList();
            }

            // This assignment is immediately replaced by the filtered list set in
            // FilterUserAccounts.
            UserAccounts.ItemsSource = _allUserAccounts;
            FilterUserAccounts(FilterText.Text, ShowInactiveUsers);
            if (selected != Guid.Empty)//was there a selected user?
            {
                // The user is searched for in the full list, not the filtered view. If the user no
                // longer exists, SelectedUser becomes null and the buttons disable.
                SelectedUser = _allUserAccounts.FirstOrDefault(u => u.ID == selected);
                if (SelectedUser != null)
                {
                    UserAccounts.ScrollIntoView(SelectedUser);
                }
            }
        }

        /// <summary>
        /// Row double clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Row_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-click edits only outside selection mode and only when the Edit button is
            // enabled, meaning a user is selected.
            if (EditUser.IsEnabled && _selectUserMode == false)
            {
                // AddEditUserAccount returns false only when the dialog was confirmed and the save
                // failed, so the dialog reopens until it is cancelled or the save succeeds.
                while (!AddEditUserAccount(SelectedUser))
                {

                }
                LoadUserAccounts();
            }
        }

        /// <summary>
        /// Add new user account
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddUser_Click(object sender, RoutedEventArgs e)
        {
            UserAccount newUser = new UserAccount();
            // The new account gets its ID before the dialog opens, so the save sees a complete
            // identity.
            newUser.ID = Guid.NewGuid();
            while (AddEditUserAccount(newUser,false) == false)
            {

            }
            LoadUserAccounts();
        }

        /// <summary>
        /// Add or Edit User Account
        /// </summary>
        /// <param name="user"></param>
        private bool AddEditUserAccount(UserAccount user,bool isEditing = true)
        {
            UserInfoDialog dlg = new UserInfoDialog(user, _app, isEditing);    
            dlg.Owner = this;
            dlg.ShowDialog();
            // Cancelling counts as finished (true). After OK, the result is whatever the save
            // returns.
            return dlg.DialogResult != true || _app.AddUpdateUserAccount(dlg.User);
        }

        /// <summary>
        /// Deletes the selected user
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeleteUser_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedUser == null)
                return;
            MBButton result = MCMessageBox.ShowDialog("Delete_User_Confirmation");
            if (result == MBButton.Yes)
            {
                // If the delete fails, no message is shown and the list stays as it was.
                if (_app.DeleteUserAccount(SelectedUser.ID))
                {
                    LoadUserAccounts();
                }
            }
        }

        /// <summary>
        /// Edit button clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditUser_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedUser == null)
                return;
            while (AddEditUserAccount(SelectedUser) == false)
            {
            }
            LoadUserAccounts();
        }

        /// <summary>
        /// Filter textbox has changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FilterText_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            FilterUserAccounts(FilterText.Text, ShowInactiveUsers);
        }

        /// <summary>
        /// OK selected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // SelectedUsers is built from SelectedItems so every row of an extended selection is
            // returned, not just SelectedItem.
            DialogResult = true;
            SelectedUsers = new List<UserAccount>();
            foreach (var user in UserAccounts.SelectedItems)
            {
                SelectedUsers.Add((UserAccount)user);
            }
            Close();
        }

        /// <summary>
        /// Cancel selected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // After Cancel, SelectedUsers stays null and DialogResult is not true.
            Close();
        }

        /// <summary>
        /// Set security group of user dialog
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetSecurityGroup_Click(object sender, RoutedEventArgs e)
        {
            UsersGroupsDialog dlg = new UsersGroupsDialog(SelectedUser.ID, _app);
            dlg.Owner = this;
            dlg.ShowDialog();
        }

        /// <summary>
        /// Import Users
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Import_Click(object sender, RoutedEventArgs e)
        {
            ImportUsersDialog dlg = new ImportUsersDialog(_app);
            dlg.Owner = this;
            dlg.ShowDialog();
        }

        /// <summary>
        /// Help
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Help_Click(Object sender, EventArgs e)
        {
            // EnsureHandle creates the native window handle if none exists yet, so help always
            // gets a valid owner handle.
            WindowInteropHelper h = new WindowInteropHelper(this);
            h.EnsureHandle();
            _app.ShowHelp(h.Handle, _helpTopicId);
        }
    }
}
