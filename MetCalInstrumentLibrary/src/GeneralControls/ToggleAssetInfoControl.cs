/*
 * Wraps an inner asset-number control with a toggle state, label and option texts and a
 * first-column width, exposing them as bindable properties with the DataContext set to itself.
 * IsChecked is a dependency property, and a value-changed handler is attached through its property
 * descriptor at construction and on each Loaded, then removed on Unloaded.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace MetCalInstrumentLibrary.GeneralControls
{
    public partial class ToggleAssetInfoControl : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Registered with default false; bindings and styles change it through SetValue directly,
        /// skipping the wrapper's PropertyChanged, so only the descriptor handler sees every
        /// change.
        /// </summary>
        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register("IsChecked", typeof(bool), typeof(ToggleAssetInfoControl), new UIPropertyMetadata(false));
        public event PropertyChangedEventHandler PropertyChanged;

        private string _labelText = string.Empty;
        private string _optionText = string.Empty;

        private Visibility _labelVisibility;
        private GridLength _column1Width;

        public bool IsEditing { get; set; }

        [Description("Toggled Property for Asset Info Control."),
         Category("Toggle Option"),
         DefaultValue(false)]
        public bool IsChecked
        {
            [System.Diagnostics.DebuggerStepThrough]
            get => (bool)GetValue(IsCheckedProperty);
            [System.Diagnostics.DebuggerStepThrough]
            set { SetValue(IsCheckedProperty, value); NotifyPropertyChanged(); }
        }

        public GridLength Column1Width { get => _column1Width; set { _column1Width = value; NotifyPropertyChanged(); } }

        /// <summary>
        /// Forwards to the inner control with no field of its own, so reads reflect that control's
        /// current value.
        /// </summary>
        public string AssetNumber { get => assetInfoCtrl.AssetNumber; set { assetInfoCtrl.AssetNumber = value; NotifyPropertyChanged(); } }
        /// <summary>
        /// Stores the value and also passes it to the inner control's LabelVisible.
        /// </summary>
        public Visibility ShowLabel { get => _labelVisibility; set { _labelVisibility = value; assetInfoCtrl.LabelVisible = value; NotifyPropertyChanged(); } }
        public string LabelText { get => _labelText; set { _labelText = value; NotifyPropertyChanged(); } }
        public string OptionText { get => _optionText; set { _optionText = value; NotifyPropertyChanged(); } }

        /// <summary>
        /// Removing before adding keeps a single subscription, since this runs in the constructor
        /// and again on every Loaded.
        /// </summary>
        private void RegisterIsCheckedChangeNotification()
        {
            var descriptor = DependencyPropertyDescriptor.FromProperty(IsCheckedProperty, typeof(ToggleAssetInfoControl));
            descriptor.RemoveValueChanged(this, Option_Checked);
            descriptor.AddValueChanged(this, Option_Checked);
        }

        private void NotifyPropertyChanged([CallerMemberName] String propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public ToggleAssetInfoControl()
        {
            InitializeComponent();
            DataContext = this;

            // Set through the setter so bindings are notified of the initial 140-unit width.
            Column1Width = new GridLength(140);
            RegisterIsCheckedChangeNotification();
            Loaded += (s, e) => RegisterIsCheckedChangeNotification();
            // The descriptor's value-changed registration holds a reference to this control, so it
            // is dropped on Unloaded; a later Loaded attaches it again.
            Unloaded += (s, e) => DependencyPropertyDescriptor.FromProperty(IsCheckedProperty, typeof(ToggleAssetInfoControl)).RemoveValueChanged(this, Option_Checked);
        }

        public void Option_Checked(object sender, EventArgs e)
        {
            bool displayResistanceCtrl = IsChecked;
        }
    }
}
