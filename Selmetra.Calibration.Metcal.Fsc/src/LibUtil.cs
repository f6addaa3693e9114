/*
 * Converts calibration data between managed objects and unmanaged memory for native and COM calls,
 * and checks and converts the text of script values and names. The struct and array converters
 * work in pairs: the ConvertStructToIntPtr family allocates unmanaged memory and writes a struct
 * into it, and the ConvertIntPtrTo family reads it back into the LibStruct and frees that memory.
 * ConvertType prepares one call argument. It turns text into a typed value, switches by-ref
 * strings to StringBuilder, and can wrap the value in a pointer-to-pointer. That wrapping uses the
 * static handle gch, which Ptr2PtrToIntPtr, IntPtrToPtr2Ptr and Clean share, so only one pinned
 * pointer-to-pointer exists at a time. The text checks return false and report through LibMsg
 * rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Reflection;
using Selmetra.Calibration.Metcal.Fsc;
using System.Text.RegularExpressions;


namespace Selmetra.Calibration.Metcal.Fsc
{
    /// <summary>
    /// Attribute that attaches one read-only string, available through Value, to whatever it
    /// decorates.
    /// </summary>
    public class StringValueAttribute : Attribute
    {
        private string _value;

        public StringValueAttribute(string value) { _value = value; }

        public string Value { get { return _value; } }
    }
    public class LibUtil
    {
        /// <summary>
        /// Allocates unmanaged memory with AllocHGlobal and copies structObj into it. The caller
        /// owns the returned block, and ConvertIntPtrToStruct frees it when reading the result
        /// back. Structs whose definition has pointer-to-pointer members are built from
        /// structObj.obj's own runtime type through CopyStructToPtr. Other structs are built as an
        /// instance of the given type. Any exception is reported and IntPtr.Zero is returned.
        /// </summary>
        public static IntPtr ConvertStructToIntPtr(LibStruct structObj, Type type)
        {
            IntPtr structPtr;
            structPtr = new IntPtr();

            try
            {
                LibStruct structObjDef = LibDataType.Instance.GetLibStructObjDef(structObj);

                if (LibDataType.Instance.IsStructWithPtr2PtrMember(structObjDef))//process struct with PtrToPtr Member, such as LibMsgStruct
                {
                    // The allocation size is taken from a fresh instance of the object's own type,
                    // so the block matches the layout that StructureToPtr writes.
                    object ptrStruct = Activator.CreateInstance(structObj.obj.GetType());
                    structPtr = Marshal.AllocHGlobal(Marshal.SizeOf(ptrStruct));
                    if (ptrStruct != null && LibDataType.Instance.CopyStructToPtr(ref ptrStruct, structObj))
                    {
                        Marshal.StructureToPtr(ptrStruct, structPtr, false);
                    }
                }
                else//process common struct
                {
                    object tStruct = Activator.CreateInstance(type);
                    structPtr = Marshal.AllocHGlobal(Marshal.SizeOf(tStruct));
                    if (structObj.obj != null && LibDataType.Instance.CopyStructObjValue(ref tStruct, structObj.obj))
                    {
                        Marshal.StructureToPtr(tStruct, structPtr, false);
                    }
                }
            }
            catch (Exception ex)
            {
                LibMsg.ShowException(ex);
                structPtr = IntPtr.Zero;
            }

            return structPtr;
        }

        /// <summary>
        /// Reads the struct at dataPtr back into structObj and frees dataPtr in every case,
        /// including failure. The caller must not use or free the pointer afterwards. Returns the
        /// result of the LibDataType copy, or false if an exception was reported.
        /// </summary>
        public static bool ConvertIntPtrToStruct(ref LibStruct structObj, IntPtr dataPtr, Type type)
        {
            bool ret = false;
            try
            {
                LibStruct structObjDef = LibDataType.Instance.GetLibStructObjDef(structObj);
                if (LibDataType.Instance.IsStructWithPtr2PtrMember(structObjDef))//process struct with PtrToPtr Member, such as LibMsgStruct
                {
                    Type structType = structObj.obj.GetType();
                    object ptrStruct = Activator.CreateInstance(structType);
                    // Fields are paired with structObjDef.members by index, so the order of the
                    // reflected fields must match the member definitions.
                    FieldInfo[] fields = structType.GetFields();
                    int i = 0;
                    foreach (FieldInfo prop in fields)//initialize to ensure they have the same type size
                    {
                        Type mtype = System.Type.GetType(structObjDef.members[i].DataTypeName);
                        object newValue = prop.GetValue(ptrStruct);

                        // Null fields, such as strings, get a typed default so that marshalling
                        // sees a value of the right size.
                        if (newValue == null)//for string
                        {
                            newValue = LibUtil.GetDefaultValue(mtype);
                        }
                        // Pointer-to-pointer members start as IntPtr.Zero and are filled from
                        // native memory by PtrToStructure.
                        if (structObjDef.members[i].IsPtr2Ptr)
                        {
                            newValue = IntPtr.Zero;
                        }
                        prop.SetValue(ptrStruct, newValue);
                        i++;
                    }
                    Marshal.PtrToStructure(dataPtr, ptrStruct);
                    ret = LibDataType.Instance.CopyStructObjFromPtr(ref structObj, ptrStruct);
                }
                else//process common struct
                {
                    object commonStruct = Activator.CreateInstance(type);
                    Marshal.PtrToStructure(dataPtr, commonStruct);
                    ret = LibDataType.Instance.CopyStructObjValue(ref structObj.obj, commonStruct);
                }
            }
            catch (Exception ex)
            {
                LibMsg.ShowException(ex);
            }
            finally
            {
                Marshal.FreeHGlobal(dataPtr);
            }

            return ret;
        }

        /// <summary>
        /// Writes the elements one after another into a single AllocHGlobal block, at offsets of i
        /// times the marshalled element size. For example, three 16-byte elements take 48 bytes,
        /// written at offsets 0, 16 and 32. One instance t is reused for every element. The block
        /// belongs to the caller, and ConvertIntPtrToStructArray frees it.
        /// </summary>
        public static IntPtr ConvertStructArraytoIntPtr(object[] objs, Type arrayType)
        {
            object t = Activator.CreateInstance(arrayType);
            int size = Marshal.SizeOf(t);
            IntPtr dataPtr = Marshal.AllocHGlobal(size * objs.Length);
            for (int i = 0; i < objs.Length; ++i)
            {
                IntPtr ptr = new IntPtr(dataPtr.ToInt64() + size * i);
                object o = (objs[i] as LibStruct).obj;
                if (LibDataType.Instance.CopyStructObjValue(ref t, o))
                {
                    Marshal.StructureToPtr(t, ptr, false);
                }
            }
            return dataPtr;
        }

        /// <summary>
        /// Reads structArray.Length consecutive elements from dataPtr into each LibStruct's obj,
        /// then frees dataPtr. Returns true whenever no exception occurs, whatever
        /// CopyStructObjValue returns for each element.
        /// </summary>
        public static bool ConvertIntPtrToStructArray(ref object[] structArray, IntPtr dataPtr, Type type)
        {
            bool ret = false;
            try
            {
                int size = Marshal.SizeOf(type);
                object commonStruct = Activator.CreateInstance(type);
                for (int i = 0; i < structArray.Length; ++i)
                {
                    Marshal.PtrToStructure(new IntPtr(dataPtr.ToInt64() + size * i), commonStruct);
                    LibDataType.Instance.CopyStructObjValue(ref (structArray[i] as LibStruct).obj, commonStruct);
                }
                ret = true;
            }
            catch (Exception ex)
            {
                LibMsg.ShowException(ex);
            }
            finally
            {
                Marshal.FreeHGlobal(dataPtr);
            }

            return ret;
        }

        /// <summary>
        /// A valid name is not null, is not a keyword (that case is reported), and is at most len
        /// characters after trimming (too long is also reported). It may contain only letters,
        /// digits, '_' and '@', and must not start with a digit. For example, "_v1" passes and "1v"
        /// fails.
        /// </summary>
        public static bool IsValidVarName(String name, int len)
        {
            if (name == null)
            {
                return false;
            }

            if (IsKeyWord(name))
            {
                LibMsg.ShowErr((int)LibMsgId.LIB_IsCustErr_KeyWordMatchErr, name);
                return false;
            }

            bool bRtn = true;

            try
            {
                name = name.Trim();
                if (name.Length > len)
                {
                    LibMsg.ShowErr((int)LibMsgId.LIB_IsCustErr_OverSizeErr, name);
                    bRtn = false;
                }
                else
                {
                    foreach (char c in name)
                    {
                        if ((!char.IsLetterOrDigit(c)) && (c != '_') && (c != '@'))
                        {
                            bRtn = false;
                            break;
                        }
                    }

                    //if not start with digit
                    if (bRtn && char.IsDigit(name[0]))
                    {
                        bRtn = false;
                    }
                }
            }
            catch (Exception ex)
            {
                LibMsg.ShowException(ex, name);
                bRtn = false;
            }

            return bRtn;
        }

        //return if string is a boolean, decimal, integer or string
        public static bool IsValidValueStr(String str)
        {
            if (IsBoolean(str) ||IsDecimal(str) || IsInteger(str) || IsString(str))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Tries the interpretations in a fixed order, and the first match wins. Quoted text
        /// returns its inner string, as in "\"abc\"" giving "abc". Text with a dot returns a
        /// Double, as in "3.5". Then comes true or false in any case, then an integer in the
        /// narrowest type, as in "42" giving Int16 and "70000" giving Int32. Last, the text is
        /// looked up through LibFsc.McVarGet. Blank, null or unmatched text gives null.
        /// </summary>
        public static Object ConvertStringToObj(String str)
        {
            if ((null == str) || String.Empty == str.Trim() || 0 == str.Trim().Length)
            {
                return null;
            }

            str = str.Trim();
            Object obj = new Object();

            String strTemp = "";

            if (IsStringAndConvt(ref strTemp, str))
            {
                obj = strTemp;
            }
            else if (IsDoubleAndConvt(ref obj, str))
            {
            }
            else if (IsBoolean(str))
            {
                obj = Boolean.Parse(str);
            }
            else if (IsNumAndConvt(ref obj, str))
            {
            }
            else if (LibFsc.Instance.McVarGet(ref obj, str))
            {
            }
            else
            {
                obj = null;
            }

            return obj;
        }

        /// <summary>
        /// Splits on one character and drops empty entries, so "a,,b" split on ',' gives "a" and
        /// "b". A failure, such as a null cmd, is reported and null is returned.
        /// </summary>
        public static String[] SplitCmd(String cmd, char splitChar)
        {
            String[] rtn = null;

            try
            {
                char[] seperator = { splitChar };
                rtn = cmd.Split(seperator, StringSplitOptions.RemoveEmptyEntries);
            }
            catch (Exception ex)
            {
                LibMsg.ShowException(ex, cmd);
            }

            return rtn;
        }

        /// <summary>
        /// Picks a default by type: an empty string for string and StringBuilder, false for
        /// Boolean, 0.0 for Double, and the int 0 for any other type.
        /// </summary>
        public static object GetDefaultValue(Type type)
        {
            object defValue = null;
            if (type == System.Type.GetType("System.String") || type == System.Type.GetType("System.Text.StringBuilder"))
            {
                defValue = "";
            }
            else if (type == System.Type.GetType("System.Boolean"))
            {
                defValue = false;
            }
            else if (type == System.Type.GetType("System.Double") || type == System.Type.GetType("System.float"))
            {
                defValue = 0.0;
            }
            else
            {
                defValue = 0;
            }

            Convert.ChangeType(defValue, type);
            return defValue;
        }

        /// <summary>
        /// True when the text is enclosed on both sides by the 0x201D quote character or by
        /// standard double quotes. Exceptions are reported and give false.
        /// </summary>
        public static bool IsString(String str)
        {
            bool bRtn = false;

            try
            {
                int len = str.Length;
                char[] charStr = str.ToCharArray();
                if ((charStr[0] == 0x201D) && (charStr[len - 1] == 0x201D))
                {
                    bRtn = true;
                }

                //allow string enclosed in standard double quote char too
                else if (str.StartsWith("\"") && str.EndsWith("\""))
                {
                    bRtn = true;
                }
            }
            catch (Exception ex)
            {
                LibMsg.ShowException(ex, str);
                bRtn = false;
            }

            return bRtn;
        }

        /// <summary>
        /// Only "true" and "false" count as keywords, compared after trimming and lowercasing, so
        /// "TRUE " also matches.
        /// </summary>
        public static bool IsKeyWord(String name)
        {
            string[] keyWords = { "true", "false" };
            bool bRtn = false;

            try
            {
                name = name.Trim();
                foreach (string keyWord in keyWords)
                {
                    if (keyWord.Equals(name.ToLower()))
                    {
                        bRtn = true; //err
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                LibMsg.ShowException(ex, name);
                bRtn = false;
            }

            return bRtn;
        }

        /// <summary>
        /// The pattern allows zero digits, so an empty string or a lone sign also passes.
        /// IsNumAndConvt relies on Int64.TryParse to reject those.
        /// </summary>
        public static bool IsInteger(String str)
        {
            if (null == str)
            {
                return false;
            }

            try
            {
                str = str.Trim();
                Regex regPos = new Regex(@"^[-+]?[0-9]*$");
                return regPos.IsMatch(str);
            }
            catch (Exception ex)
            {
                LibMsg.ShowException(ex, str);
            }
            return false;
        }

        /// <summary>
        /// Matches only "true" or "false", ignoring case and surrounding whitespace.
        /// </summary>
        public static bool IsBoolean(String str)
        {
            if (null == str)
            {
                return false;
            }
            try
            {
                str = str.Trim();
                if (0 == str.Length)
                {
                    return false;
                }

                str = str.ToLower();

                if (str == "true" || str == "false")
                {
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                LibMsg.ShowException(ex, str);
                return false;
            }
        }

        /// <summary>
        /// Needs a '.' in the text and a successful Double parse. "5" is therefore not a decimal,
        /// even though it parses as a Double.
        /// </summary>
        public static bool IsDecimal(String str)
        {
            bool bRtn = false;

            try
            {
                if (str.Contains("."))
                {
                    Double obj;
                    if (Double.TryParse(str, out obj))
                    {
                        bRtn = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LibMsg.ShowException(ex, str);
                bRtn = false;
            }

            return bRtn;
        }

        /// <summary>
        /// Sets str to the text between the quotes and returns true. The 0x201D form is recognised
        /// by its first character alone, and the text is cut at the last 0x201D. The standard
        /// double-quote form needs quotes at both ends. For example, "\"ab\"" gives "ab". On any
        /// other input str stays empty.
        /// </summary>
        public static bool IsStringAndConvt(ref String str, String orgStr)
        {
            bool bRtn = false;
            str = String.Empty;

            try
            {
                char[] charStr = orgStr.ToCharArray();
                if (charStr[0] == 0x201D)
                {
                    str = orgStr.Substring(1);
                    str = str.Remove(str.LastIndexOf(charStr[0])); //remove last 0x201D
                    bRtn = true;
                }

                //allow string enclosed in standard double quote char too
                else if (orgStr.StartsWith("\"") && orgStr.EndsWith("\""))
                {
                    str = orgStr.Substring(1);
                    str = str.Remove(str.LastIndexOf('"')); //remove last "
                    bRtn = true;
                }
            }
            catch (Exception ex)
            {
                LibMsg.ShowException(ex, str);
                bRtn = false;
            }

            return bRtn;
        }

        /// <summary>
        /// Same dot-and-parse test as IsDecimal, but also stores the parsed Double in obj.
        /// </summary>
        public static bool IsDoubleAndConvt(ref Object obj, String str)
        {
            bool bRtn = false;

            try
            {
                if (str.Contains("."))
                {
                    Double doub;
                    if (Double.TryParse(str, out doub))
                    {
                        obj = doub;
                        bRtn = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LibMsg.ShowException(ex, str);
                bRtn = false;
            }

            return bRtn;
        }

        /// <summary>
        /// Stores the integer in the smallest type that holds it. Values from -32768 to 32767
        /// become Int16, values within the Int32 range become Int32, and larger ones stay Int64.
        /// For example, "40000" becomes Int32 and "3000000000" becomes Int64. Text that does not
        /// fit Int64 returns false and leaves obj unchanged.
        /// </summary>
        public static bool IsNumAndConvt(ref Object obj, String str)
        {
            bool bRtn = false;
            try
            {
                Int64 bigNumVal;
                if (IsInteger(str) && Int64.TryParse(str, out bigNumVal))
                {
                    Int32 intVal;
                    Int16 shotVal;
                    if ((bigNumVal >= (long)-32768) && (bigNumVal <= (long)32767) && Int16.TryParse(str, out shotVal))
                    {
                        obj = shotVal;
                    }

                    //not short, to check integer
                    else if ((bigNumVal >= (long)-2147483648) && (bigNumVal <= (long)2147483647) && Int32.TryParse(str, out intVal))
                    {
                        obj = intVal;
                    }

                    //to save as long
                    else
                    {
                        obj = bigNumVal;
                    }
                    bRtn = true;
                }
            }
            catch (Exception ex)
            {
                LibMsg.ShowException(ex, str);
                bRtn = false;
            }

            return bRtn;
        }

        /// <summary>
        /// symbol gives the opening and closing characters in positions 0 and 1. Different
        /// characters must occur equally often, so "(a(b)" fails with 2 against 1. When both
        /// characters are the same, only the first branch ever counts, and the total must be even.
        /// A mismatch is reported as a pairing error.
        /// </summary>
        public static bool ContainsValidPair(String str, String symbol)
        {
            bool bRtn = false;

            try
            {
                int sCount = 0, eCount = 0;

                foreach (Char c in str)
                {
                    if (c == symbol[0])
                    {
                        sCount++;
                    }
                    else if (c == symbol[1])
                    {
                        eCount++;
                    }
                }
                if (symbol[0] == symbol[1])
                {
                    bRtn = (((sCount + eCount) % 2) == 0);
                }
                else
                {
                    bRtn = (sCount == eCount);
                }

                if (!bRtn)
                {
                    LibMsg.ShowErr((int)LibMsgId.LIB_IsCustErr_PairExpErr);
                }
            }
            catch (Exception ex)
            {
                LibMsg.ShowException(ex, str);
                bRtn = false;
            }

            return bRtn;
        }

        /// <summary>
        /// For DLL calls, string types become StringBuilder so the callee can write into a buffer,
        /// and typeName is also rewritten. Any other type gets "&amp;", which Type.GetType resolves
        /// as a by-ref type, so "System.Int32" becomes "System.Int32&amp;". COM type names are
        /// returned unchanged.
        /// </summary>
        public static string GetRefParamType(ref String type, LibFsc.ELibType libType)
        {
            String typeName = null;

            if (libType == LibFsc.ELibType.LIB_DLL)//for C# /Dll
            {
                if (type.Contains("System.String") || type.Equals("System.Text.StringBuilder"))
                {
                    type = "System.Text.StringBuilder";
                    typeName = type;
                }
                else
                {
                    typeName = type + "&";
                }
            }
            else//for Com
            {
                typeName = type;
            }

            return typeName;
        }

        /// <summary>
        /// Builds a pointer to a pointer. It allocates unmanaged memory sized for typeName's
        /// default instance ("System.Int32&amp;" gives 4 bytes for Int32). It then pins a boxed
        /// copy of that IntPtr in gch and returns the address of the pinned box. Any handle still
        /// held from an earlier call is freed first. Errors are reported and IntPtr.Zero is
        /// returned.
        /// </summary>
        public static IntPtr Ptr2PtrToIntPtr(object obj, string typeName)
        {
            IntPtr ptrPtr = IntPtr.Zero;
            try
            {
                if(typeName.Contains("&"))
                {
                    typeName = typeName.Substring(0, typeName.IndexOf('&'));
                }
                ptrPtr = Marshal.AllocHGlobal(Marshal.SizeOf(Activator.CreateInstance(Type.GetType(typeName))));
                if (gch.IsAllocated)
                {
                    gch.Free();
                }
                gch = GCHandle.Alloc(ptrPtr, GCHandleType.Pinned);
                ptrPtr = gch.AddrOfPinnedObject();
            }
            catch (Exception ex)
            {
                LibMsg.ShowException(ex);
            }

            return ptrPtr;
        }

        /// <summary>
        /// Reads the pointer stored at ptr, marshals a value of the given type from the memory it
        /// points to, and stores that value in obj. Whether it succeeds or not, it then frees the
        /// block whose address was stored and releases gch.
        /// </summary>
        public static bool IntPtrToPtr2Ptr(ref object obj, IntPtr ptr, Type type)
        {
            bool ret = true;
            IntPtr localPtr = IntPtr.Zero;
            try
            {
                localPtr = (IntPtr)Marshal.PtrToStructure(ptr, typeof(IntPtr));
                object val = Marshal.PtrToStructure(localPtr, type);
                obj = val;
            }
            catch (Exception ex)
            {
                LibMsg.ShowException(ex);
                ret = false;
            }
            finally
            {
                Marshal.FreeHGlobal(localPtr);
                //free gch
                if (gch.IsAllocated)
                {
                    gch.Free();
                }
            }

            return ret;
        }

        /// <summary>
        /// Tries Int32, Int64, Double and Boolean in that order and falls back to String. For
        /// example, "5000000000" gives Int64 and "1.5" gives Double.
        /// </summary>
        public static Type TryDataType(string val)
        {
            Type type = null;
            try
            {
                int intVal;
                long longVal;
                double dbVal;
                bool bVal;
                if (Int32.TryParse(val, out intVal))
                {
                    type = System.Type.GetType("System.Int32");
                }
                else if (Int64.TryParse(val, out longVal))
                {
                    type = System.Type.GetType("System.Int64");
                }
                else if (Double.TryParse(val, out dbVal))
                {
                    type = System.Type.GetType("System.Double");
                }
                else if (Boolean.TryParse(val, out bVal))
                {
                    type = System.Type.GetType("System.Boolean");
                }
                else
                {
                    type = System.Type.GetType("System.String");
                }
            }
            catch (Exception ex)
            {
                LibMsg.ShowException(ex);
            }
            return type;
        }

        /// <summary>
        /// Prepares one call argument. The by-ref or by-value rules pick the type. A StringBuilder
        /// target gets a 512-character buffer holding the text. Any other target is converted to
        /// the type, or to its element type for a by-ref type. A value containing a double quote
        /// has its quotes stripped. Pointer-to-pointer arguments then become an IntPtr from
        /// Ptr2PtrToIntPtr. Any failure, including an unresolved type name, is reported as a
        /// parameter type mismatch and returns null.
        /// </summary>
        public static Type ConvertType(ref object param, string typeName, bool isByRef, string nvName, bool isEnum, bool isPtr2Ptr, LibFsc.ELibType libType)
        {
            Type type = null;
            try
            {
                if (isByRef)//ByRef parameter
                {
                    type = ConvertRefType(ref param, ref typeName, nvName, isEnum, libType);
                }
                else//ByVal
                {
                    type = ConvertValueType(ref param, ref typeName, nvName, isEnum, libType);
                }

                if (typeName.Contains("System.Text.StringBuilder"))
                {
                    param = new System.Text.StringBuilder((string)param, 512);
                }
                else
                {
                    param = Convert.ChangeType(param, type.IsByRef ? type.GetElementType() : type);
                }

                if (param.ToString().Contains("\""))
                {
                    String value = "";
                    IsStringAndConvt(ref value, param.ToString());
                    param = value;
                }

                if (isPtr2Ptr)
                {
                    IntPtr ptrPtr = Ptr2PtrToIntPtr(param, typeName);
                    param = ptrPtr;
                    type = System.Type.GetType("System.IntPtr");
                }
            }
            catch
            {
                LibMsg.ShowPostTestErrMsg((int)LibMsgId.LIB_PostTestErr_ParaTypeUnmatched, param.ToString());
                type = null;
            }

            return type;
        }

        /// <summary>
        /// The literal text "null", in any case, becomes IntPtr.Zero. When the argument text equals
        /// nvName, it is replaced by a default for the target type: a new object, an empty string,
        /// false or 0. For System.Object, any other text has its type inferred by TryDataType.
        /// Enums always become a by-value Int32, and non-numeric enum text becomes 0.
        /// </summary>
        public static Type ConvertRefType(ref object param, ref string typeName, string nvName, bool isEnum, LibFsc.ELibType libType)
        {
            Type type = null;
            typeName = GetRefParamType(ref typeName, libType);
            type = System.Type.GetType(typeName);

            if (param.ToString().ToLower().Equals("null"))
            {
                //for freeing memory
                typeName = "System.IntPtr";
                type = typeof(IntPtr);
                param = IntPtr.Zero;
            }
            else if (typeName.Contains("System.Object"))
            {
                if (param.ToString() == nvName.ToString())
                {
                    param = new object();
                }
                else
                {
                    type = TryDataType(param.ToString());
                }
            }
            else if (typeName.Contains("System.String"))
            {
                if (param.ToString() == nvName.ToString())
                {
                    param = "";
                }
            }
            else if (typeName.Contains("System.Text.StringBuilder"))
            {
                if (param.ToString() == nvName.ToString())
                {
                    param = "";
                }
            }
            else if (typeName.Contains("System.Boolean"))
            {
                if (param.ToString() == nvName.ToString())
                {
                    param = false;
                }
            }
            else if (isEnum)
            {
                int val;
                if (!Int32.TryParse(param.ToString(), out val))
                {
                    param = 0;
                }
                type = System.Type.GetType("System.Int32");
            }
            else if (param.ToString() == nvName.ToString())//numeric type
            {
                param = 0;
            }

            return type;
        }

        /// <summary>
        /// Enums are passed as Int32. A COM parameter of type System.Object gets a concrete type
        /// inferred from its text. Any other type name is resolved as it stands.
        /// </summary>
        public static Type ConvertValueType(ref object param, ref string typeName, string nvName, bool isEnum, LibFsc.ELibType libType)
        {
            if (isEnum)
            {
                typeName = "System.Int32";
            }

            //COM param convert
            else if (libType == LibFsc.ELibType.LIB_COM && typeName.Equals("System.Object"))
            {
                ConvertComObjParamType(param.ToString(), ref typeName);
            }

            return System.Type.GetType(typeName);
        }

        /// <summary>
        /// Uses the same order as TryDataType: Int32, Int64, Double, Boolean. Unlike TryDataType,
        /// it leaves type unchanged when nothing parses.
        /// </summary>
        public static void ConvertComObjParamType(String val, ref String type)
        {
            Int32 intVal;
            Int64 longVal;
            double dbVal;
            bool bVal;

            if (Int32.TryParse(val, out intVal))
            {
                type = "System.Int32";
            }
            else if (Int64.TryParse(val, out longVal))
            {
                type = "System.Int64";
            }
            else if (Double.TryParse(val, out dbVal))
            {
                type = "System.Double";
            }
            else if (bool.TryParse(val, out bVal))
            {
                type = "System.Boolean";
            }
        }

        /// <summary>
        /// Releases the shared pinned handle if one is still held.
        /// </summary>
        public static void Clean()
        {
            if (gch.IsAllocated)
            {
                gch.Free();
            }
        }

        /// <summary>
        /// True only for text with a "0x" prefix of either case, followed by digits that parse as a
        /// hexadecimal Int32.
        /// </summary>
        private static bool IsHexNumber(string str)
        {
            int parsedValue = 0;
            if (str.Length > 2 && str.Substring(0, 2).ToLowerInvariant() == "0x")
            {
                if (Int32.TryParse(str.Substring(2), System.Globalization.NumberStyles.HexNumber,
                      System.Globalization.CultureInfo.InvariantCulture, out parsedValue))
                    return true;
            }

            return false;
        }
        /// <summary>
        /// Drops the first two characters, parses the rest as hexadecimal Int64 and narrows it to
        /// Int32, so "0x1F" gives 31. Values above the Int32 range throw on conversion.
        /// </summary>
        private static int ConvertHexToInt(string hexStr)
        {
            hexStr = hexStr.Substring(2);

            return (int)Convert.ChangeType(Int64.Parse(hexStr, System.Globalization.NumberStyles.AllowHexSpecifier), Type.GetType("System.Int32"));
        }
        /// <summary>
        /// The single pinned handle shared by the pointer-to-pointer helpers. Each new
        /// Ptr2PtrToIntPtr call frees the previous handle, so only one such argument stays pinned
        /// at a time.
        /// </summary>
        private static GCHandle gch;
    }
}
