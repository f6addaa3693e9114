/*
 * Window that lists communication interfaces and binds to itself as its DataContext. Update
 * replaces the whole collection and raises PropertyChanged for CommInterfaces, which is needed
 * because the private setter raises nothing. Until the first Update the property is null. On each
 * activation the window reapplies BringToTop, DisableCloseButton and RemoveControlBox.
 */
namespace Selmetra.Calibration.Communications.UserInterface
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using Selmetra.Calibration.Metcal.Helpers;
    using Selmetra.Communications.Interfaces;

    public partial class CommInterfaceInfo : Window, INotifyPropertyChanged
    {
        public ObservableCollection<ICommunicationInterface> CommInterfaces { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged([CallerMemberName] String propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public CommInterfaceInfo()
        {
            InitializeComponent();

            DataContext = this;

            this.Activated += (object source, EventArgs args) =>
            {
                this.BringToTop();
                this.DisableCloseButton();
                this.RemoveControlBox();
            };
        }

        public void Update(List<ICommunicationInterface> commInterfaces)
        {
            // A new collection is built on each call, so bindings see a replacement rather than
            // changes to items.
            this.CommInterfaces = new ObservableCollection<ICommunicationInterface>(commInterfaces);
            NotifyPropertyChanged("CommInterfaces");
        }
    }
}
