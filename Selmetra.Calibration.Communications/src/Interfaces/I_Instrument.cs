namespace Selmetra.Calibration.Communications.Interfaces
{
    /// <summary>
    /// An instrument configuration page (MetCalInstrumentLibrary's InstrumentBase): it sets up its controls for
    /// the device, names the asset numbers it manages, saves the device or cancels the edit.
    /// </summary>
    public interface I_Instrument
    {
        bool InitInstrumentControlData();
        void SetAssets();
        bool Save();
        void Cancel();
    }
}
