/*
 * A WPF user control that lists the configured instruments and lets the user add, edit and delete
 * them, test their communication, and pick the frequency reference and its accuracy lookup mode.
 * DataContext is the control itself, so XAML bindings read these properties and refresh only when
 * PropertyChanged is raised. ConfiguredInstruments is rebuilt from InstrumentConfigurationManager
 * on every read, with the filter and sort applied, so actions that change the configuration raise
 * PropertyChanged for it. Add, edit and delete first check whether the configuration file changed
 * outside this control. If it did, they show a message and raise ReloadEvent instead of changing
 * anything.
 */
using Caliburn.Micro;
using Selmetra.Calibration.Communications;
using Selmetra.Calibration.Communications.Helpers;
using Selmetra.Calibration.Metcal.Configuration;
using Selmetra.Calibration.Metcal.Converters;
using Selmetra.Calibration.Metcal.Dialogs;
using Selmetra.Calibration.Metcal.Events;
using Selmetra.Calibration.Metcal.Helpers;
using Selmetra.Calibration.Metcal.Instruments;
using Selmetra.Calibration.Metcal.Instruments.Devices;
using Selmetra.Calibration.Metcal.Instruments.Enums;
using Selmetra.Calibration.Metcal.Instruments.Helpers;
using Metcal.DeviceCommTestWrapper;
using Metcal.i18n;
using MetCalInstrumentLibrary;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;

namespace MetCalOptions
{
    /// <summary>
    /// Interaction logic for ConfiguredInstrumentsControlForIcm.xaml
    /// </summary>
    public partial class ConfiguredInstrumentsControlForIcm : UserControl, IMetCalOptionsControl, IHandle<EventConfigChanged>, IHandle<EventUpdateSimulationMode>, INotifyPropertyChanged
    {
        /// <summary>
        /// Background for the lookup mode box while the mode is empty; ValidateLookupModeSetting
        /// switches between this and white.
        /// </summary>
        private readonly Brush _lightRedBrush = new SolidColorBrush(Color.FromRgb(255, 220, 220));

        /// <summary>
        /// Backs ErrorMessage; the property returns whatever this builder holds at the time it is
        /// read.
        /// </summary>
        private StringBuilder _errMsg = new StringBuilder();

        private bool _controlsEnabled = true;

        private bool _addEnabled = true;

        private bool _deleteEnabled = false;

        private bool _editEnabled = false;

        private bool _checkCommEnabled = false;

        /// <summary>
        /// Simulation mode is false until the bool constructor reads it or an
        /// EventUpdateSimulationMode message arrives. It blocks the communication test while set.
        /// </summary>
        private bool _simulationMode = false;

        /// <summary>
        /// Cached by InstrumentList_SelectionChanged so that the simulation mode handler can
        /// recompute CheckCommEnabled without the selection.
        /// </summary>
        private bool _testableDevice = false;

        private i18nAppendColonAndBlank _appendColonAndBlank = new i18nAppendColonAndBlank();

        private Brush _lookupModeBackground = Brushes.White;

        private string _filterText = string.Empty;

        private bool _isDescending = false;

        /// <summary>
        /// The order of these labels must match the SortBySelectedIndex cases in
        /// ConfiguredInstruments: 0 name, 1 interface, 2 asset number. Colons are stripped from the
        /// asset number label.
        /// </summary>
        private readonly ObservableCollection<string> _sortByItems = new ObservableCollection<string>
        {
            L.Instance.__("Name"),
            L.Instance.__("Interface"),
            L.Instance.__("M_CE_SC_ASSET_NUMBER").Replace(":", string.Empty)
        };

        private int _sortBySelectedIndex = 0;

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler ReloadEvent;

