using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Caliburn.Micro;
using Metcal.i18n;
using MetCalConfigurationLib;
using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Configuration;
using Selmetra.Calibration.Metcal.Enums;
using Selmetra.Calibration.Metcal.Events;
using Selmetra.Calibration.Metcal.Helpers;
using Selmetra.Calibration.Metcal.Instruments;

namespace MetCalOptions.ViewModels
{
    /// <summary>
    /// One entry of the options list: its page is made the first time it is shown.
    /// </summary>
    public class OptionItem
    {
        private readonly Func<IMetCalOptionsControl> _create;
        private IMetCalOptionsControl _page;

        public OptionItem(string area, string name, Func<IMetCalOptionsControl> create)
        {
            Area = area;
            Name = name;
            _create = create;
        }

        /// <summary>The fixed name the program selects the entry by (SelectOptionItemArea).</summary>
        public string Area { get; }

        /// <summary>The text shown in the list.</summary>
        public string Name { get; }

        public bool IsCreated => _page != null;

        public IMetCalOptionsControl Page => _page ?? (_page = _create());

        /// <summary>Drops the page, so it is made again (with the settings as they are then) when next shown.</summary>
        public void Reset() => _page = null;

        public override string ToString() => Name;
    }

    /// <summary>
    /// The options dialog (the run time's Configure tab, the editor's options window): a list of
    /// option pages that edit metcal.ini's settings (MetcalConfigurationManager) and the
    /// workstation's instruments. Apply validates every page that was opened and saves the
    /// settings through the configuration manager; Discard reverts them to the file.
    /// </summary>
    public class OptionsDialogViewModel : PropertyChangedBase, IHandle<EventApplyConfigChanges>, IHandle<EventDiscardConfigChanges>
    {
        public const string InstrumentsArea = "Instruments";

        private readonly CommandRunner _runner;
        private readonly MetcalConfigurationManager _mcm = MetcalConfigurationManager.Instance;
        private OptionItem _selectedOptionItem;
        private double _configureListColumnWidth = 200;
        private string _errorMessage = string.Empty;

        public OptionsDialogViewModel(CommandRunner runner, bool isEditor)
        {
            _runner = runner;
            IsEditor = isEditor;
            _runner?.Subscribe(this);
            _mcm.IsUiDirtyChanged += (s, e) => NotifyOfPropertyChange(nameof(IsDirty));

            bool enabled = MetCalConfiguration.GetInstance().IsEnabled(SecurableItem.ConfigureTab);
            var items = new List<OptionItem>
            {
                new OptionItem(InstrumentsArea, L.Instance.__("Instruments"), () => WithReload(new ConfiguredInstrumentsControlForIcm(enabled))),
                new OptionItem("InstrumentConfiguration", L.Instance.__("Instrument Configuration"), () => new InstrumentConfiguration(enabled)),
                new OptionItem("InstrumentControls", L.Instance.__("Instrument Controls"), () => new InstrumentControlsControl(enabled)),
                new OptionItem("RunTimeConfiguration", L.Instance.__("Run Time Configuration"), () => new RunTimeConfigurationControl(enabled)),
                new OptionItem("FilesAndFolders", L.Instance.__("Files and Folders"), () => new FilesAndFoldersControl(enabled)),
                new OptionItem("Metrology", L.Instance.__("Metrology"), () => new MetrologyControl(enabled)),
                new OptionItem("PostTestDialog", L.Instance.__("Post Test Dialog"), () => new PostTestDialogControl(enabled)),
                new OptionItem("Results", L.Instance.__("Results"), () => new ResultsControl(enabled)),
                new OptionItem("Safety", L.Instance.__("Safety"), () => new SafetyControl(enabled)),
                new OptionItem("TempHumidity", L.Instance.__("Temperature/Humidity"), () => new TempHumidityControl(enabled)),
                new OptionItem("DemoMode", L.Instance.__("Demo Mode"), () => new DemoModeControl(enabled)),
                new OptionItem("Workstation", L.Instance.__("Workstation"), () => WithWorkstationChanges(new WorkstationConfigControl(enabled))),
            };
            if (isEditor)
            {
                items.Insert(3, new OptionItem("EditorConfiguration", L.Instance.__("Editor Configuration"), () => new EditorConfigurationControl(enabled)));
            }
            OptionItems = new BindableCollection<OptionItem>(items);
        }

        public bool IsEditor { get; }

        public BindableCollection<OptionItem> OptionItems { get; }

        public OptionItem SelectedOptionItem
        {
            get => _selectedOptionItem;
            set
            {
                _selectedOptionItem = value;
                NotifyOfPropertyChange();
                NotifyOfPropertyChange(nameof(CurrentPage));
            }
        }

        /// <summary>The page of the selected entry (a WPF UserControl).</summary>
        public object CurrentPage => SelectedOptionItem?.Page;

