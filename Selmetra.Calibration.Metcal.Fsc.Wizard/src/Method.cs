using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;

namespace Selmetra.Calibration.Metcal.Fsc.Wizard
{
  /// <summary>
  /// A Method class is used to record the information for a method within a compiled .NET DLL or EXE file.
  /// </summary>
  public class Method : IComparable<Method>
  {
    /// <summary>
    /// Gets or sets the name of the Method.
    /// </summary>
    public string Name { get; set; }
    /// <summary>
    /// Gets or sets the Type for the data being returned from this Method.  This is the primitive form of the 
    ///  type, see the ReturnDataTypeName member for the string representation of the data type.
    /// </summary>
    public Type ReturnDataType { get; set; }
    /// <summary>
    /// Gets or sets the string representation of the data being returned from this Method.
    /// </summary>
    public string ReturnDataTypeName { get; set; }
    /// <summary>
    /// Gets or sets whether this data returned from this Method is an enumeration.
    /// </summary>
    public bool IsEnum { get; set; }
    /// <summary>
    /// Gets or sets whether this data returned from this Method is a reference type (passed by reference),
    ///  or is a primitive type (passed by value).
    /// </summary>
    public bool ByRef { get; set; }      // ByRef = true for Reference Types, ByVal (ByRef=false) for primitive types

    /// <summary>
    /// Gets a list of Arguments (Argument) associated with the data returned by this Method.
    /// </summary>
    public List<Argument> Arguments { get { return _arguments; } }
    /// <summary>
    /// Used internally to store Arguments.
    /// </summary>
    private List<Argument> _arguments = new List<Argument>();

    /// <summary>
    /// Returns the value stored in the object associated with this Method.
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
      return this.Name;
    }

    /// <summary>
    /// Creates a Method instance with default values.
    /// </summary>
    public Method()
    {
      this.Name = string.Empty;
      this.ReturnDataTypeName = string.Empty;
      this.ByRef = false;
      this.IsEnum = false;
    }

    /// <summary>
    /// Creates a Method instance with the data initialized from the provided MethodInfo object.
    /// </summary>
    /// <param name="method"></param>
    public Method( MethodInfo method )
    {
      this.Name = method.Name;
      this.ReturnDataType = method.ReturnType;
      // Reflection names a by-reference type with a trailing '&', for example "System.Int32&".
      // That character is dropped from the stored name. ByRef is then worked out from the
      // unmodified ToString below.
      this.ReturnDataTypeName = method.ReturnType.ToString().Replace("&", string.Empty );     // drop the '&' character if passed by reference
      this.IsEnum = method.ReturnType.IsEnum;
      this.ByRef = method.ReturnType.ToString().EndsWith("&");         //  '&' indicates that this parameter is passed by reference
      foreach( ParameterInfo paramInfo in method.GetParameters() ) 
      {
        this._arguments.Add( new Argument( paramInfo ) );           // store each argument of this method
      }
    }
    
    /// <summary>
    /// Creates a Method instance based on the provided xmlNode.  This includes the Arguments associated
    ///  with this method.
    /// </summary>
    /// <param name="methodNode"></param>
    public Method( XmlNode methodNode )
    {
      // Unknown attributes are ignored. Type.GetType returns null for a type name it cannot
      // resolve, such as a type in an assembly that is not loaded, and the code leaves
      // ReturnDataType null in that case.
      foreach( XmlAttribute attr in methodNode.Attributes )
      {
        if ( attr.Name.Equals( "name" ) )
          this.Name = attr.Value;
        else if ( attr.Name.Equals( "returntype" ) )
        {
          this.ReturnDataTypeName = attr.Value;
          this.ReturnDataType = Type.GetType( this.ReturnDataTypeName );
        }
        else if ( attr.Name.Equals( "isenum" ) )
          this.IsEnum = Convert.ToBoolean( attr.Value );
        else if ( attr.Name.Equals( "byref" ) )
          this.ByRef = Convert.ToBoolean( attr.Value );
      }

      // The '*' is appended only when the type could not be resolved and the name has no namespace
      // dot. This marks a by-reference name so it can be matched against assembly types later.
      if (this.ByRef && ( this.ReturnDataType == null ) && !this.ReturnDataTypeName.Contains(".")  )     // need to create a Type object for comparison 
        this.ReturnDataTypeName += "*";                                                                  //  against Assembly Types

      // Only child elements named "argument" are read. Their document order becomes the argument
      // order used by GetArgumentTypeArray.
      foreach( XmlNode childNode in methodNode.ChildNodes )
      {
        if( childNode.Name.Equals( "argument" ) )
          this._arguments.Add(new Argument( childNode ) );
      }
    }