        private void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public ConfiguredInstrumentsControlForIcm()
        {
            // This is set before InitializeComponent so that bindings created from the XAML
            // resolve against this control.
            DataContext = this;
            InitializeComponent();

            // Outside the test environment the control subscribes to both sources of configuration
            // change. Inside it, no handlers are attached.
            if (!CommonTools.IsInTestEnvironment())
            {
                // Listen for changes to the config file from the ih file viewer
                Zaltevik.GUI.GetCommandRunner()?.Subscribe<EventConfigChanged>(this);

                // Listen for changes to the config file from the Metcal.InstrumentConfiguration.Manager
                InstrumentConfigurationManager.Instance.InstrumentUpdateEvent += Icm_InstrumentUpdateEvent;
            }

            // Each time the control becomes visible, the stored lookup mode is checked again
            // without a message box, so the box background matches the current value.
            IsVisibleChanged += (src, args ) =>
            {
                // Code to execute when this UI element becomes visible
                if (IsVisible)
                {
                    ValidateLookupModeSetting(LookupMode, false);
                }
            };
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so bindings and subscriptions exist
        /// before the enable state and the simulation mode snapshot are applied.
        /// </summary>
        public ConfiguredInstrumentsControlForIcm(bool isEnabled): this()
        {
            ControlEnabled = isEnabled;
            _simulationMode = CommunicationManager.Instance.SimulationMode;
        }

        #region Properties

        public string FilterText
        {
            get
            {
                return _filterText;
            }
            set
            {
                // Raises the change for ConfiguredInstruments rather than for FilterText, so the
                // bound list re-runs the filter on each edit.
                _filterText = value;
                NotifyPropertyChanged("ConfiguredInstruments");
            }
        }

        public bool ControlEnabled
        {
            get { return _controlsEnabled; }
            // The Add, Edit, Delete and CheckComm getters all combine ControlEnabled with their
            // own flag, so all four are re-notified here.
            set { _controlsEnabled = value; NotifyPropertyChanged("ControlEnabled"); NotifyPropertyChanged("AddEnabled"); NotifyPropertyChanged("EditEnabled"); NotifyPropertyChanged("DeleteEnabled"); NotifyPropertyChanged("CheckCommEnabled"); }
        }

        public bool AddEnabled
        {
            get { return ControlEnabled && _addEnabled; }
            set { _addEnabled = value; NotifyPropertyChanged("AddEnabled"); }
        }

        public bool EditEnabled
        {
            get { return ControlEnabled && _editEnabled; }
            set { _editEnabled = value; NotifyPropertyChanged("EditEnabled"); }
        }

        public bool DeleteEnabled
        {
            get { return ControlEnabled && _deleteEnabled; }
            set { _deleteEnabled = value; NotifyPropertyChanged("DeleteEnabled"); }
        }

        public bool CheckCommEnabled
        {
            get { return ControlEnabled && _checkCommEnabled; }
            set { _checkCommEnabled = value; NotifyPropertyChanged("CheckCommEnabled"); }
        }

        public string ErrorMessage
        {
            get
            {
                return _errMsg.ToString();
            }
        }

        /// <summary>
        /// While a temporary configuration is in use the list is an empty ordered sequence.
        /// Otherwise devices pass DeviceContainsFilterText and are ordered by the selected key,
        /// ascending unless IsDescending. Interface ordering uses the localized interface string,
        /// so its order can differ between languages.
        /// </summary>
        public IOrderedEnumerable<Device> ConfiguredInstruments
        {
            get
            {
                if (InstrumentConfigurationManager.Instance.UsingTemporaryConfiguration)
                {
                    return (new List<Device>()).OrderBy(x => x);
                }
                else
                {
                    switch (SortBySelectedIndex)
                    {
                        case 1: // interface
                            if (!_isDescending) return InstrumentConfigurationManager.Instance.GetConfiguredDevices(false).Where(dev => DeviceContainsFilterText(dev as Device, FilterText))
                                                                                                                          .OrderBy(x => L.Instance.__(x.InterfaceSettings.ToInterfaceString()));
                            return InstrumentConfigurationManager.Instance.GetConfiguredDevices(false).Where(dev => DeviceContainsFilterText(dev as Device, FilterText))
                                                                                                       .OrderByDescending(x => L.Instance.__(x.InterfaceSettings.ToInterfaceString()));
                        case 2: // Asset Number
                            if (!_isDescending) return InstrumentConfigurationManager.Instance.GetConfiguredDevices(false).Where(dev => DeviceContainsFilterText(dev as Device, FilterText))
                                                                                                                          .OrderBy(x => x.AssetNumber);
                            return InstrumentConfigurationManager.Instance.GetConfiguredDevices(false).Where(dev => DeviceContainsFilterText(dev as Device, FilterText))
                                                                                          .OrderByDescending(x => x.AssetNumber);
                        default: // Name
                            if (!_isDescending) return InstrumentConfigurationManager.Instance.GetConfiguredDevices(false).Where(dev => DeviceContainsFilterText(dev as Device, FilterText))
                                                                                                                          .OrderBy(x => x.Name);
                            return InstrumentConfigurationManager.Instance.GetConfiguredDevices(false).Where(dev => DeviceContainsFilterText(dev as Device, FilterText))
                                                                                                       .OrderByDescending(x => x.Name);
                    }
                }
            }
        }

        public List<Device> FrequencyReferences
        {
            get
            {
                // need the list to start with a blank line.  Ideally we would send a string[], but that caused issues with the Customized list dialog (frequency references dialog in this case)
                List<Device> ret = InstrumentConfigurationManager.Instance.GetFrequencyReferenceDevices().OrderBy(x => x.Name).ToList();
                ret.Insert(0, new Device { Name = string.Empty });
                return ret;
            }
        }

        public string InstrumentCountText
        {
            get
            {
                // The converter supplies the localized "Count" label. The number is the length of
                // the filtered list, so with 12 devices of which 5 match the filter it shows the
                // label followed by [5].
                string countStr = _appendColonAndBlank.Convert(null, null, "Count", null) as string;
                return string.Format("{0} [{1}]", countStr, ConfiguredInstruments.Count());
            }
        }

        public Device SelectedFrequencyReference
        {
            get { return InstrumentConfigurationManager.Instance.GetFrequencyReference(); }
            set
            {
                // A null selection is ignored, so clearing the selection in the UI never clears
                // the stored frequency reference.
                if (value == null) { return; }

                InstrumentConfigurationManager.Instance.SetFrequencyReference(value, true);
                NotifyPropertyChanged(nameof(SelectedFrequencyReference));
            }
        }

        public int LookupModeMaxLength
        { get { return 256; } }

        public string LookupMode
        {
            get
            {
                return InstrumentConfigurationManager.Instance.GetFrequencyReferenceAccuracyLookupMode();
            }
            set
            {
                // The trimmed text is what gets stored. The value passed to the validation below
                // is the untrimmed one, and the box turns red with a message when it is empty.
                InstrumentConfigurationManager.Instance.SetFrequencyReferenceAccuracyLookupMode(value.Trim(), true);
                NotifyPropertyChanged(nameof(LookupMode));

                ValidateLookupModeSetting(value, true);
            }
        }

        public Brush LookupModeBackground
        {
            get { return _lookupModeBackground; }
            set { _lookupModeBackground = value; NotifyPropertyChanged("LookupModeBackground"); }
        }

        public ObservableCollection<string> SortByItems { get { return _sortByItems; } }

        public bool IsDescending
        {
            get { return _isDescending; }
            // Changing direction or sort key re-notifies ConfiguredInstruments, because that
            // getter reads both values.
            set { _isDescending = value; NotifyPropertyChanged("IsDescending"); NotifyPropertyChanged(nameof(ConfiguredInstruments)); }
        }

        public int SortBySelectedIndex
        {
            get { return _sortBySelectedIndex; }
            set { _sortBySelectedIndex = value; NotifyPropertyChanged("SortBySelectedIndex"); NotifyPropertyChanged(nameof(ConfiguredInstruments)); }
        }

        private IDevice _selectedDevice;

        public IDevice SelectedDevice
        {
            get { return _selectedDevice; }
            // Delete is enabled whenever anything is selected. Edit and the communication test are
            // governed by InstrumentList_SelectionChanged instead.
            set { _selectedDevice = value; DeleteEnabled = value != null; NotifyPropertyChanged("SelectedDevice"); }
        }

        #endregion

        #region IMetCalOptionsControl Implementation

        // No validation needed, as instruments are validated when they are added
        public bool DoValidation()
        {
            return true;
        }

        public void DoRestoreAfterDiscard() { }

        #endregion

        #region IHandle<EventConfigChanged> Implementation

        public void Handle(EventConfigChanged message)
        {
            // Update Instrument Configuration Manager
            if (message != null)
            {
                // Any change other than None marks the configuration file of the current
                // application as changed. The add, edit and delete paths check
                // ConfigurationFileChanged before they act.
                if (message.ConfigChangeInformation != configChangedInfo.None)
                {
                    MetcalConfigurationManager.Instance.SetConfigurationFileChanged(CommonTools.CurrentAppName);
                }
            }
        }
        #endregion

        private bool DeviceContainsFilterText(Device device, string filterText)
        {
            // This is a case-insensitive substring match on the name, the asset number or any
            // alias. An empty filter matches every device, because every string contains the empty
            // string. A filter of "34" would match the name "Meter 3458A" or an alias such as
            // "DMM-34".
            return device.Name.ToLower().Contains(filterText.ToLower()) ||
                device.AssetNumber.ToLower().Contains(filterText.ToLower()) ||
                device.Aliases.Where(z => z.ToLower().Contains(filterText.ToLower())).ToList().Count > 0;
        }

        private void Icm_InstrumentUpdateEvent(object sender, EventArgs e)
        {
            // Bindings are refreshed only when the manager raises the event with null arguments;
            // any other arguments are ignored here.
            if (e == null)
            {
                NotifyPropertyChanged(nameof(ConfiguredInstruments));
                NotifyPropertyChanged(nameof(SelectedDevice));
                NotifyPropertyChanged(nameof(LookupMode));
                
                NotifyPropertyChanged(nameof(FrequencyReferences));
                NotifyPropertyChanged(nameof(SelectedFrequencyReference));
            }
        }

        private void RaiseEvent_ReloadChanges(OptionsReload e)
        {
            ReloadEvent?.Invoke(this, e);
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            // check to see if file externally changed
            if ( MetcalConfigurationManager.Instance.ConfigurationFileChanged( CommonTools.CurrentAppName ) )
            {
                MCMessageBox.ShowDialog( "refresh_config_disregard" );
                RaiseEvent_ReloadChanges( new OptionsReload() );
                return;
            }

            // set up the list of device names, update the list of submenus
            Zaltevik.Instruments.SetupAvailableInstrumentList();
            AddInstrumentDialog dlg = new AddInstrumentDialog();
            dlg.SetInstrumentList(Zaltevik.AvailableInstruments.GetAllAvailableInstruments(), true);
            dlg.AddInstrumentSubList(GetAllSublists());
            dlg.ShowDialog();

            // if the user selected a device, process it
            string instrumentToAdd = dlg.SelectedInstrumentName;
            if (!dlg.CancelWasClicked)
            {
                // does the device have a submenu, if not, handle the specifc devices or show an error
                if (IsSubListGroup(instrumentToAdd))
                {
                    // check if the user can add another module
                    if (!OkToAddModule(instrumentToAdd)) return ;

                    // create the sub list dialog
                    List<string> availableDevices = GetSubInstrumentList(instrumentToAdd);
                    AddInstrumentDialog dlgSR = new AddInstrumentDialog();
                    dlgSR.SetInstrumentList(availableDevices, false);
                    // The owner is the window containing this control, so the sub-list dialog
                    // stays on top of it.
                    dlgSR.Owner = Window.GetWindow(Parent);
                    dlgSR.ShowDialog();
                }
                else if (!dlg.Handled)
                {
                    // dialog not created, show a message
                    MCMessageBox.ShowErrorDialog("NO_CONFIG_DIALOG_DEFINED_MESSAGE");
                }
                // Only the count text is re-notified after adding.
                NotifyPropertyChanged(nameof(InstrumentCountText));
            }
        }

        // if the user selected a generic module (i.e. Selmetra 525A Pressure Module, Selmetra 700 Pressure Module), we must make sure that
        // they are able to add a module
        private bool OkToAddModule(string instrumentGroup)
        {
            // Only the two pressure module groups are gated. Every other group name passes
            // unchanged with true.
            bool AddOk = true;

            if (instrumentGroup.Equals("Selmetra 525A Pressure Module..."))
            {
                AddOk = Zaltevik.Instruments.IsOKToAdd525PressureModule();
            }
            else if (instrumentGroup.Equals("Selmetra 700 Pressure Module..."))
            {
                AddOk = Zaltevik.Instruments.IsOKToAdd700PressureModule();
            }
            return AddOk;
        }

        private bool IsSubListGroup(string instrumentName)
        {
            // Null or empty names, such as a dialog closed without a selection, are never treated
            // as groups.
            if (string.IsNullOrEmpty(instrumentName)) return false;

            // These seven names must stay the same as the cases in GetSubInstrumentList and the
            // calls in GetAllSublists. A group added to only one place would show no sub-list or
            // have none to show.
            if (instrumentName.Equals("Selmetra 525A Pressure Module...") ||
                instrumentName.Equals("Selmetra 700 Pressure Module...") ||
                instrumentName.Equals("Selmetra 742A Std Resistor...") ||
                instrumentName.Equals("Selmetra A40/A40A Shunt...") ||
                instrumentName.Equals("Selmetra A40B Shunt...") ||
                instrumentName.Equals("Selmetra A55 Thermal Converter...") ||
                instrumentName.Equals("Hart 512x RTD Simulator..."))
            {
                return true;
            }

            return false;
        }

        private List<string> GetAllSublists()
        {
            // sublist instruments
            return (GetSubInstrumentList("Selmetra 525A Pressure Module...").Concat(
                                  GetSubInstrumentList("Selmetra 700 Pressure Module..."))).ToList().
                                  Concat(GetSubInstrumentList("Selmetra 742A Std Resistor...")).ToList().
                                  Concat(GetSubInstrumentList("Selmetra A40/A40A Shunt...")).ToList().
                                  Concat(GetSubInstrumentList("Selmetra A40B Shunt...")).ToList().
                                  Concat(GetSubInstrumentList("Selmetra A55 Thermal Converter...")).ToList().
                                  Concat(GetSubInstrumentList("Hart 512x RTD Simulator...")).ToList();
        }

        // returns the sublist/submenu list
        private List<string> GetSubInstrumentList(string subListGroup)
        {
            List<string> subList = new List<string>();

            // A name that matches no case returns the empty list created above, never null.
            switch (subListGroup)
            {
                case "Selmetra 525A Pressure Module...":
                    subList = Zaltevik.SubListInstruments.GetAll525PressureModules();
                    break;

                case "Selmetra 700 Pressure Module...":
                    subList = Zaltevik.SubListInstruments.GetAll700PressureModules();
                    break;

                case "Selmetra 742A Std Resistor...":
                    subList = Zaltevik.SubListInstruments.GetAll742StdResistors();
                    break;

                case "Selmetra A40/A40A Shunt...":
                    subList = Zaltevik.SubListInstruments.GetAllA40Shunts();
                    break;

                case "Selmetra A40B Shunt...":
                    subList = Zaltevik.SubListInstruments.GetAllA40BShunts();
                    break;

                case "Selmetra A55 Thermal Converter...":
                    subList = Zaltevik.SubListInstruments.GetAllA55ThermalConverters();
                    break;

                case "Hart 512x RTD Simulator...":
                    subList = Zaltevik.SubListInstruments.GetAll512xRtdSimulators();
                    break;
            }

            return subList;
        }

        private void DeleteInstruments()
        {
            // DeleteEnabled follows SelectedDevice, so with nothing selected the user is prompted
            // to select an item.
            if (DeleteEnabled)
            {
                // check to see if file externally changed
                if (MetcalConfigurationManager.Instance.ConfigurationFileChanged(CommonTools.CurrentAppName))
                {
                    MCMessageBox.ShowDialog("refresh_config_disregard");
                    RaiseEvent_ReloadChanges(new OptionsReload());
                }
                else
                { 
                    if (InstrumentList.SelectedItems.Count > 0)
                    {
                        int i = 0;
                        string item;
                        StringBuilder instrumentsNotDeleted = new StringBuilder();

                        // The confirmation names the device when one item is selected and uses a
                        // generic question for several. Answering No ends the method before any
                        // deletion or refresh.
                        if (InstrumentList.SelectedItems.Count > 1)
                        {
                            item = L.Instance.__("DELETE_SELECTED_INSTRUMENTS");
                        }
                        else
                        {
                            item = L.Instance.__("Delete") + " " + (InstrumentList.SelectedItems[i] as Device).Name + "?";
                        }

                        if (MCMessageBox.ShowDialog(item, L.Instance.__("Confirm"), MBImage.Question, MBButton.YesNo, MBButton.No) == MBButton.No) { return; }

                        // The index advances only when a delete fails. After a success the same
                        // index is read again, so the loop moves on only as the selected items
                        // change. Failed devices are skipped by the index and collected by name.
                        while (InstrumentList.SelectedItems.Count > 0 && i < InstrumentList.SelectedItems.Count)
                        {
                            Device device = (InstrumentList.SelectedItems[i] as Device);

                            if (!Zaltevik.Instruments.DeleteInstrumentForIcm(device))
                            {
                                instrumentsNotDeleted.AppendLine(device.Name);
                                i++;
                            }
                        }

                        // The names that could not be deleted are shown after a localized header,
                        // one per line.
                        if (instrumentsNotDeleted.ToString().Length > 0)
                        {
                            instrumentsNotDeleted.Insert(0, L.Instance.__("INSTRUMENTS_NOT_DELETED") + ":" + Environment.NewLine);
                            MCMessageBox.ShowDialog(instrumentsNotDeleted.ToString(), L.Instance.__("Confirm"), MBImage.Information, MBButton.OK);
                        }
                    }
                }

                // These refreshes run after any path inside the DeleteEnabled branch, including
                // the reload path and an empty selection, because deletion can remove the chosen
                // frequency reference.
                NotifyPropertyChanged(nameof(ConfiguredInstruments));
                NotifyPropertyChanged(nameof(FrequencyReferences));
                NotifyPropertyChanged(nameof(SelectedFrequencyReference));
                NotifyPropertyChanged(nameof(InstrumentCountText));
            }
            else
            {
                MCMessageBox.ShowDialog("SELECT_AN_ITEM");
            }
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            DeleteInstruments();
        }

        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            Edit();
        }
        private void Edit()
        {
            // check to see if file externally changed
            if (MetcalConfigurationManager.Instance.ConfigurationFileChanged(CommonTools.CurrentAppName))
            {
                MCMessageBox.ShowDialog("refresh_config_disregard");
                RaiseEvent_ReloadChanges(new OptionsReload());
            }
            else if (SelectedDevice != null)
            {
                // Manual devices are flagged to the viewer through the third argument. The list is
                // re-notified afterwards so that edited names and sort keys show.
                Device device = SelectedDevice as Device;
                InstrumentViewer.ShowDialogForIcm(device.Name, true, device.DeviceType == DeviceType.Manual, device);
                NotifyPropertyChanged(nameof(ConfiguredInstruments));
            }
            else
            {
                MCMessageBox.ShowDialog("SELECT_AN_ITEM");
            }
        }

