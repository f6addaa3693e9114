/*
 * Exposes the Win32 GetLocaleInfo call and two locale constants so managed code can read the
 * system default locale's decimal separator.
 */
using System.Text;
using System.Runtime.InteropServices;

namespace Selmetra.Calibration.MigrationFunctions
{
    /// <summary>
    /// Native methods class
    /// </summary>
    internal static class NativeMethods
    {
        internal const uint LOCALE_SYSTEM_DEFAULT = 0x800;
        internal const uint LOCALE_SDECIMAL = 0xE;

        /// <summary>
        /// CharSet.Unicode binds the wide-character entry point; a positive result counts
        /// characters, including the terminating null.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetLocaleInfo", CharSet = CharSet.Unicode)]
        internal static extern int GetLocaleInfo(
    uint Locale, uint LCType,
    [Out] StringBuilder lpLCData, int cchData);
    }
}
