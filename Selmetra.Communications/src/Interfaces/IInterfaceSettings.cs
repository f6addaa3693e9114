/*
 * Describes the settings of one instrument connection: which kind of interface it is, its command
 * and response terminators, timeout and flush flag, text forms for display, and an optional second
 * settings object, with calls to copy settings from another instance and to check them.
 */
using Selmetra.Communications.Enumerations;

namespace Selmetra.Communications.Interfaces
{
    /// <summary>
    /// Settings of one instrument connection (GPIB, serial or VISA), as SettingsBase implements them.
    /// </summary>
    public interface IInterfaceSettings
    {
        InterfaceType InterfaceType { get; }
        bool IsSerial { get; }
        bool IsGpib { get; }
        bool IsVisa { get; }
        bool FlushEnable { get; set; }
        string CommandTerminator { get; set; }
        string ResponseTerminator { get; set; }
        int Timeout { get; set; }
        string AsString { get; }
        string AllSettings { get; }
        IInterfaceSettings SecondarySettings { get; set; }
        bool DefaultSettingsLoaded { get; set; }

        string GetName();
        void UpdateSettings(IInterfaceSettings settings);
        bool Validate();
    }
}
