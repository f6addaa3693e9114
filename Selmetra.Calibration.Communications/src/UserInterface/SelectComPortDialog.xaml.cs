/*
 * Modal dialog that lists addresses for the user to pick one, then closes with a true or false
 * DialogResult. The constructor first rebuilds the bindable Addresses list from the given strings.
 * An entry that parses as GPIB with a secondary address gets a padded display name and keeps its
 * original text as Value. The constructor then chooses the instruction text by whether any
 * addresses exist. SelectedAddress drives IsAddressSelected, and accepting or double-clicking an
 * item both go through btnAdvance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

using Selmetra.Calibration.Metcal.Helpers;
using Metcal.i18n;

namespace Selmetra.Calibration.Communications.UserInterface
{
    using Selmetra.Calibration.Communications;
    using Selmetra.Calibration.Communications.Helpers;
    using Selmetra.Communications.Helpers;
    using System.Windows.Input;
    using System.ComponentModel;
    using System.Collections.ObjectModel;
    using System.Text.RegularExpressions;

    public partial class SelectAddressDialog : Window, INotifyPropertyChanged
    {
        private string _selectedAddress;
        private readonly string _instructions;

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged([CallerMemberName] String propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private ObservableCollection<AddressValue> _addresses = new ObservableCollection<AddressValue>();

        /// <summary>
        /// addresses must not be null because ProcessAddresses iterates it. Instructions are chosen
        /// after processing, so an empty list shows the localized no-addresses text instead of the
        /// caller's.
        /// </summary>
        public SelectAddressDialog(List<string> addresses, string instructions)
        {
            InitializeComponent();
            DataContext = this;

            ProcessAddresses(addresses);
            _instructions = _addresses.Any() ? instructions : L.Instance.__("COMM_NO_ADDRESSES_FOUND");

            // Runs on every activation, not once.
            this.Activated += (object s, EventArgs a) =>
            {
                this.BringToTop();
                this.DisableCloseButton();
                this.RemoveControlBox();
            };

            // Event handlers 
            btnAdvance.Click += (s, a) =>
            {
                this.DialogResult = true;
                Close();
            };

            btnTerminate.Click += (s, a) =>
            {
                this.DialogResult = false;
                Close();
            };
        }

        public ObservableCollection<AddressValue> Addresses
        {
            get
            {
                return _addresses;
            }
            set
            {
                _addresses = value;
                NotifyPropertyChanged(nameof(Addresses));
            }
        }
        public string Instructions
        {
            get
            {
                return _instructions;
            }
        }

        public string SelectedAddress
        {
            get
            {
                return _selectedAddress;
            }
            // Also raises IsAddressSelected, because that property has no setter and is computed
            // from this value.
            set
            {
                _selectedAddress = value;
                NotifyPropertyChanged("SelectedAddress");
                NotifyPropertyChanged("IsAddressSelected");
            }
        }

        /// <summary>
        /// False for null, empty or whitespace-only selections.
        /// </summary>
        public bool IsAddressSelected
        {
            get
            {
                return !string.IsNullOrWhiteSpace(SelectedAddress);
            }
        }

        /// <summary>
        /// Raises Click on btnAdvance so a double-click takes the same path as pressing it:
        /// DialogResult true, then Close.
        /// </summary>
        private void Item_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            btnAdvance.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
        }

        /// <summary>
        /// Clears first so the list holds only the given addresses. The pattern accepts one board
        /// digit, a colon and one to five digits, and only entries like that are passed to
        /// ParseGpibAddress.
        /// </summary>
        private void ProcessAddresses(List<string> addresses)
        {
            this._addresses.Clear();
            Regex rgx = new Regex(@"^\d:\d{1,5}$");
            foreach (var address in addresses) 
            {
                if (rgx.IsMatch(address))
                {
                    Selmetra.Communications.Helpers.GpibHelper.ParseGpibAddress(address, out int board, out byte primary, out byte secondary, out bool hasSecondary);
                    // Example: parsed as board 0, primary 5, secondary 96, the Name is "0:05:96",
                    // with the primary padded to two digits, and Value keeps the original text.
                    // Entries with no secondary, or that don't match, use the same text for both.
                    if (hasSecondary)
                    {
                        this._addresses.Add(new AddressValue($"{board}:{primary:D2}:{secondary}", address));
                        continue;
                    }
                }

                this._addresses.Add(new AddressValue(address));
            }
        }
    }

    /// <summary>
    /// Separates a Name that may be reformatted from the unchanged address text in Value; the
    /// one-argument constructor uses the text for both.
    /// </summary>
    public class AddressValue
    {
        public AddressValue(string value)
        {
            this.Name = value;
            this.Value = value;
        }
        public AddressValue(string name, string value)
        {
            this.Name = name;
            this.Value = value;
        }
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
