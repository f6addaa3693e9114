namespace Selmetra.Calibration.Metcal.Fsc.Wizard
{
    /// <summary>
    /// Kind of component in a definition file; the member name is written as the component's
    /// "type" attribute and, lowercased, as the prefix of its key ("com:", "dll:").
    /// </summary>
    public enum ComponentType
    {
        COM,
        DLL
    }
}
