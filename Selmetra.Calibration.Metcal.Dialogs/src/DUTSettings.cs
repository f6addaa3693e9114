namespace Selmetra.Calibration.Metcal.Dialogs
{
    /// <summary>One row of the DUT settings dialog: a setting's name and value.</summary>
    public class DUTSettings
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
