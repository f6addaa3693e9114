/*
 * Dialog for creating or editing a user account. The window binds to wrapper properties that write
 * straight through to the UserAccount it was given, or to a new account with a fresh ID. Each
 * setter marks the dialog dirty when the value differs and announces CanSave and the matching
 * required-field marker. Save is therefore enabled only after a change, and only while first name,
 * last name, user name and password hash are all non-blank. The password is set through a separate
 * prompt and stored only as a hash built with the account ID. Security groups are edited in a
 * child dialog that writes its own changes.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Selmetra.Calibration.Encryption;
using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Helpers;
using Selmetra.Calibration.Metcal.Interfaces;
using Metcal.i18n;

namespace Selmetra.Calibration.Metcal.Dialogs
{
    public partial class UserInfoDialog : Window, INotifyPropertyChanged
    {
        #region Properties
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Edits are applied to this object as they happen, so a caller that passed an account sees
        /// the changes even when the dialog is closed with Cancel.
        /// </summary>
        public UserAccount User { get; private set; }

        /// <summary>
        /// Required-field marker, shown while the field is blank or whitespace and hidden once it
        /// has text; the other name markers follow the same rule.
        /// </summary>
        public Visibility FirstNameStarVisibility
        {
            get
            {
                if (string.IsNullOrWhiteSpace(FirstName))
                {
                    return Visibility.Visible;
                }

                return Visibility.Hidden;
            }
        }

        public Visibility LastNameStarVisibility
        {
            get
            {
                if (string.IsNullOrWhiteSpace(LastName))
                {
                    return Visibility.Visible;
                }

                return Visibility.Hidden;
            }
        }

        public Visibility UserNameStarVisibility
        {
            get
            {
                if (string.IsNullOrWhiteSpace(UserName))
                {
                    return Visibility.Visible;
                }

                return Visibility.Hidden;
            }
        }

        /// <summary>
        /// Reads the stored hash because the password itself is never kept. PasswordChange_Click
        /// announces this marker after storing a new hash.
        /// </summary>
        public Visibility PasswordStarVisibility
        {
            get
            {
                if (string.IsNullOrWhiteSpace(User.PasswordHash))
                {
                    return Visibility.Visible;
                }

                return Visibility.Hidden;
            }
        }

        /// <summary>
        /// Set once from the isEditing constructor argument and never announced as changed, so it
        /// stays fixed for the dialog's lifetime.
        /// </summary>
        public bool CanSetSecurityGroups { get; private set; }

        public bool CanSave
        {
            get
            {
                return _isDirty && !(string.IsNullOrWhiteSpace(User.FirstName) || string.IsNullOrWhiteSpace(User.LastName) ||
                    string.IsNullOrWhiteSpace(User.UserName) || string.IsNullOrWhiteSpace(User.PasswordHash));
            }
        }

        /// <summary>
        /// Reserved accounts keep their user name fixed, and Save_Click also skips the user-name
        /// check for them.
        /// </summary>
        public bool CanEditUserName
        {
            get
            {
                return !_isAdminUser;
            }
        }

        public bool Active
        {
            get
            {
                return User.Active;
            }
            set
            {
                // The OR-assignment keeps the dialog dirty once any change is made. Setting Active
                // from true to false and back to true still leaves _isDirty true and Save enabled.
                _isDirty |= value != User.Active;
                User.Active = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(CanSave));
            }
        }

        public string FirstName
        {
            get
            {
                return User.FirstName;
            }
            set
            {
                _isDirty |= value != User.FirstName;
                User.FirstName = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(CanSave));
                NotifyPropertyChanged(nameof(FirstNameStarVisibility));
            }
        }

        public string LastName
        {
            get
            {
                return User.LastName;
            }
            set
            {
                _isDirty |= value != User.LastName;
                User.LastName = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(CanSave));
                NotifyPropertyChanged(nameof(LastNameStarVisibility));
            }
        }

        public string UserName
        {
            get
            {
                return User.UserName;
            }
            set
            {
                _isDirty |= value != User.UserName;
                User.UserName = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(CanSave));
                NotifyPropertyChanged(nameof(UserNameStarVisibility));
            }
        }

        public string LastLoginDate
        {
            get
            {
                // MinValue marks an account with no recorded login and is shown as a dash
                // placeholder. Other values are stored as UTC and are formatted with the current
                // culture's general date/time pattern after conversion to local time.
                if (User.LastLoginUTC != DateTime.MinValue)
                {
                    DateTime dt = User.LastLoginUTC;
                    dt = dt.ToLocalTime(); // Zulu to local
                    return dt.ToString("G");
                }
                else
                {
                    return "--------";
                }
            }
        }
        #endregion Properties


        #region Constructors

        public UserInfoDialog(UserAccount user, IRunTimeApp app, bool isEditing)
        {
            InitializeComponent();
            this.DataContext = this;
            Title = L.Instance.__("User_Information");

            _app = app;

            // A null user creates a new account with a fresh Guid, which also gives
            // GeneratePasswordHash the non-empty ID it requires.
            if (user != null)
            {
                User = user;
            }
            else
            {
                User = new UserAccount();
                User.ID = Guid.NewGuid();
            }

            CanSetSecurityGroups = isEditing;

            // The reserved-name match ignores case under the current culture, so any casing of a
            // reserved name counts as the admin account.
            _isAdminUser = UserAccount.GetReservedUserNames().Any(u => u.Equals(User.UserName, StringComparison.CurrentCultureIgnoreCase));
            // Reset after setup so that opening the dialog alone never enables Save.
            _isDirty = false;

            SetPasswordButtonText();
            FirstNameText.Focus();

            Activated += (source, args) =>
            {
                WindowHelper.BringToTop(this);
                WindowHelper.RemoveControlBox(this);
            };
        }
        #endregion Constructors  

        #region Event Handlers
        private bool _isAdminUser;
        private bool _isDirty;

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            // Reserved accounts bypass the user-name rule. For any other account, a disallowed
            // name shows an error and keeps the dialog open.
            if (!_isAdminUser && !User.IsUserNameAllowed())
            {
                MCMessageBox.ShowErrorDialog("Invalid_UserName");
                return;
            }

            // If IsUserValid fails, nothing is shown and the dialog stays open. DialogResult true
            // is the value ShowDialog returns to the caller.
            if (User.IsUserValid())
            { 
                DialogResult = true;               
                Close();            
            }
        }

        /// <summary>
        /// Returns an empty string instead of a hash when either the ID or the password is missing.
        /// Otherwise the account ID is passed along with the password to HashPassword.
        /// </summary>
        string GeneratePasswordHash(string password, Guid id)
        {
            if (id == Guid.Empty || string.IsNullOrWhiteSpace(password))
            {
                // Something is wrong
                return string.Empty;
            }
            
            return Selmetra.Calibration.Encryption.Encryption.HashPassword(password, id);
        }

        private void PasswordChange_Click(object sender, RoutedEventArgs e)
        {
            // With SAML authentication enabled, a warning is shown first, and the prompt still
            // opens afterwards.
            if (CommonTools.IsMetConnectSamlAuthenticationEnabled)
            {
                MCMessageBox.ShowDialog("CHANGE_PWD_SAML_AUTH_ENABLED_MSG", "WARNING");
            }

            // Masked single-value prompt that accepts 1 to 50 characters. Only the resulting hash
            // is kept, never the entered text.
            GenericDialog dlg = new GenericDialog
            {
                Owner = this,
                IsPassword = true,
                ItemLabelText = L.Instance.__("NEW_PASSWORD"),
                MinLength = 1,  
                MaxLength = 50
            };

            bool? success = dlg.ShowDialog();
            if ((bool)success)
            {
                // Update the user item
                string newPassword = GeneratePasswordHash(dlg.ItemValue, User.ID);
                if (string.IsNullOrWhiteSpace(newPassword))
                {
                    // Something is wrong
                    MCMessageBox.ShowErrorDialog("Password_failed");
                }
                User.PasswordHash = newPassword;
                // Set directly rather than by comparison, since any newly entered password counts
                // as a change.
                _isDirty = true;
                NotifyPropertyChanged(nameof(CanSave));
                NotifyPropertyChanged(nameof(PasswordStarVisibility));
            }

            // Called whatever the prompt returned, so the caption switches from set to change once
            // a hash exists.
            SetPasswordButtonText();
        }

        private void SetPasswordButtonText()
        {
            PasswordChange.Content = (string.IsNullOrWhiteSpace(User.PasswordHash)) ? L.Instance.__("Set_Password") : L.Instance.__("Change_Password");
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void SecurityGroups_Click(object sender, RoutedEventArgs e)
        {
            // The child dialog saves membership changes through _app when its own Save is clicked,
            // independently of this dialog's Save or Cancel.
            UsersGroupsDialog groupsDlg = new UsersGroupsDialog(User.ID, _app);
            groupsDlg.Owner = this;
            groupsDlg.ShowDialog();
        }
        #endregion Event Handlers

        #region Private Properties
        // The application to get group information from
        private IRunTimeApp _app;
        #endregion Private
    }
}
