/*
 * Lets the user switch a security group's permissions on or off, and writes back only the ones
 * that changed. The constructor loads the group's permissions from IRunTimeApp, keeps a separate
 * copy of each item's starting state, and binds the live list to the grid. The checkbox handlers
 * edit the live items and keep the select-all box in step with them. Save compares the live list
 * with the copy index by index, then closes the window.
 */
using Selmetra.Calibration.Metcal.Converters;
using Selmetra.Calibration.Metcal.Helpers;
using Selmetra.Calibration.Metcal.Interfaces;
using Metcal.i18n;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Interop;

namespace Selmetra.Calibration.Metcal.Dialogs
{
    /// <summary>
    /// Interaction logic for ManageGroupPermissions.xaml
    /// </summary>
    public partial class ManageGroupPermissionsDialog : Window, INotifyPropertyChanged
    {
        #region Binding
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
        private const int _helpTopicId = 4535;
        private readonly IRunTimeApp _app;
        /// <summary>
        /// Live items bound to the grid; the checkbox handlers and select-all change their IsActive
        /// directly.
        /// </summary>
        private List<SecurityPermissionItem> _allPermissionsForGroup;
		/// <summary>
		/// Snapshot made of new SecurityPermissionItem objects, so grid edits leave it at the
		/// loaded values; Save needs it in the same order and of the same length as the live list.
		/// </summary>
		private List<SecurityPermissionItem> _allPermissionsForGroupOriginal;
		private readonly i18nAllCaps _allCaps = new i18nAllCaps();

		public ManageGroupPermissionsDialog(IRunTimeApp app, string groupName, Guid groupID)
        {
            _app = app;
            InitializeComponent();
            Title = L.Instance.__("SECURITY_GROUP_PERMISSIONS");
            DataContext = this;
            // GroupID must be set before LoadPermissionsForGroup, which reads it to fetch the
            // permissions.
            GroupName = groupName;
            GroupID = groupID;
            LoadPermissionsForGroup();
            // All returns true on an empty list, so a group with no permissions starts with
            // select-all checked.
            if (SecurityPermissions.Items.Cast<SecurityPermissionItem>().All(x => x.IsActive))
            {
                SelectAllIsChecked = true;
            }
            // Runs on every activation, not only the first, so both WindowHelper calls repeat each
            // time the window regains focus.
            Activated += (object source, EventArgs args) =>
            {
                WindowHelper.BringToTop(this);
                WindowHelper.RemoveControlBox(this);
            };
        }
        private bool _selectAllIsChecked = false;
        public bool SelectAllIsChecked
        {
            get
            {
                return _selectAllIsChecked;
            }
            set
            {
                _selectAllIsChecked = value;
                NotifyPropertyChanged(nameof(SelectAllIsChecked));
            }
        }

        public string GroupName { get; set; }
        public Guid GroupID { get; set; }

        public string GridColPermissionHeader
        {
            get
            {
                // The localized text goes in as the converter's third argument with the other
                // arguments null, and the result is cast to string.
                return (string)_allCaps.Convert(null, null, L.Instance.__("PERMISSION"), null);
            }
        }


		private void CopyOriginalPermissions()
		{
			_allPermissionsForGroupOriginal = new List<SecurityPermissionItem>();
			foreach (var permission in _allPermissionsForGroup)
			{
				_allPermissionsForGroupOriginal.Add(new SecurityPermissionItem()
				{
					ID = permission.ID,
					Permission = permission.Permission,
					IsActive = permission.IsActive
				});
			}
		}

		private void LoadPermissionsForGroup()
        {
            _allPermissionsForGroup = _app.GetAllPermissionsForGroup(GroupID);
            // The snapshot is taken before the list is bound to the grid, so it holds the values
            // as loaded, before any user edit.
            CopyOriginalPermissions();
            SecurityPermissions.ItemsSource = _allPermissionsForGroup;
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            // Example: if item 2 went from inactive to active and item 5 from active to inactive,
            // exactly two SetPermissionForGroup calls are made; an item toggled and toggled back
            // makes none.
            for (int i = 0; i < _allPermissionsForGroup.Count; i++)
            {
                if (_allPermissionsForGroup[i].IsActive != _allPermissionsForGroupOriginal[i].IsActive)
                {
                    _app.SetPermissionForGroup(GroupID, _allPermissionsForGroup[i].ID, _allPermissionsForGroup[i].IsActive);
                }
            }
            // Closes without setting DialogResult, whether or not anything was written.
            Close();
        }

        /// <summary>
        /// Acts on the row whose checkbox raised the event.
        /// </summary>
        private void IsActive_Checked(object sender, RoutedEventArgs e)
        {
            // The sender's DataContext is the row's item; a sender without a
            // SecurityPermissionItem context is ignored.
            var permissionItem = (sender as FrameworkElement)?.DataContext as SecurityPermissionItem;
            if (SecurityPermissions != null && permissionItem != null)
            {
                permissionItem.IsActive = true;
                if (SecurityPermissions.Items.Cast<SecurityPermissionItem>().All(x => x.IsActive))
                {
                    SelectAllIsChecked = true;
                }
            }
        }

        private void IsActive_UnChecked(object sender, RoutedEventArgs e)
        {
            var permissionItem = (sender as FrameworkElement)?.DataContext as SecurityPermissionItem;
            if (SecurityPermissions != null && permissionItem != null)
            {
                permissionItem.IsActive = false;
                // Any single inactive item clears select-all, while the checked handler sets it
                // only when every item is active.
                if (SecurityPermissions.Items.Cast<SecurityPermissionItem>().Any(x => !x.IsActive))
                {
                    SelectAllIsChecked = false;
                }
            }
        }

        private void chkSelectAll_Click(object sender, RoutedEventArgs e)
        {
            // Toggles: if at least one item is inactive, all become active; otherwise (all active,
            // or the list is empty) all become inactive. Example: three items with one inactive
            // end with three active and the box checked.
            bool selectAll = SecurityPermissions.Items.Cast<SecurityPermissionItem>().Any(x => !x.IsActive);
            foreach (var item in SecurityPermissions.Items)
            {
                ((SecurityPermissionItem)item).IsActive = selectAll;
            }
            SelectAllIsChecked = selectAll;

            // Marks the routed click as handled so it goes no further up the element tree.
            e.Handled = true;

            // Refreshes the grid's view so every row shows the IsActive value set in the loop.
            SecurityPermissions.Items.Refresh();
        }

        private void Help_Click(object sender, RoutedEventArgs e)
        {
			var windowHelper = new WindowInteropHelper(this);
			 // EnsureHandle creates the window handle if it doesn't exist yet, so ShowHelp
			 // receives a real handle along with help topic 4535.
			 windowHelper.EnsureHandle();
            _app.ShowHelp(windowHelper.Handle, _helpTopicId);
        }
    }
}
