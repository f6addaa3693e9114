/*
 * Builds a list of label/value rows for a procedure information display from EventProcedureInfo
 * messages. Each message may first empty the list, then adds one row made of two InfoStatement
 * objects that share the same heading type, which is derived from the message's ItemType.
 */
using Caliburn.Micro;
using Selmetra.Calibration.Metcal.Events;
using Selmetra.Calibration.Metcal.Interfaces;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Selmetra.Calibration.Metcal.ViewModels
{
    public class ProcedureInfoViewModel : PropertyChangedBase, IHandle<EventProcedureInfo>
    {
        private const int LINE_SPACING = 8;
        private IRunTimeEngine _runTimeEngine;
        private ObservableCollection<Tuple<InfoStatement, InfoStatement>> _lstItems = new ObservableCollection<Tuple<InfoStatement, InfoStatement>>();

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the ProcedureInfoViewModel class.
        /// </summary>
        public ProcedureInfoViewModel(IRunTimeEngine runTimeEngine)
        {
            _runTimeEngine = runTimeEngine;
        }
        #endregion

        /// <summary>
        /// Max compares the enum members by their numeric values, so this returns the member with
        /// the largest underlying value.
        /// </summary>
        private StatementHeading getHighestValueForStatementHeadingEnum()
        {
            StatementHeading max = Enum.GetValues(typeof(StatementHeading)).Cast<StatementHeading>().Max();
            return max;
        }

        #region Properties

        public ObservableCollection<Tuple<InfoStatement, InfoStatement>> ProcedureInfoCollection
        {
            get
            {
                return _lstItems;
            }
        }
        #endregion

        #region Methods
        public void Handle(EventProcedureInfo message)
        {
            if (message != null)
            {
                // The list is cleared before the new row is added, so a message with Clear set
                // leaves its own row as the only entry.
                if (message.Clear)
                {
                    _lstItems.Clear();
                }
                StatementHeading infoType;
                var highestValueForStatementHeading = getHighestValueForStatementHeadingEnum();

                // ItemType is clamped at the top: if the largest heading has value 3, an ItemType
                // of 3 or 7 both map to it, while 2 is cast directly.
                if (message.ItemType >= (int)highestValueForStatementHeading)
                {
                    infoType = highestValueForStatementHeading;
                }
                else
                {
                    infoType = (StatementHeading)message.ItemType;
                }


                InfoStatement labelInfo = new InfoStatement(infoType);
                labelInfo.Text = message.Label;

                InfoStatement valueInfo = new InfoStatement(infoType);
                valueInfo.Text = message.Value;

                Tuple<InfoStatement, InfoStatement> info = new Tuple<InfoStatement, InfoStatement>(labelInfo, valueInfo);

                _lstItems.Add(info);
            }
        }
        #endregion
    }
}
