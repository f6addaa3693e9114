using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;

namespace Selmetra.Calibration.Metcal.Fsc.Wizard
{
  /// <summary>
  /// Creates a Property class that is used to record information about a particular Property within a compiled DLL or EXE file.
  /// </summary>
  public class Property : IComparable<Property>
  {
    /// <summary>
    /// Gets or sets the name of this Property.
    /// </summary>
    public string Name { get; set; }
    /// <summary>
    /// Gets or sets whether this Property has a Getter.
    /// </summary>
    public bool CanRead { get; set; }
    /// <summary>
    /// Gets or sets whether this Property has a Setter.
    /// </summary>
    public bool CanWrite { get; set; }
    
    /// <summary>
    /// Gets or sets the type of data that the Property stores.  This is the primitive form of the type, see
    ///  the DataTypeName member for the string representation of the data type.
    /// </summary>
    public Type DataType { get; set; }
    /// <summary>
    /// Gets or sets the string representation of the data type that the Property stores.
    /// </summary>
    public string DataTypeName { get; set; }
    
    /// <summary>
    /// Gets or sets whether the data stored in the Property is an Enumeration (enum).
    /// </summary>
    public bool IsEnum { get; set; }
    
    /// <summary>
    /// Gets a list of Arguments (Argument) associated with the data being stored in this property (indexes).
    /// </summary>
    public List<Argument> Arguments { get { return _arguments; } }
    /// <summary>
    /// Used internally to store Arguments (Argument).
    /// </summary>
    private List<Argument> _arguments = new List<Argument>();

    /// <summary>
    /// Returns the value stored in the object associated with this Property.
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
      return this.Name;
    }

    /// <summary>
    /// Creates a Property instance with default values.
    /// </summary>
    public Property()
    {
      this.Name = string.Empty;
      this.DataTypeName = string.Empty;
    }

    /// <summary>
    /// Creates a Property instance with the data initialized from the provided PropertyInfo object.
    /// </summary>
    /// <param name="property"></param>
    public Property(PropertyInfo property)
    {
      this.Name = property.Name;
      this.DataType = property.PropertyType;
      // The '&' is stripped, but unlike Method, Property has no ByRef flag to record it.
      this.DataTypeName = property.PropertyType.ToString().Replace("&", string.Empty);
      this.IsEnum = property.PropertyType.IsEnum;
      this.CanRead = property.CanRead;
      this.CanWrite = property.CanWrite;
      // Index parameters, such as those of an indexer this[int], are stored as Arguments. A plain
      // property has none.
      foreach (ParameterInfo paramInfo in property.GetIndexParameters())
      {
        this._arguments.Add(new Argument(paramInfo));       // store each argument of this property
      }
    }

    /// <summary>
    /// Creates a Property instance based on the provided xmlNode.  This includes the Arguments associated
    ///  with this property.
    /// </summary>
    /// <param name="propertyNode"></param>
    public Property(XmlNode propertyNode)
    {
      // Type.GetType returns null for unresolvable names, leaving DataType null while DataTypeName
      // keeps the text. Attribute names are case-sensitive, and unknown attributes are ignored.
      foreach( XmlAttribute attr in propertyNode.Attributes )
      {
        if ( attr.Name.Equals( "name" ) )
          this.Name = attr.Value;
        else if ( attr.Name.Equals( "type" ) )
        {
          this.DataTypeName = attr.Value;
          this.DataType = Type.GetType( attr.Value );
        }
        else if ( attr.Name.Equals( "canread" ))
          this.CanRead = Convert.ToBoolean( attr.Value );
        else if (attr.Name.Equals( "canwrite" ))
          this.CanWrite = Convert.ToBoolean( attr.Value );
        else if (attr.Name.Equals( "isenum" ) )
          this.IsEnum = Convert.ToBoolean( attr.Value );
      }

      // Only "argument" children are read, in document order, which becomes the index-parameter
      // order.
      foreach( XmlNode childNode in propertyNode.ChildNodes )
      {
        if( childNode.Name.Equals( "argument" ) )
          this._arguments.Add( new Argument( childNode));
      }
    }

    /// <summary>
    /// Creates an XPath key for this Property.
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static string BuildKey(string name)
    {
      // Same lower-case rule as Method.BuildKey, so properties differing only in case collide on
      // one key.
      return string.Format("{0}", name.ToLower());
    }

    /// <summary>
    /// Writes out the XML for an instance of a Property, including any underlying Arguments. 
    ///  (i.e. ".... &lt;/property&gt")
    /// </summary>
    /// <param name="textWriter"></param>
    /// <returns>False on failure.</returns>
    public bool Write(XmlTextWriter textWriter)
    {
      textWriter.WriteStartElement( "property" );
      textWriter.WriteAttributeString( "key", BuildKey( this.Name) );
      textWriter.WriteAttributeString( "name", this.Name );
      // Unlike Method and Member, the type name is written as stored, with no '*' stripping.
      textWriter.WriteAttributeString( "type", this.DataTypeName );
      textWriter.WriteAttributeString( "canread", this.CanRead ? "true" : "false" );
      textWriter.WriteAttributeString( "canwrite", this.CanWrite ? "true" : "false" );
      textWriter.WriteAttributeString( "isenum", this.IsEnum ? "true" : "false" );
      foreach( Argument argument in this.Arguments )
      {
        argument.Write( textWriter );
      }
      textWriter.WriteEndElement();

      return true;
    }

    /// <summary>
    /// Returns an XPath query string for this property (key), based on keyValue
    /// </summary>
    /// <param name="keyValue"></param>
    /// <returns></returns>
    public static string FormPath( string keyValue )
    {
      // For example, FormPath("Range") gives "property[@key='range']".
      return string.Format("{0}[@{1}='{2}']", "property", "key", BuildKey(keyValue));
    }

    /// <summary>
    /// Determines the returned value of string.Compare between two Property instances Names.
    /// </summary>
    /// <param name="prop"></param>
    /// <returns>Numeric value: 0 = equal strings, -1 = Name of this instance first, 1 = Name of provided instance, prop first</returns>
    public int CompareTo(Property prop)
    {
      // The comparison is culture-sensitive and case-sensitive. A null prop or Name throws.
      return this.Name.CompareTo(prop.Name);
    }
  }
}
