/*
 * Serial data-bit counts; each member's integer value is its bit count.
 */
namespace Selmetra.Calibration.Communications
{
    public enum DataBits
    {
        Five = 5,
        Six = 6,
        Seven = 7,
        Eight = 8,
    }
}
