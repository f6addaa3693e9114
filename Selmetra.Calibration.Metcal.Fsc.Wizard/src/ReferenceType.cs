using System;

namespace Selmetra.Calibration.Metcal.Fsc.Wizard
{
  /// <summary>
  /// Creates a ReferenceType class that is used to store information about a particular
  /// reference type (by reference member) within a compiled DLL or EXE file.
  /// </summary>
  public class ReferenceType : IComparable<ReferenceType>
  {
    public string Name { get; set; }      // .NET string representation of the type
    public Type DataType { get; set; }                // primitive form of the type

    public ReferenceType(Type type)
    {
      // FullName is null for generic parameters and some open generic types, and Replace would
      // then throw. By-reference types end in '&', which is removed so the name matches the plain
      // type.
      this.Name = type.FullName.Replace("&", string.Empty).Trim();        // need to replace '&' if exists.
      this.DataType = type;
    }

    /// <summary>
    /// Returns a value to indicate the equality of one ReferenceType value to another.
    /// </summary>
    /// <param name="rt"></param>
    /// <returns>A signed number indicating the relative values of the objects. Less than zero — this instance occurs before the rt parameter in the sort order (in ascending order). Zero — This instance occurs in the same position in the sort order as the rt parameter. Greater than zero — This instance follows the rt parameter in the sort order.</returns>
    public int CompareTo(ReferenceType rt)
    {
      // Sorting and equality use only Name, so two different Type objects with the same full name
      // compare equal.
      return this.Name.CompareTo(rt.Name);       // returns 0 on equality
    }

    public override string ToString()
    {
      return this.Name;
    }
  }
}
