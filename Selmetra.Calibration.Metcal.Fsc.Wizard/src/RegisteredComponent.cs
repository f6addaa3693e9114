namespace Selmetra.Calibration.Metcal.Fsc.Wizard
{
  /// <summary>
  /// Class used to facilitate COM Component creation
  /// </summary>
  public class RegisteredComponent
  {
    /// <summary>
    /// Gets or sets the name of the component
    /// </summary>
    public string FriendlyName { get; set; }

    /// <summary>
    /// Gets or sets the source(resource file) of the FriendlyName
    /// </summary>
    public string FriendlyNameSource { get; set; }

    /// <summary>
    /// Gets or sets the ComponentName to which the component export
    /// </summary>
    public string ComponentName { get; set; }

    /// <summary>
    /// Gets or sets the source(resource file) of the ComponentName
    /// </summary>
    public string ComponentNameSource { get; set; }

    /// <summary>
    /// Gets or sets the file name where the type is defined
    /// </summary>
    public string FileName { get; set; }

    /// <summary>
    /// Gets or sets the source(resource file) of the FileName
    /// </summary>
    public string FileNameSource { get; set; }

    /// <summary>
    /// Creates a RegisteredComponent instance with the specified values
    /// </summary>
    /// <param name="friendlyName"></param>
    /// <param name="compName"></param>
    /// <param name="fileName"></param>
    public RegisteredComponent(string friendlyName, string compName, string fileName)
    {
      // The three *Source properties are not set here and stay null until assigned.
      this.FriendlyName = friendlyName;
      this.ComponentName = compName;
      this.FileName = fileName;
    }

    /// <summary>
    /// Provides a string representation of the RegisteredComponent instance
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
      // For example, "Meter (Lib.Meter)". A null part shows as empty text.
      return this.FriendlyName + " (" + this.ComponentName + ")";
    }
  }
}
