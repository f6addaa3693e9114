using Caliburn.Micro;
using Selmetra.Calibration.Metcal.Events;
using Selmetra.Calibration.Metcal.Helpers;
using System;
using System.Linq;

namespace Selmetra.Calibration.Metcal.ViewModels
{
    /// <summary>
    /// View model for the sustained items; these are not displayed directly - the view that has them needs to create an observable collection
    /// from the ones in here
    /// They are limited to the head1, head2 and status lines, and are bound to from the bottom panel of the procedure step
    /// layout/design
    /// </summary>
    public class SustainedItemsViewModel : PropertyChangedBase, IHandle<EventSustainedItem>
    {
        private SustainedItemsObservableCollection _lstItems = new SustainedItemsObservableCollection();

        public SustainedItemsViewModel()
        {
            // Order matters: Handle maps ItemType 1, 2, 3 to these indexes 0, 1, 2.
            _lstItems.Add(HeadStatement.GetInstance());
            _lstItems.Add(Head2Statement.GetInstance());
            _lstItems.Add(StatusStatement.GetInstance());
        }

        public SustainedItemsObservableCollection SustainedItemsCollection { get { return _lstItems; } }

        #region IHandle
        public void Handle(EventSustainedItem message)
        {
            if (message != null)
            {
                Delay(message.DelayBefore);
                // An ItemType of 0 or below gives a negative index that passes the Count check and
                // throws on the indexer.
                int idx = message.ItemType - 1; // It's required, handled by ProcedureRunner, and we can't have anything lower than 1
                if (_lstItems.Count > idx)
                {
                    // Newlines are stripped so each sustained item stays a single line.
                    _lstItems[idx].Text = message.Text.Replace("\n", "");
                    NotifyOfPropertyChange(() => SustainedItemsCollection);
                }
                Delay(message.DelayAfter);
            }
        }
        #endregion

        /// <summary>
        /// Waits while pumping WPF messages, so the UI keeps redrawing but other handlers can run
        /// inside this call.
        /// </summary>
        private void Delay(int milliseconds)
        {
            if (milliseconds > 0)
            {
                DateTime start = DateTime.Now;
                while ((DateTime.Now - start).TotalMilliseconds < milliseconds)
                {
                    EventProcessing.WpfDoEvents();
                }
            }
        }
    }
}
