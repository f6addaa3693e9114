/*
 * Keeps a one-entry list that shows the current instrument line for binding. Each
 * EventInstrumentLineInfo message either empties the list, when its Clear flag is true, or puts in
 * a new InstrumentLine statement that carries the message text. Null messages are ignored.
 */
using Caliburn.Micro;
using Selmetra.Calibration.Metcal.Events;
using Selmetra.Calibration.Metcal.Interfaces;

namespace Selmetra.Calibration.Metcal.ViewModels
{
    public class InstrumentLineViewModel : PropertyChangedBase, IHandle<EventInstrumentLineInfo>
    {
        private IRunTimeEngine _runTimeEngine;
        private InfoItemsCollection _lstItems = new InfoItemsCollection();

        public InstrumentLineViewModel(IRunTimeEngine runTimeEngine)
        {
            _runTimeEngine = runTimeEngine;
        }

        public InfoItemsCollection InstrumentLineInfoCollection
        {
            get
            {
                return _lstItems;
            }
        }

        public void Handle(EventInstrumentLineInfo message)
        {
            if (message != null)
            {
                InfoStatement instrumentItemInfo = new InfoStatement(StatementHeading.InstrumentLine);
                instrumentItemInfo.Text = message.Text;

                if (message.Clear == true)
                {
                    // Clear list  
                    _lstItems.Clear();
                }
                else
                {
                    // Clearing before adding makes a later message replace the earlier one rather
                    // than append to it, so the list never holds more than one statement.
                    _lstItems.Clear();
                    _lstItems.Add(instrumentItemInfo);
                }
            }
        }
    }
}
