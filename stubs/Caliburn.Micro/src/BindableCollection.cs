// Stands in for Caliburn.Micro's BindableCollection<T>: an ObservableCollection with Refresh.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Caliburn.Micro
{
    public class BindableCollection<T> : ObservableCollection<T>
    {
        public BindableCollection() { }
        public BindableCollection(IEnumerable<T> collection) : base(collection) { }

        /// <summary>Tells bound views that the whole list may have changed.</summary>
        public void Refresh()
        {
            OnPropertyChanged(new PropertyChangedEventArgs("Count"));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
