using System.Windows.Controls;

namespace Selmetra.Calibration.Metcal.ScreenLayouts
{
    /// <summary>
    /// Captionable Image for on screen picture displays
    /// </summary>
    public class PictureObj : Image, IPictureInfo 
    {
        private string _caption;

        /// <summary>
        /// Caption text for the picture; it is stored as given, including null.
        /// </summary>
        public string Caption
        {
            get
            {
                return _caption;
            }
            set
            {
                _caption = value;
            }
        }
    }
}
