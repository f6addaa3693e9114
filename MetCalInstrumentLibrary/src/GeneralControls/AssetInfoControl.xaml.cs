using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Metcal.i18n;
using Metcal.Storage;
using Selmetra.Calibration.Metcal.Instruments.Enums;

namespace MetCalInstrumentLibrary.GeneralControls
{
    /// <summary>
    /// The asset number of a device (or of one of its auxiliary devices). While an instrument is
    /// being edited, its recall interval can be changed too; a change is reported through
    /// AssetIntervalChangedEvent so the page can store it on the device.
    /// </summary>
    public partial class AssetInfoControl : UserControl, INotifyPropertyChanged
    {
        private string _assetNumber = string.Empty;
        private bool _isEditing;

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler<AssetIntervalInfo> AssetIntervalChangedEvent;

        public AssetInfoControl()
        {
            InitializeComponent();
            assetLabel.DataContext = this;
            assetText.DataContext = this;
            intervalUnits.ItemsSource = Enum.GetNames(typeof(IntervalUOM));
        }

        public string LabelText => L.Instance.__("M_CE_SC_ASSET_NUMBER");

        public string AssetNumber
        {
            get => _assetNumber;
            set { _assetNumber = value ?? string.Empty; NotifyPropertyChanged(); }
        }

        public Visibility LabelVisible
        {
            get => assetLabel.Visibility;
            set => assetLabel.Visibility = value;
        }

        public void SetIsEditing(bool value)
        {
            _isEditing = value;
            intervalPanel.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
        }

        private void Interval_LostFocus(object sender, RoutedEventArgs e) => RaiseIntervalChanged();

        private void IntervalUnits_SelectionChanged(object sender, SelectionChangedEventArgs e) => RaiseIntervalChanged();

        private void RaiseIntervalChanged()
        {
            if (!_isEditing || string.IsNullOrWhiteSpace(AssetNumber) || string.IsNullOrWhiteSpace(intervalText.Text) || intervalUnits.SelectedItem == null)
            {
                return;
            }
            AssetIntervalChangedEvent?.Invoke(this, new AssetIntervalInfo
            {
                AssetNumber = AssetNumber.Trim(),
                Interval = intervalText.Text.Trim(),
                IntervalUnits = (string)intervalUnits.SelectedItem
            });
        }

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
