using System.Configuration;

namespace Selmetra.Calibration.Metcal.Fsc.Wizard.Properties
{
    /// <summary>
    /// The wizard's application settings (overridable in the host's .config file).
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Unmanaged type names that are pointers already, each in square brackets: a by-reference
        /// argument of one of these types is not given an extra "*" when read from the definition
        /// file (see Argument).
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("[LPSTR][LPCSTR][LPWSTR][LPCWSTR][LPTSTR][LPCTSTR][LPVOID][LPCVOID][PVOID][PCHAR][PSTR][PCSTR][PWSTR][PCWSTR][LPBYTE][PBYTE][LPWORD][PWORD][LPDWORD][PDWORD][LPINT][PINT][LPLONG][PLONG][LPBOOL][PBOOL][BSTR]")]
        public string ExcludePointerDataTypes
        {
            get { return (string)this["ExcludePointerDataTypes"]; }
        }
    }
}
