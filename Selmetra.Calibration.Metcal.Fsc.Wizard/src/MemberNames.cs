namespace Selmetra.Calibration.Metcal.Fsc.Wizard
{
  /// <summary>
  /// Defines constants for some of the members of the Method, Property and Argument classes.  They are used
  ///  mainly for internal program control only and are not used in xml files.
  /// </summary>
  public sealed class MemberNames
  {
    /// <summary>
    /// These strings match the property names of Member, Method and Property. They would need to
    /// change along with any renamed property.
    /// </summary>
    public const string NAME = "Name";
    public const string BYREF = "ByRef";
    public const string DATATYPE = "DataType";
    public const string DATATYPENAME = "DataTypeName";
    public const string POSITION = "Position";
    public const string VALUE = "Value";
  }
}
