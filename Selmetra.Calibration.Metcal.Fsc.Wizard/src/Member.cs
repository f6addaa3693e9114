using System;
using System.Xml;

namespace Selmetra.Calibration.Metcal.Fsc.Wizard
{
  /// <summary>
  /// Creates a Member class that is used to record information about a particular Member within a compiled .NET
  ///  DLL or EXE file.  The Member can be of any given type.
  /// </summary>
  public class Member
  {
    /// <summary>
    /// Gets or sets the name of the Member.
    /// </summary>
    public string Name { get; set; }
    /// <summary>
    /// Gets or sets whether this member is a reference type (passed by reference) or a primitive type (passed
    ///  by value).
    /// </summary>
    public bool ByRef { get; set; }         // ByRef = true for reference type values, ByVal ( = false ) for primitives
    /// <summary>
    /// Gets or sets the type of data that the Member stores.  This is the primitive form of the type, see
    ///  the DataTypeName member for the string representation of the data type.
    /// </summary>
    public Type DataType { get; set; }
    /// <summary>
    /// Gets or sets the string representation of the data type that the Member stores.
    /// </summary>
    public string DataTypeName { get; set; }
    /// <summary>
    /// Gets or sets the index position of this Member within the compiled .NET assembly. (optional)
    /// </summary>
    public Int32 Position { get; set; }
    /// <summary>
    /// Gets or sets the value being assigned to the Member. (optional)
    /// </summary>
    public string Value { get; set; }
    /// <summary>
    /// Creates a Member instance with default values.
    /// </summary>
    public Member()
    {
      this.Name = string.Empty;
      this.DataTypeName = string.Empty;
    }

    /// <summary>
    /// Creates a Member instance based on the provided xmlNode.
    /// </summary>
    /// <param name="memberNode"></param>
    public Member(XmlNode memberNode)
    {
      // Attributes are matched by exact, case-sensitive name and any other attribute is ignored. A
      // missing attribute leaves its default, so Name and DataTypeName stay null rather than empty
      // and Position stays 0. Convert throws FormatException on a malformed byref or position
      // value.
      foreach (XmlAttribute attr in memberNode.Attributes)
      {
        if ( attr.Name.Equals( "name") )
          this.Name = attr.Value;
        else if( attr.Name.Equals("type") )
          this.DataTypeName = attr.Value;
        else if( attr.Name.Equals("byref") )
          this.ByRef = Convert.ToBoolean( attr.Value );
        else if( attr.Name.Equals("position") )
          this.Position = Convert.ToInt32( attr.Value );
      }

      // The '*' suffix marks a by-reference type in memory only. Write strips it again, so a
      // read-then-write round trip gives back the original type attribute.
      if (this.ByRef)
        this.DataTypeName += "*";
    }

    /// <summary>
    /// Creates an XPath key for this Member.
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public string BuildKey( string name )
    {
      // Keys are the lower-cased name, so names differing only in case share one key. For example,
      // "Voltage" and "VOLTAGE" both become "voltage". A null name throws.
      return string.Format("{0}", name.ToLower());
    }

    /// <summary>
    /// Writes out the XML for an instance of a Member. (i.e. ".... &lt;/member&gt")
    /// </summary>
    /// <param name="textWriter"></param>
    /// <returns>Returns false on failure.</returns>
    public bool Write(XmlTextWriter textWriter)
    {
      textWriter.WriteStartElement("member");
      textWriter.WriteAttributeString("key", BuildKey(this.Name));
      textWriter.WriteAttributeString("name", this.Name);
      // The '*' added on read is removed so the file holds the plain type name. ByRef carries that
      // information separately.
      textWriter.WriteAttributeString("type", this.DataTypeName.Replace("*", string.Empty));
      textWriter.WriteAttributeString("byref", this.ByRef ? "true" : "false");
      textWriter.WriteAttributeString("position", this.Position.ToString());
      textWriter.WriteEndElement();

      // Always true. Any writer failure surfaces as an exception, not a false return.
      return true;
    }
  }
}