        private IntPtr GetMainWindowHandle()
        {
            // Returns IntPtr.Zero when the control has no parent window yet; that value is then
            // passed on to InitializeInstruments.
            IntPtr hwnd = IntPtr.Zero;
            Window mainWindow = GetMainWindow();
            if (mainWindow != null)
            {
                hwnd = new WindowInteropHelper(mainWindow).Handle;
            }

            return hwnd;
        }

        private Window GetMainWindow()
        {
            Window win = null;
            if (Parent != null)
            {
                win = Window.GetWindow(Parent);
            }
            return win;
        }
            
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (!CommonTools.IsInTestEnvironment())
            {
                // Instruments are initialized with the handle of the hosting window once the
                // control is loaded, and never in the test environment.
                Zaltevik.Instruments.InitializeInstruments(GetMainWindowHandle());
            }
        }

        private void InstrumentList_OnMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Empty parts of the list inherit this control as their DataContext, so a double-click
            // there is ignored. Only clicks on an item's content, which carries a device, open the
            // editor.
            var dc = (e.OriginalSource as FrameworkElement)?.DataContext;
            if (EditEnabled && dc != null && dc != DataContext)
            {
                Edit();
            }
        }

        private void ValidateLookupModeSetting(string value, bool showMessage)
        {
            // With showMessage false, an empty mode only turns the box red; with it true, the user
            // is also told that a mode string is needed.
            if (string.IsNullOrEmpty(value))
            {
                if (showMessage)
                {
                    MCMessageBox.ShowDialog(L.Instance.__("E_CE_NO_MODE_STRING"));
                }
                LookupModeBackground = _lightRedBrush;
            }
            else
            {
                LookupModeBackground = Brushes.White;
            }
        }

        private void Expander_OnExpanded(object sender, RoutedEventArgs e)
        {
            SelectOwningDevice(sender);
        }

        private void Expander_OnMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            SelectOwningDevice(sender);
        }

        private void SelectOwningDevice(object control)
        {
            DependencyObject obj = (DependencyObject) control;
            // Walks up the visual tree from the expander to its enclosing ListBoxItem. This way,
            // expanding or clicking inside an item selects that item. If no ListBoxItem is found,
            // the selection is left unchanged.
            while (!(obj is ListBoxItem) && obj != null)
                obj = System.Windows.Media.VisualTreeHelper.GetParent(obj);

            if (obj != null)
                SelectedDevice = (obj as ListBoxItem)?.Content as IDevice;
        }

        private void InstrumentList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Edit is allowed only for a single selection. With two items selected, EditEnabled is
            // false, and CheckCommEnabled is false as well.
            EditEnabled = InstrumentList.SelectedItems.Count == 1;
            DeviceCode code = InstrumentList.SelectedItem != null ? (InstrumentList.SelectedItem as Device).DeviceCode : DeviceCode.None;
            // A device counts as testable only when its code is not None and
            // DeviceHelper.IsTestable accepts it. With no selected item the code is None.
            _testableDevice = (code != DeviceCode.None) && (DeviceHelper.IsTestable(code));
            CheckCommEnabled = EditEnabled && _testableDevice && !_simulationMode;
        }

        private void ExpandList_Click(object sender, RoutedEventArgs e)
        {
            SetAllExpanderStates(true);
        }

        private void CollapseList_Click(object sender, RoutedEventArgs e)
        {
            SetAllExpanderStates(false);
        }

        private void SetAllExpanderStates(bool isExpanded)
        {
            // Only devices that pass the current filter are changed, because the filtered, sorted
            // list is iterated. Hidden devices keep their state.
            foreach (Device device in ConfiguredInstruments)
            {
                device.Expanded = isExpanded;               
            }

            NotifyPropertyChanged(nameof(ConfiguredInstruments));
        }

        private void btnTestComms_Click(object sender, RoutedEventArgs e)
        {
            ManagedAddr addr = new ManagedAddr();
            Device device = SelectedDevice as Device;
            addr.deviceName = device.Name;
            // The code is looked up by device name through Zaltevik.Instruments rather than taken
            // from device.DeviceCode.
            addr.deviceCode = (short)Zaltevik.Instruments.GetDeviceCode(device.Name);

            // A device without interface settings cannot be addressed. It is logged and the user
            // is shown the unknown device message.
            if (device.InterfaceSettings == null)
            {
                MCLogger.Log($"btnTestComms_Click: invalid communication (device.InterfaceSettings is Null (manual device?)) interface (Device Name:{device.Name}  Device Code:{device.DeviceCode}");
                MCMessageBox.ShowDialog(LabelNames.M_MISSING_INSTR_UNKNOWN_DEV);
                return;
            }

            addr.dev_interface = (short)device.InterfaceSettings.InterfaceType;

            // GPIB devices supply board, primary and secondary address, each cast to byte. Serial
            // devices supply a port number converted from the port name. Any other interface type
            // is logged and rejected before a test is attempted.
            var gpibSettings = device.InterfaceSettings as Selmetra.Communications.Settings.GpibSettings;
            if (gpibSettings != null)
            {
                addr.boardNum = (byte)gpibSettings.BoardNumber;
                addr.primaryAddress = (byte)gpibSettings.PrimaryAddress;
                addr.secondaryAddress = (byte)gpibSettings.SecondaryAddress;
            }
            else
            {
                var serialSettings = device.InterfaceSettings as Selmetra.Communications.Settings.SerialSettings;
                if (serialSettings != null)
                {
                    addr.commSerialPort = (short)serialSettings.SerialPort.GetMetcalSerialPortFromPortName();
                }
                else
                {
                    MCLogger.Log($"btnTestComms_Click: invalid communication interface (Device Name:{device.Name}  Device Code:{device.DeviceCode}");
                    MCMessageBox.ShowDialog(LabelNames.M_MISSING_INSTR_UNKNOWN_DEV);
                    return;
                }
            }

            DeviceCommTestWrapper deviceCommTestWrapper = new DeviceCommTestWrapper();
            // The wrapper reports a single pass or fail, which is shown as a localized CHECK
            // result with an information or error icon.
            if (deviceCommTestWrapper.TestDeviceCommunication(addr))
            {
                MCMessageBox.ShowDialog($"{L.Instance.__("CHECK")}: {L.Instance.__(LabelNames.M_PASS)}", MBImage.Information);
            }
            else
            {
                MCMessageBox.ShowDialog($"{L.Instance.__("CHECK")}: {L.Instance.__(LabelNames.M_FAIL)}", MBImage.Error);
            }
        }

        public void Handle(EventUpdateSimulationMode message)
        {
            _simulationMode = (bool)message?.IsSimulationMode;
            // Uses the same rule as InstrumentList_SelectionChanged, so a change of simulation
            // mode updates the button without a change of selection.
            CheckCommEnabled = EditEnabled && _testableDevice && !_simulationMode;
        }
    }
}
