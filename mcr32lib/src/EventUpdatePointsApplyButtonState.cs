/*
 * Declares an empty class whose only member is a parameterless constructor.
 */
using System.Windows.Forms;
using Selmetra.Calibration.Metcal.Interfaces;

namespace Selmetra.Calibration.Metcal
{
    public class EventUpdatePointsApplyButtonState
    {

        public EventUpdatePointsApplyButtonState()
        {
        }

    }

}