        /// <summary>Width of the options list (kept in the registry by the run time).</summary>
        public double ConfigureListColumnWidth
        {
            get => _configureListColumnWidth;
            set { _configureListColumnWidth = value; NotifyOfPropertyChange(); }
        }

        /// <summary>Whether settings were changed and not yet applied.</summary>
        public bool IsDirty => _mcm.IsUiDirty;

        /// <summary>The validation messages of the last Apply that failed.</summary>
        public string ErrorMessage
        {
            get => _errorMessage;
            private set { _errorMessage = value; NotifyOfPropertyChange(); }
        }

        /// <summary>Selects the entry of the given area; false when there is none.</summary>
        public bool SelectOptionItemArea(string area)
        {
            OptionItem item = OptionItems.FirstOrDefault(o => string.Equals(o.Area, area, StringComparison.OrdinalIgnoreCase));
            if (item != null)
            {
                SelectedOptionItem = item;
            }
            return item != null;
        }

        /// <summary>
        /// Validates every page that was opened and saves the settings to metcal.ini. When another
        /// program changed the file meanwhile, the file is reloaded and nothing is saved.
        /// </summary>
        public bool ApplyChanges()
        {
            if (_mcm.ConfigurationFileChanged(CommonTools.CurrentAppName))
            {
                ShowMessage("refresh_config_disregard");
                Reload();
                return false;
            }

            var errors = new StringBuilder();
            OptionItem firstInvalid = null;
            foreach (OptionItem item in OptionItems.Where(o => o.IsCreated))
            {
                if (!item.Page.DoValidation())
                {
                    errors.AppendLine(item.Page.ErrorMessage);
                    firstInvalid = firstInvalid ?? item;
                }
            }
            ErrorMessage = errors.ToString().Trim();
            if (firstInvalid != null)
            {
                SelectedOptionItem = firstInvalid;
                ShowMessage(ErrorMessage);
                return false;
            }

            if (!_mcm.SaveSettings())
            {
                ErrorMessage = _mcm.MessageQueue?.ToString() ?? string.Empty;
                ShowMessage(ErrorMessage);
                return false;
            }
            // Tells the other program sharing metcal.ini that this one changed it.
            _mcm.SetConfigurationFileChanged(CommonTools.CurrentAppName);
            NotifyOfPropertyChange(nameof(IsDirty));
            return true;
        }

        /// <summary>Reverts the settings to the file and lets every opened page restore itself.</summary>
        public void DiscardChanges()
        {
            _mcm.RevertChanges();
            foreach (OptionItem item in OptionItems.Where(o => o.IsCreated))
            {
                item.Page.DoRestoreAfterDiscard();
            }
            ErrorMessage = string.Empty;
            NotifyOfPropertyChange(nameof(IsDirty));
        }

        /// <summary>OK: apply; the editor's window then closes.</summary>
        public void Ok()
        {
            if (ApplyChanges() && IsEditor)
            {
                _runner?.TriggerEvent(new EventCloseOptionsDialog());
            }
        }

        /// <summary>Cancel: discard; the editor's window then closes.</summary>
        public void Cancel()
        {
            DiscardChanges();
            if (IsEditor)
            {
                _runner?.TriggerEvent(new EventCloseOptionsDialog());
            }
        }

        public void Apply() => ApplyChanges();

        public void Handle(EventApplyConfigChanges message) => ApplyChanges();

        public void Handle(EventDiscardConfigChanges message) => DiscardChanges();

        /// <summary>Reads metcal.ini and the instrument configuration again and rebuilds the pages.</summary>
        private void Reload()
        {
            _mcm.ReloadSettings();
            InstrumentConfigurationManager.Instance.ReloadConfiguration();
            _mcm.SetConfigurationFileChanged(CommonTools.CurrentAppName);
            ResetPages();
        }

        private void ResetPages()
        {
            OptionItem selected = SelectedOptionItem;
            foreach (OptionItem item in OptionItems)
            {
                item.Reset();
            }
            SelectedOptionItem = selected;
            NotifyOfPropertyChange(nameof(IsDirty));
        }

        private IMetCalOptionsControl WithReload(ConfiguredInstrumentsControlForIcm page)
        {
            page.ReloadEvent += (s, e) => Reload();
            return page;
        }

        private IMetCalOptionsControl WithWorkstationChanges(WorkstationConfigControl page)
        {
            page.WorkStationChangesMade += (s, e) =>
            {
                if ((e as WorkStationChangesMade)?.ApplyChanges == true)
                {
                    ApplyChanges();
                }
                else
                {
                    ResetPages();
                }
            };
            return page;
        }

        private static void ShowMessage(string message)
        {
            Selmetra.Calibration.Metcal.Dialogs.MCMessageBox.ShowDialog(message);
        }
    }
}
