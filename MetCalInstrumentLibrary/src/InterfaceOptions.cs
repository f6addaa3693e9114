using Selmetra.Calibration.Communications;

/// <summary>
/// Used for the interface dropdowns.
/// </summary>
public class InterfaceOptions
{
    /// <summary>
    /// The text shown in an interface dropdown.
    /// </summary>
    public string Name { get; set; }
    /// <summary>
    /// The interface this entry selects.
    /// </summary>
    public RemoteInterface Value { get; set; }
}