    /// <summary>
    /// Creates an XPath key for this Method.
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static string BuildKey( string name )
    {
      return string.Format("{0}", name.ToLower());
    }

    /// <summary>
    /// Writes out the XML for an instance of a Method, including any underlying Arguments. 
    ///  (i.e. ".... &lt;/method&gt")
    /// </summary>
    /// <param name="textWriter"></param>
    /// <returns>False on failure.</returns>
    public bool Write(XmlTextWriter textWriter)
    {
      textWriter.WriteStartElement( "method" );
      textWriter.WriteAttributeString( "key", BuildKey( this.Name) );
      textWriter.WriteAttributeString( "name", this.Name );
      // The '*' is stripped here and byref is recomputed below. A name ending in '*' or '&'
      // therefore still writes byref="true" even when ByRef is false.
      textWriter.WriteAttributeString( "returntype", this.ReturnDataTypeName.Replace("*", string.Empty ) );
      textWriter.WriteAttributeString( "isenum", this.IsEnum ? "true" : "false" );
      textWriter.WriteAttributeString( "byref", 
        this.ByRef || this.ReturnDataTypeName.EndsWith("*") || this.ReturnDataTypeName.EndsWith("&")
        ? "true" : "false" );
      foreach( Argument argument in this.Arguments )
      {
        argument.Write( textWriter );
      }
      textWriter.WriteEndElement();

      return true;
    }

    /// <summary>
    /// Gets the various types of each Argument associated with this Method, in the proper order.
    /// </summary>
    /// <param name="argumentTypes"></param>
    /// <param name="argumentModifiers"></param>
    public void GetArgumentTypeArray( out Type[] argumentTypes, out ParameterModifier[] argumentModifiers )
    {
      // A ParameterModifier must be constructed with a count greater than zero, so at least one
      // slot is allocated even when there are no arguments.
      ParameterModifier paramMod = new ParameterModifier(Math.Max(this.Arguments.Count, 1));         // defines the type of each argument
      if (this.Arguments.Count > 0)
      {
        List<Type> types = new List<Type>();
        int index = 0;
        foreach (Argument argument in this.Arguments)
        {
          if (argument.ByRef)         // need to mark any reference type arguments as Out 
            paramMod[index] = true;         //  such that we can retrieve the value of the argument data back from the COM method
          types.Add(argument.DataType);
          ++index;
        }
        // The types list is in Arguments order, and each one lines up with the flag at the same
        // index in paramMod.
        argumentTypes = types.ToArray();
      }
      else
      {
        // A null type array is returned when there are no arguments. Callers must handle null
        // rather than an empty array.
        argumentTypes = null;
      }
      argumentModifiers = new ParameterModifier[] { paramMod };
    }

    /// <summary>
    /// Returns an XPath query string for this method (key), based on keyValue
    /// </summary>
    /// <param name="keyValue"></param>
    /// <returns></returns>
    public static string FormPath( string keyValue )
    {
      // For example, FormPath("Reset") gives "method[@key='reset']". A keyValue containing a
      // single quote would break the query.
      return string.Format("{0}[@{1}='{2}']", "method", "key", BuildKey(keyValue));
    }

    /// <summary>
    /// Determines the returned value of string.Compare between two Method instances Names.
    /// </summary>
    /// <param name="meth"></param>
    /// <returns>Numeric value: 0 = equal strings, -1 = Name of this instance first, 1 = Name of provided instance, meth, first</returns>
    public int CompareTo(Method meth)
    {
      // The comparison is culture-sensitive and case-sensitive, so sort order depends on the
      // current culture. A null meth or a null Name throws.
      return this.Name.CompareTo(meth.Name);
    }
  }
}
