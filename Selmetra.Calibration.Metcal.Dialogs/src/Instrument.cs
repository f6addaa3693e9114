/*
 * Plain data holder with three settable string properties and no logic of its own.
 */
namespace Selmetra.Calibration.Metcal.Dialogs
{
    public class Instrument
    {
        public Instrument()
        {

        }
        public string Name { set; get; }

        public string ChildItem { set; get; }

        public string Interface { set; get; }
    }
}
