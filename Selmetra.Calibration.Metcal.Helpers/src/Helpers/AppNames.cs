namespace Selmetra.Calibration.Metcal.Helpers
{
    /// <summary>The two programs that share these helpers (CommonTools.CurrentAppName).</summary>
    public enum AppNames
    {
        Runtime,
        Editor,
    }
}
