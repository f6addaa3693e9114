using System.Drawing;

namespace Selmetra.Calibration.Metcal.Fsc.Wizard.Properties
{
    /// <summary>
    /// The button images of the wizard's forms. The original pictures are not part of the
    /// sources, so each one is a blank (transparent) 16x16 placeholder of the same name.
    /// </summary>
    internal static class Resources
    {
        private static Bitmap Blank()
        {
            return new Bitmap(16, 16);
        }

        internal static Bitmap Add16x16 { get { return Blank(); } }
        internal static Bitmap Apply { get { return Blank(); } }
        internal static Bitmap Cancel { get { return Blank(); } }
        internal static Bitmap Close { get { return Blank(); } }
        internal static Bitmap delete16x16 { get { return Blank(); } }
        internal static Bitmap extract { get { return Blank(); } }
        internal static Bitmap find16x16 { get { return Blank(); } }
        internal static Bitmap import { get { return Blank(); } }
        internal static Bitmap left { get { return Blank(); } }
        internal static Bitmap ok { get { return Blank(); } }
        internal static Bitmap procedure { get { return Blank(); } }
        internal static Bitmap right { get { return Blank(); } }
        internal static Bitmap tree { get { return Blank(); } }
    }
}
