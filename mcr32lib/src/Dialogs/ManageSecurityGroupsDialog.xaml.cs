using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.ComponentModel;
using System.Windows.Interop;
using Selmetra.Calibration.Metcal.Interfaces;
using Selmetra.Calibration.Metcal.Converters;

namespace Selmetra.Calibration.Metcal.Dialogs
{
    /// <summary>
    /// Interaction logic for ManageSecurityGroupsDialog.xaml
    /// </summary>
    public partial class ManageSecurityGroupsDialog : Window, INotifyPropertyChanged
    {
        private IRunTimeApp _app;
        private List<SecurityGroupItem> _allSecurityGroups;
        private SecurityGroupItem _selectedSecurityGroup;
        private const int _helpTopicId = 4534;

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
        /// Manage Security Groups dialog constructor
        /// </summary>
        /// <param name="app"></param>
        public ManageSecurityGroupsDialog(IRunTimeApp app)
        {
            // _app must be assigned before LoadSecurityGroups, which reads the groups through it.
            _app = app;
            InitializeComponent();
            Title = Zaltevik.i18n.L.Instance.__("MANAGE_SECURITY_GROUPS");
            LoadSecurityGroups();
            // DataContext is set after the first load, so the bindings see the first group already
            // selected when they attach.
            DataContext = this;
        }

        /// <summary>
        /// Can user edit selected security group
        /// </summary>
        public bool CanEditSecurityGroup => _selectedSecurityGroup != null;

        /// <summary>
        /// Can user delete selected security group
        /// </summary>
        public bool CanDeleteSecurityGroup
        {
            get 
            {
                if (_selectedSecurityGroup != null)
                {
                    // The group with this fixed ID can never be deleted. Guid.ToString returns
                    // lowercase hex and the literal is uppercase, so the comparison must ignore
                    // case.
                    return 
                    !(_selectedSecurityGroup.ID.ToString()
                    .Equals(""+ "FD8E1F20-3E2F-4C7D-8D24-965F18A5A3E0"+"", StringComparison.OrdinalIgnoreCase));
                }
                else
                    return false;
            }
        }

        /// <summary>
        /// Can user set permissions of selected security permissions
        /// </summary>
        public bool CanSetPermissions => _selectedSecurityGroup != null;

        /// <summary>
        /// Selected security group item
        /// </summary>
        public SecurityGroupItem SelectedSecurityGroupItem
        {
            get => _selectedSecurityGroup;
            set
            {
                _selectedSecurityGroup = value;
                // The Edit, Delete and Permissions buttons bind to these computed properties, so they have to
                // be re-raised whenever the selection changes.
                NotifyPropertyChanged("SelectedSecurityGroupItem");
                NotifyPropertyChanged("CanEditSecurityGroup");
                NotifyPropertyChanged("CanDeleteSecurityGroup");
                NotifyPropertyChanged("CanSetPermissions");
            }
        }
        /// <summary>
        /// Column header Name
        /// </summary>
        public string GridColNameHeader
        {
            get { return (string)allCaps.Convert(null, null, Zaltevik.i18n.L.Instance.__("Name"), null); }
        }

        /// <summary>
        /// Column header Members
        /// </summary>
        public string GridColMemberHeader
        {
            get { return (string)allCaps.Convert(null, null, Zaltevik.i18n.L.Instance.__("MEMBERS"), null); }
        }

        /// <summary>
        /// Load security groups
        /// </summary>
        private void LoadSecurityGroups()
        {
            // Each reload replaces the list object and rebinds the grid. The selection then moves
            // back to the first group, not the one that was edited.
            _allSecurityGroups = _app.GetAllSecurityGroups(false);
            SecurityGroups.ItemsSource = _allSecurityGroups;
            // On a null or empty result the previous selection is left in place.
            if (_allSecurityGroups != null && _allSecurityGroups.Count > 0)
            {
                SelectedSecurityGroupItem = _allSecurityGroups[0];
            }
        }

        /// <summary>
        /// Row double clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Row_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double-click with nothing selected does nothing.
            if (CanEditSecurityGroup)
            {
                 EditSecurityGroupItem(SelectedSecurityGroupItem);
            }
        }

        /// <summary>
        /// Edits selected security group item
        /// </summary>
        /// <param name="securityGroupItem"></param>
        private void EditSecurityGroupItem(SecurityGroupItem securityGroupItem)
        {
            // Passing true opens the membership dialog for an existing group; the add path passes
            // false. The list reloads afterwards so changed member names appear.
            ManageGroupUsersDialog dlg = new ManageGroupUsersDialog(_app, SelectedSecurityGroupItem.GroupName, SelectedSecurityGroupItem.ID, true);
            dlg.Owner = this;
            dlg.ShowDialog();
            LoadSecurityGroups();
        }

        /// <summary>
        /// Delete selected security group item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeleteSecurityGroup_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is deleted unless the user answers Yes. On failure an error is shown and the
            // list is not reloaded.
            MBButton result = MCMessageBox.ShowDialog("DELETE_SECURITY_GROUP_CONFIRMATION");
            if (result == MBButton.Yes)
            {
                if (_app.DeleteSecurityGroup(SelectedSecurityGroupItem.ID))
                {
                    LoadSecurityGroups();
                }
                else
                {
                    MCMessageBox.ShowErrorDialog("DELETE_SECURITY_GROUP_FAILED");
                }
            }
        }

        /// <summary>
        /// Add security group item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddSecurityGroup_Click(object sender, RoutedEventArgs e)
        {
            GenericDialog dlg = new GenericDialog();
            dlg.Owner = this;
            dlg.ItemLabelText =  Zaltevik.i18n.L.Instance.__("GROUP_NAME");
            // Group names are capped at 50 characters and trimmed before they are stored.
            dlg.MaxLength = 50;
            dlg.Title = Zaltevik.i18n.L.Instance.__("ADD_SECURITY_GROUP");
            if (dlg.ShowDialog() == true)
            {
                // The ID is created here so the same value goes to the store and to the membership
                // dialog.
                Guid newGuid = Guid.NewGuid();
                if (_app.AddSecurityGroup(dlg.ItemValue.Trim(), newGuid))
                {
                    // Membership is only edited, and the list only reloaded, when the group was
                    // actually created.
                    ManageGroupUsersDialog dlg1 = new ManageGroupUsersDialog(_app, dlg.ItemValue.Trim(), newGuid, false);
                    dlg1.Owner = this;
                    dlg1.ShowDialog();
                    LoadSecurityGroups();                    
                }
            }
        }

        /// <summary>
        /// Edit security group item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditSecurityGroup_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedSecurityGroupItem == null)
                return;
            EditSecurityGroupItem(SelectedSecurityGroupItem);
        }

        /// <summary>
        /// Set permissions of selected security group item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetPermissions_Click(object sender, RoutedEventArgs e)
        {
            ManageGroupPermissionsDialog dlg = new ManageGroupPermissionsDialog(_app, SelectedSecurityGroupItem.GroupName, SelectedSecurityGroupItem.ID);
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
