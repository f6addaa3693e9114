using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

namespace Selmetra.Calibration.Metcal.Fsc
{
    public class LibDataType
    {
        // LibDataType is a singleton class
        private static readonly LibDataType instance = new LibDataType();
        public static LibDataType Instance
        {
            get { return instance; }
        }
        private LibDataType() { }

        // members
        private static List<LibStruct> typeStructList = new List<LibStruct>();
        private static List<LibStruct> objStructList = new List<LibStruct>();
        private static List<LibArray> objArrayList = new List<LibArray>();

        #region enum member
        enum EDataType
        {
            DATA_STRUCT,
            DATA_ARRAY,
            DATA_UNKNOWN
        }
        enum EStructType
        {
            STRUCT_DEFINE,
            STRUCT_NEW,
            STRUCT_GET,
            STRUCT_SET,
            STRUCT_UNKNOWN
        }
        enum EArrayType
        {
            ARRAY_BASIC_NEW,
            ARRAY_BASIC_GET,
            ARRAY_BASIC_SET,

            ARRAY_STRUCT_NEW,
            ARRAY_STRUCT_GET,
            ARRAY_STRUCT_SET,

            ARRAY_UNKNOWN
        }
        #endregion enum member

        // clears member lists
        public void ObjClear()
        {
            objArrayList.Clear();
            typeStructList.Clear();
            objStructList.Clear();
        }

        // checks whether the given command is valid
        public bool IsValidCmd(string cmd)
        {
            bool isValid = false;
            string objName = "";
            object objValue = null;

            // Validation runs the same parser as execution with the run flag off, so checking a
            // command never creates, changes or removes an object.
            switch (GetDataType(cmd))
            {
                case EDataType.DATA_STRUCT:
                    isValid = StructRun(ref objName, ref objValue, cmd, false);
                    break;

                case EDataType.DATA_ARRAY:
                    isValid = ArrayRun(ref objName, ref objValue, cmd, false);
                    break;
            }

            return isValid;
        }

        // checks whether the given object name is valid
        public bool IsValidObjName(ref string objName, string cmd)
        {
            bool isValid = false;
            EDataType dataType = GetDataType(cmd);

            switch (dataType)
            {
                case EDataType.DATA_STRUCT:
                    string structName = "";
                    switch (GetStructCmdType(cmd))
                    {
                        case EStructType.STRUCT_DEFINE:
                            string[] members = null;
                            isValid = GetStructTypeInfo(ref objName, ref members, cmd);
                            break;
                        case EStructType.STRUCT_NEW:
                            isValid = GetStructObjInfo(ref objName, ref structName, cmd);
                            break;
                    }
                    break;

                case EDataType.DATA_ARRAY:
                    string size = "";
                    structName = "";
                    switch (GetArrayCmdType(cmd))
                    {
                        case EArrayType.ARRAY_BASIC_NEW:
                            isValid = GetBasicArrayObjInfo(ref objName, ref size, cmd);
                            break;
                        case EArrayType.ARRAY_STRUCT_NEW:
                            isValid = GetStructArrayObjInfo(ref objName, ref structName, ref size, cmd);
                            break;
                    }
                    break;
            }

            return isValid;
        }

        // interprets and runs the given command
        public bool LibDataRun(ref string objName, ref object objValue, string cmd)
        {
            // The run flag makes the parsers both validate and apply the command; the out name and
            // value are reset first so a command that matches no category returns an empty name
            // and a null value.
            bool isRunTime = true;
            bool isSuccess = false;
            objName = string.Empty;
            objValue = null;

            switch (GetDataType(cmd))
            {
                case EDataType.DATA_STRUCT:
                    isSuccess = StructRun(ref objName, ref objValue, cmd, isRunTime);
                    break;

                case EDataType.DATA_ARRAY:
                    isSuccess = ArrayRun(ref objName, ref objValue, cmd, isRunTime);
                    break;
            }

            return isSuccess;
        }

        // returns the Data type if cmd is array or structure,
        // otherwise returns unkonwn
        public LibFsc.ECmdType GetCmdType(string cmd)
        {
            try
            {
                // Only element reads and writes of arrays count as data-type commands here;
                // creation commands and plain record get or set fall through to CMD_OTHER.
                if (IsBasicArraySet(cmd) || IsBasicArrayGet(cmd) ||
                    IsStructArraySet(cmd) || IsStructArrayGet(cmd))
                {
                    return LibFsc.ECmdType.CMD_DATATYPE;
                }
                else
                {
                    return LibFsc.ECmdType.CMD_OTHER;
                }
            }
            catch (Exception exp)
            {
                LibMsg.ShowException(exp, cmd);
            }

            return LibFsc.ECmdType.CMD_UNKNOWN;
        }

        // sets the variable at given index with its new value
        public bool UpdateVarValue(string[] paramNameList, object[] paramValList,
                                    ConfigInfo methConfig, int index)
        {
            // checks whether the type variable is object of 
            // ptr2ptr type, that's the address of another ptr not the value directly
            if (methConfig.IsPtr2PtrList[index])
            {
                object ptrObj = null;
                string typeName = methConfig.TypeListName[index];
                // if ptr2ptr as out or ret, 
                // the variable's type is not pointer type, and need to get the raw type without '&'.
                if (typeName.Contains("&"))
                {
                    typeName = typeName.Substring(0, typeName.IndexOf('&'));
                }
                Type type = System.Type.GetType(typeName);
                // converts pointer to ptr2ptr var
                if (LibUtil.IntPtrToPtr2Ptr(ref ptrObj, (IntPtr)paramValList[index], type) && ptrObj != null)
                {
                    paramValList[index] = ptrObj;
                    paramValList[index] = Convert.ChangeType(paramValList[index], type);
                }
            }

            // set variable value
            return LibFsc.Instance.McVarSet(paramNameList[index].ToString(),
                                            paramValList[index].ToString());
        }

        // returns the struct obj with the given name
        public LibStruct GetStructObjFromList(string objName)
        {
            LibStruct tStruct = null;
            for (int index = 0; index < objStructList.Count; index++)
            {
                if (objStructList[index].name.ToString().Equals(objName))
                {
                    tStruct = objStructList[index];
                    break;
                }
            }
            return tStruct;
        }

        // returns the array obj with given name
        public LibArray GetArrayObjFromList(string objName)
        {
            LibArray tArray = null;
            foreach (var obj in objArrayList)
            {
                if (obj.name.ToString().Equals(objName))
                {
                    tArray = obj;
                    break;
                }
            }
            return tArray;
        }

        // updates the Object with given value
        public bool UpdStructObj(string name, IntPtr value)
        {
            LibStruct tStructObj = GetStructObjFromList(name);
            if (tStructObj == null)
            {
                return false;
            }
            return LibUtil.ConvertIntPtrToStruct(ref tStructObj, value, tStructObj.type);
        }

        // sets the value of obj from the given basic array
        public bool UpdBasicArrayObj(string name, System.Array values)
        {
            LibArray tLibArray = GetArrayObjFromList(name);
            if (tLibArray == null)
            {
                return false;
            }
            tLibArray.UpdObj(ref tLibArray, values);
            return true;
        }

        // sets the value of object from the given structure array
        public bool UpdStructArrayObj(string name, IntPtr value)
        {
            LibArray tLibArray = GetArrayObjFromList(name);
            if (tLibArray == null)
            {
                return false;
            }
            var type = tLibArray.intPtrType;
            return LibUtil.ConvertIntPtrToStructArray(ref tLibArray.obj, value, type);
        }

        // creates a dynamic structure and returns its Type object
        //      name: full name for the new type
        //      members: list of members of the new type
        //      memberTypeList: list of type name for given memberList,
        //                      if null, every member is of type System.Object.
        //      the member types in memberTypeList are sorted as in members
        public Type StructTypeCreate(string name, string[] members, List<string> memberTypeList)
        {
            Type type = null;
            try
            {   
                // Every call defines a new dynamic assembly with a single module, so redefining a
                // record under the same name yields a distinct Type rather than failing on a
                // duplicate type name; earlier types stay loaded for the life of the AppDomain
                // because the assembly is run-only.
                var domain = AppDomain.CurrentDomain;
                var asmName = new AssemblyName();
                asmName.Name = "MyAssembly";
                var asmBuilder = domain.DefineDynamicAssembly(asmName, AssemblyBuilderAccess.Run);
                var moduBuilder = asmBuilder.DefineDynamicModule("tempModule");
                // Sequential layout keeps fields in declaration order, which the member-by-index
                // copies below depend on when matching script members to native fields.
                var typeBuilder = moduBuilder.DefineType(name, TypeAttributes.Public |
                                                        TypeAttributes.SequentialLayout |
                                                        TypeAttributes.Sealed |
                                                        TypeAttributes.Serializable);
                int i = 0;
                foreach (var memberName in members)
                {
                    // '*' is stripped from the field name, so a member written "*p" becomes field
                    // "p", while the member list keeps its original spelling.
                    var tMemberName = memberName.Replace("*", "");
                    Type fieldType;

                    if (memberTypeList == null)     // members are of type object
                    {
                        fieldType = Type.GetType("System.Object");
                    }
                    else   // typeList is non-null
                    {
                        // memberTypeList is read in step with members, so it must hold at least as
                        // many entries as there are members, in the same order.
                        fieldType = Type.GetType(memberTypeList[i++]);
                    }
                    typeBuilder.DefineField(tMemberName, fieldType, FieldAttributes.Public);
                }
                type = typeBuilder.CreateType();
            }
            catch (Exception exp)
            {
                LibMsg.ShowException(exp, name);
            }

            return type;
        }

        // copies the struct fields: sourceObj to destObj
        public bool CopyStructObjValue(ref object destObj, object sourceObj)
        {
            if (destObj == null)
            {
                return false;
            }

            bool success = false;
            var type1 = sourceObj.GetType();
            var type2 = destObj.GetType();
            FieldInfo[] fields = type1.GetFields();

            // if both structures have same numbers of members
            if (fields.Length == type2.GetFields().Length)
            {
                // assign type1's value to type2 
                foreach (var field in fields) // goes through each fields in source
                {
                    var value = field.GetValue(sourceObj);
                    var tField = type2.GetField(field.Name);
                    var tyepX = field.FieldType;
                    // Values whose runtime type differs from the source field type are converted
                    // with Convert.ChangeType, which throws if no conversion exists; a member never
                    // assigned (null) is copied as it is.
                    if (value != null && value.GetType() != tyepX)
                    {
                        value = Convert.ChangeType(value, tyepX);
                    }
                    tField.SetValue(destObj, value);
                }
                success = true;
            }
            return success;
        }

        // copies the struct fields: sourceObj to destObj
        public bool CopyStructToPtr(ref object destObj, LibStruct sourceObj)
        {
            bool success = false;

            if (destObj == null)
            {
                return false;
            }
            try
            {
                var sourceType = sourceObj.obj.GetType();
                var destType = destObj.GetType();
                FieldInfo[] sourceFields = sourceType.GetFields();

                // if both structures have the same type
                if (sourceType == destType)
                {
                    // assign sourceObj's value to destObj 
                    for (int i = 0; i < sourceFields.Length; i++)
                    {
                        var sValue = sourceFields[i].GetValue(sourceObj.obj);
                        var destField = destType.GetField(sourceFields[i].Name);
                        var type = Type.GetType(sourceObj.members[i].DataTypeName);
                        // A pointer-to-pointer member is passed to native code as an IntPtr, so
                        // its value is converted to IntPtr instead of to its declared type.
                        if (sourceObj.members[i].IsPtr2Ptr)
                        {
                            type = Type.GetType("System.IntPtr");
                        }
                        if (sValue.GetType() != type)
                        {
                            sValue = Convert.ChangeType(sValue, type);
                        }
                        destField.SetValue(destObj, sValue);
                    }
                    success = true;
                }
            }
            catch(Exception exp)
            {
                LibMsg.ShowException(exp);
                success = false;
            }

            return success;
        }

        // copies the struct fields: sourceObj to destObj
        public bool CopyStructObjFromPtr(ref LibStruct destObj, object sourceObj)
        {
            if (destObj == null)
            {
                return false;
            }

            bool success = false;
            var sourceType = sourceObj.GetType();
            var destType = destObj.obj.GetType();
            FieldInfo[] sourceFields = sourceType.GetFields();

            // if both structures have the same type
            if (sourceType == destType)
            {
                // assign sourceObj's value to destObj 
                for (int i = 0; i < sourceFields.Length; i++)
                {
                    var sValue = sourceFields[i].GetValue(sourceObj); 
                    var destField = destType.GetField(sourceFields[i].Name);
                    // The target type comes from the record definition found by Type name, not
                    // from destObj's own members list; if no definition with that name exists this
                    // dereferences null and throws.
                    Type type = Type.GetType(LibDataType.Instance.GetLibStructObjDef(destObj).members[i].DataTypeName);
                    // The pointer-to-pointer flag is read from destObj's own members, so destObj
                    // and its definition must list members in the same order.
                    if(destObj.members[i].IsPtr2Ptr)
                    {
                        object ptrObj = null;
                        var typeName = destObj.members[i].DataTypeName;
                        // if ptr2ptr as out or ret, 
                        // the variable's type is not pointer type, and need to get the raw type without '&'.
                        if (typeName.Contains("&"))
                        {
                            typeName = typeName.Substring(0, typeName.IndexOf('&'));
                        }
                        var tType = System.Type.GetType(typeName);
                        // converts pointer to ptr2ptr var
                        success = LibUtil.IntPtrToPtr2Ptr(ref ptrObj, (IntPtr)sValue, tType);
                        if (success && ptrObj != null)
                        {
                            sValue = ptrObj;
                            sValue = Convert.ChangeType(sValue, tType);
                        }
                    }
                    else if (sValue != null && sValue.GetType() != type)
                    {
                        sValue = Convert.ChangeType(sValue, type);
                    }
                    destField.SetValue(destObj.obj, sValue);
                }
                success = true;
            }
            return success;
        }

        // gets the LibStructObjDef for the given LibStruct object
        public LibStruct GetLibStructObjDef(LibStruct structObj)
        {
            var tStruct = structObj.obj.GetType();
            // The lookup key is the Type's name string; since StructTypeCreate uses the script
            // record name as the type name, this matches the entry added by a define command.
            return GetStructObjFromList(tStruct.ToString(), typeStructList);
        }

        // returns true, there's any member variables with PTR2PTR type
        public bool IsStructWithPtr2PtrMember(LibStruct structDef)
        {
            bool hasPtr2Ptr = false;
            for (int index = 0; index < structDef.members.Count; index++)
            {
                if(structDef.members[index].IsPtr2Ptr)
                {
                    hasPtr2Ptr = true;
                    break;
                }
            }

            return hasPtr2Ptr;
        }

        #region struct
        // checks whether the given command is related to structure object and runs the command
        private bool StructRun(ref string objName, ref object objValue, string cmd, bool isRunTime)
        {
            bool success = false;
            string structName = "";
            string valStr = "";
            string memberVal = "";
            string nvName = "";

            switch (GetStructCmdType(cmd))
            {
                case EStructType.STRUCT_DEFINE:
                    string[] memberList = null;
                    success = GetStructTypeInfo(ref structName, ref memberList, cmd);
                    // The non-short-circuit '&' evaluates both sides, which is harmless here
                    // because both are plain booleans.
                    if (isRunTime & success)
                    {
                        // removes from list, if there's existing object with same type name
                        RemoveStructObjIfExist(structName, typeStructList);

                        // creates struct datatype
                        Type type = StructTypeCreate(structName, memberList, null);
                        // When type creation fails, success stays true from parsing, so the
                        // command still reports success with no type added.
                        if (type != null)
                        {
                            LibStruct objX = new LibStruct(structName, type, memberList);
                            typeStructList.Add(objX);
                            success = true;
                        }
                        // objName and objValue are set only at run time, so validation leaves them
                        // empty.
                        objName = structName;
                        objValue = "Struct";
                    }
                    break;

                case EStructType.STRUCT_NEW:
                    success = GetStructObjInfo(ref objName, ref structName, cmd);
                    if (isRunTime & success)
                    {
                        // removes from list, if there's existing object with same name
                        RemoveStructObjIfExist(objName, objStructList);

                        // create new structure object
                        LibStruct tStructObj = StructObjCreate(objName, structName);
                        if (tStructObj != null)
                        {
                            objStructList.Add(tStructObj);
                            success = true;
                        }

                        objValue = "Struct Object";
                    }
                    break;

                case EStructType.STRUCT_GET:
                    success = StructObjGetInfo(ref nvName, ref objName, ref valStr, cmd);
                    if (isRunTime & success)
                    {
                        object memberObj = StructObjGetMemberValue(objName, valStr);
                        // A missing object or member yields null, and the script variable is left
                        // unchanged, with success still true from parsing.
                        memberVal = memberObj != null ? memberObj.ToString() : null;
                        if (memberVal != null)
                            success = LibFsc.Instance.McVarSet(nvName, memberVal);

                        objName = string.Format("{0}.{1}", objName, valStr);
                        objValue = memberVal;
                    }
                    break;

                case EStructType.STRUCT_SET:
                    success = StructObjSetInfo(ref objName, ref valStr, ref structName, cmd);
                    if (isRunTime & success)
                    {
                        success = StructObjSetMemberValue(objName, valStr, structName);

                        // The member is read back to report the stored value; if the member or
                        // object does not exist the value is null and the failed set is returned.
                        objValue = StructObjGetMemberValue(objName, valStr)?.ToString();
                        objName = string.Format("{0}.{1}", objName, valStr);
                    }
                    break;
            }

            return success;
        }

        // returns the structure command type
        private EStructType GetStructCmdType(string cmd)
        {
            EStructType type = EStructType.STRUCT_UNKNOWN;

            // A pair of braces anywhere in the command marks a record definition, and this test
            // runs before NEW, set and get, so braces inside a value would also be read as a
            // definition.
            if (cmd.Contains("{") && cmd.Contains("}"))
            {
                type = EStructType.STRUCT_DEFINE;
            }
            else if (cmd.Contains(string.Format(" {0} ", "NEW")))
            {
                type = EStructType.STRUCT_NEW;
            }
            else if (IsStructSet(cmd))
            {
                type = EStructType.STRUCT_SET;
            }
            else if (IsStructGet(cmd))
            {
                type = EStructType.STRUCT_GET;
            }

            return type;
        }

        // creates structure object of given type
        private LibStruct StructObjCreate(string objName, string structName)
        {
            LibStruct structObj = null;

            // The record type must already be defined; creating an object of an undefined type
            // reports an error and adds nothing.
            if (!IsStructObjExist(structName, typeStructList))
            {
                LibMsg.ShowErr(14117, structName);
                return null;
            }

            //  creates new object with given struct type
            try
            {
                LibStruct type = GetStructTypeFromList(structName);
                object obj = Activator.CreateInstance(type.type);
                // The new instance is stored on the shared type entry before being handed to the
                // object constructor, so the type entry's obj field always points at the most
                // recently created instance.
                type.obj = obj;
                structObj = new LibStruct(objName, type);
            }
            catch (Exception exp)
            {
                LibMsg.ShowException(exp, objName);
            }
            return structObj;
        }

        // returns the value of given member of the structure object
        private object StructObjGetMemberValue(string objName, string memberName)
        {
            object val = null;
            try
            {
                LibStruct tLibStruct = GetStructObjFromList(objName, objStructList);
                if (tLibStruct != null)
                {
                    val = tLibStruct.obj.GetType().GetField(memberName).GetValue(tLibStruct.obj);
                }
            }
            catch (Exception exp)
            {
                LibMsg.ShowException(exp, memberName);
            }

            return val;
        }


        // sets the given value to the given member of the structure object
        private bool StructObjSetMemberValue(string objName, string memberName, string valStr)
        {
            bool success = false;
            try
            {
                LibStruct tLibStruct = GetStructObjFromList(objName, objStructList);
                // The value text is turned into an object before assignment; text that converts to
                // null is rejected, so a member can never be set to null from a script.
                object tObj = LibUtil.ConvertStringToObj(valStr);
                if (tLibStruct != null && tObj != null)
                {
                    tLibStruct.obj.GetType().GetField(memberName).SetValue(tLibStruct.obj, tObj);
                    success = true;
                }
            }
            catch (Exception exp)
            {
                LibMsg.ShowException(exp, memberName);
            }

            return success;
        }

        // replaces the given string with new string (case insensitive)
        private string ReplaceStringCI(string cmd, string toReplace, string replaceWith)
        {
            // Splitting on single spaces means consecutive spaces produce empty tokens that
            // reappear as extra spaces after rejoining; only the final Trim removes them at the
            // ends.
            string[] splitWithSpace = cmd.Split(new char[] { ' ' });
            string fullSchString = string.Empty;

            int index = 0;
            for (; index < splitWithSpace.Length; index++)
            {
                // Only whole space-separated tokens are compared, so "STRUCT" inside a longer word
                // or glued to a brace is not replaced.
                if (splitWithSpace[index].ToUpper().Equals(toReplace.ToUpper()))
                {
                    splitWithSpace[index] = replaceWith;
                }
                fullSchString += splitWithSpace[index] + " ";
            }
            return fullSchString.Trim();
        }

        // returns the name and member fields of given command's structure object
        private bool GetStructTypeInfo(ref string name, ref string[] members, string cmd)
        {
            bool success = false;
            name = "";

            // if string has both '{' and '}'
            if (cmd.Contains("{") &&
                cmd.Contains("}") &&
                cmd.IndexOf('{') != cmd.IndexOf('}') - 1)
            {
                // replace struct with white space case insensitive
                name = ReplaceStringCI(cmd, "STRUCT", string.Empty);

                // Now we have "struct name { members list }"
                // get struct's name and combine multiple space in between to single white space
                name = name.Substring(0, name.IndexOf('{')).Trim();
            }

            // is valid name
            if (!LibUtil.IsValidVarName(name, 32))
            {
                return false;
            }

            members = GetStructMembers(cmd);
            if (members == null || members.Length == 0)
            {
                LibMsg.ShowErr(14127, name);
                return false;
            }

            success = true;
            // checks whether each members name is valid
            for (int i = 0; i < members.Length; i++)
            {
                members[i] = members[i].Trim();
                if (!LibUtil.IsValidVarName(members[i], 32))
                {
                    LibMsg.ShowErr(14128, members[i]);
                    success = false;
                    break;
                }
            }
            return success;
        }

        // returns name and type of structure object
        private bool GetStructObjInfo(ref string objName, ref string structName, string cmd)
        {
            // replaces STRUCT and NEW with White space
            cmd = ReplaceStringCI(cmd, "STRUCT", string.Empty);
            cmd = ReplaceStringCI(cmd, "NEW", string.Empty);

            // replaces OF with White space
            if (cmd.ToUpper().Contains(string.Format(" {0} ", "OF")))
            {
                cmd = ReplaceStringCI(cmd, "OF", string.Empty);
                string[] splitCmd = LibUtil.SplitCmd(cmd, ' ');

                // After removing STRUCT, NEW and OF exactly two tokens must remain, object name
                // then type name, for example "STRUCT r NEW OF Rec" gives "r" and "Rec".
                if (splitCmd != null && splitCmd.Length == 2)
                {
                    objName = splitCmd[0].Trim();
                    structName = splitCmd[1].Trim();

                    if (LibUtil.IsValidVarName(objName, 32) &&
                        LibUtil.IsValidVarName(structName, 32))
                    {
                        return true;
                    }
                }
            }
            LibMsg.ShowErr(14104);
            return false;
        }

        //returns structure member, value
        private bool StructObjSetInfo(ref string objName, ref string memberName, ref string valueStr, string cmd)
        {
            //splits the cmd at '='
            string[] splitCmd = LibUtil.SplitCmd(cmd, '=');    // selmetra.struct1.membername = value

            // Exactly one '=' is required, so a value text containing another '=' is rejected.
            if (splitCmd == null || splitCmd.Length != 2) 
                return false;
            //we have valueStr in variable for Set
            valueStr = splitCmd[1].Trim(); 

            //splits the 1st part at '.'
            bool success = false;
            var schVar = LibUtil.SplitCmd(splitCmd[0], '.');   // split selmetra.struct1 all that before "="
            if (schVar != null && schVar.Length == 2)
            {
                objName = schVar[0].Trim();
                memberName = schVar[1].Trim();

                // checks whether obj and member name is valid with non null value
                if (LibUtil.IsValidVarName(objName, 32) &&
                    LibUtil.IsValidVarName(memberName, 32) &&
                    valueStr != null && valueStr.Length > 0)
                {
                    success = true;
                }
            }

            if (!success)
            {
                LibMsg.ShowErr(14104);
            }
            return success;
        }

        //returns structure member, variable
        private bool StructObjGetInfo(ref string nvName, ref string objName, ref string memberName, string cmd)
        {
            //splits cmd at '='
            var splitCmd = LibUtil.SplitCmd(cmd, '=');
            if (splitCmd == null || splitCmd.Length != 2)
                return false;
            //we have nvname in svariable for Get
            nvName = splitCmd[0].Trim(); 

            //splits the 2nd part at '.'
            var schVar = LibUtil.SplitCmd(splitCmd[1], '.');
            bool success = false;
            if (schVar != null && schVar.Length == 2)
            {
                objName = schVar[0].Trim();
                memberName = schVar[1].Trim();

                // checks whether obj and member name is valid
                if ((LibFsc.Instance.IsMcRegSet(nvName) || LibUtil.IsValidVarName(nvName, 32)) &&
                    LibUtil.IsValidVarName(objName, 32) &&
                    LibUtil.IsValidVarName(memberName, 32))
                {
                    success = true;
                }
            }
            if (!success) LibMsg.ShowErr(14104);
            return success;
        }

        // returns the structure type object with given name
        private LibStruct GetStructTypeFromList(string name)
        {
            LibStruct pStruct = null;
            // The existence check repeats the scan below; the result is null whenever no type has
            // that name.
            if (IsStructObjExist(name, typeStructList))
            {
                foreach (LibStruct it in typeStructList)
                {
                    if (it.name == name)
                    {
                        pStruct = it;
                        break;
                    }
                }
            }
            return pStruct;
        }

        // returns the structure members in the given command
        private string[] GetStructMembers(string cmd)
        {
            string[] schStrArr = null;
            try
            {
                // Adding one skips the opening brace; if the closing brace comes before the
                // opening one, Substring throws and the error is reported with a null result.
                int openBraceIndex = cmd.IndexOf('{') + 1;  //exclude '{'
                int closeBraceIndex = cmd.IndexOf('}');     //exclude '}'
                String membersName = cmd.Substring(openBraceIndex, closeBraceIndex - openBraceIndex);
                // Empty entries from trailing or doubled commas are dropped, so "{ a,, b, }" gives
                // two members before trimming.
                schStrArr = membersName.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            }
            catch (Exception exp)
            {
                LibMsg.ShowException(exp, cmd);
            }

            return schStrArr;
        }

        // returns the structure type object with given name
        private LibStruct GetStructObjFromList(string name, List<LibStruct> list)
        {
            LibStruct pStruct = null;
            foreach (LibStruct it in list)
            {
                if (it.name == name)
                {
                    pStruct = it;
                    break;
                }
            }
            return pStruct;
        }

        // checks whether the given pStruct is present in the listToCheck
        private bool IsStructObjExist(string name, List<LibStruct> list)
        {
            bool found = false;
            foreach (var type in list)
            {
                if (type.name.ToString().Equals(name))
                {
                    found = true;
                    break;
                }
            }
            return found;
        }

        // checks whether given command is structure set
        private bool IsStructSet(string cmd)
        {
            var splitCmd = LibUtil.SplitCmd(cmd, '=');    // for variable = value

            if (splitCmd == null || splitCmd.Length != 2)
            {
                return false;
            }

            // splits left hand side at '.'
            string[] schStr = null;
            // Left-hand sides without a '.' are not struct sets, which keeps plain assignments
            // from matching.
            if (splitCmd[0].Contains("."))
            {
                schStr = LibUtil.SplitCmd(splitCmd[0], '.');
            }

            if (schStr == null || schStr.Length != 2)
            {
                return false;
            }

            string memberName = schStr[0].Trim();
            string memberVariable = schStr[1].Trim();
            string variable = splitCmd[1].Trim();

            if (LibUtil.IsValidVarName(memberName, 32) &&
                LibUtil.IsValidVarName(memberVariable, 32))
            {
                // checks  the variable value
                if (LibUtil.IsValidValueStr(variable) ||
                    LibFsc.Instance.IsMcRegGet(variable) ||
                    LibUtil.IsValidVarName(variable, 32))
                {
                    return true;
                }
            }
            return false;
        }

        // checks whether given command is structure get
        private bool IsStructGet(string cmd)
        {
            var splitCmd = LibUtil.SplitCmd(cmd, '=');    // for variable = object.memname

            if (splitCmd == null || splitCmd.Length != 2)
            {
                return false;
            }

            // splits right hand side at '.'
            string[] schStr = null;
            if (splitCmd[1].Contains("."))
            {
                schStr = LibUtil.SplitCmd(splitCmd[1], '.');
            }

            if (schStr == null || schStr.Length != 2)
            {
                return false;
            }

            string memberName = schStr[0].Trim();
            string memberVariable = schStr[1].Trim();
            string variable = splitCmd[0].Trim();

            if (LibUtil.IsValidVarName(memberName, 32) &&
                LibUtil.IsValidVarName(memberVariable, 32))
            {
                // checks  the variable value
                if (LibUtil.IsValidValueStr(variable) ||
                    LibFsc.Instance.IsMcRegSet(variable) ||
                    LibUtil.IsValidVarName(variable, 32))
                {
                    return true;
                }
            }
            return false;
        }

        // removes the obj from list if name exist
        private bool RemoveStructObjIfExist(string name, List<LibStruct> list)
        {
            bool found = false;
            foreach (var obj in list)
            {
                if (obj.name.Equals(name))
                {
                    // Removing inside the foreach is allowed only because the loop breaks right
                    // after, before the enumerator moves on.
                    list.Remove(obj);
                    found = true;
                    break;
                }
            }
            return found;
        }
        #endregion struct

        #region array
        // checks whether the given command is related to an array object and executes it
        private bool ArrayRun(ref string objName, ref object objectVal, string cmd, bool isRunTime)
        {
            bool isSuccess = false;
            bool isProceed = false;
            string memberID = "";
            string schRtnStr = "";
            string schVarStr = "";
            string memberVariable = "";
            string nvName = "";
            object objVar = null;

            switch (GetArrayCmdType(cmd))
            {
                case EArrayType.ARRAY_BASIC_NEW:    // basic array object
                    isProceed = GetBasicArrayObjInfo(ref objName, ref memberID, cmd);
                    if (isRunTime && isProceed)
                    {
                        isSuccess = BasicArrayObjNew(objName, memberID);
                        objectVal = "Array Object";
                    }
                    break;

                case EArrayType.ARRAY_BASIC_GET:    // basic array get
                    isProceed = BasicArrayObjGetInfo(ref nvName, ref objName, ref memberID, cmd);
                    if (isRunTime && isProceed)
                    {
                        objVar = BasicArrayObjGetValue(objName, memberID);
                        if (objVar != null)
                            isSuccess = LibFsc.Instance.McVarSet(nvName, objVar);

                        // objVar is null when the lookup fails, and then nothing is written to
                        // the variable and the failure is returned.
                        objName = objName + "[" + memberID + "]";
                        objectVal = objVar?.ToString();
                    }
                    break;

                case EArrayType.ARRAY_BASIC_SET:    // basic array set, array[0] = 20

                    isProceed = BasicArrayObjSetInfo(ref objName, ref memberID, ref memberVariable, cmd);
                    if (isRunTime && isProceed)
                    {
                        isSuccess = BasicArrayObjSetValue(objName, memberID, memberVariable);
                        objectVal = BasicArrayObjGetValue(objName, memberID)?.ToString();

                        objName = objName + "[" + memberID + "]";
                    }
                    break;

                case EArrayType.ARRAY_STRUCT_NEW:   // struct array object
                    string structName = "";
                    isProceed = GetStructArrayObjInfo(ref objName, ref structName, ref schRtnStr, cmd);
                    if (isRunTime && isProceed)
                    {
                        isSuccess = StructArrayObjNew(objName, schRtnStr, structName);
                        objectVal = "Array Object";
                    }
                    break;

                case EArrayType.ARRAY_STRUCT_GET:    // struct array get
                    isProceed = StructArrayObjGetInfo(ref nvName, ref objName, ref memberID, ref schVarStr, cmd);
                    if (isRunTime && isProceed)
                    {
                        objVar = StructArrayObjGetValue(objName, memberID, schVarStr);
                        if (objVar != null)
                            isSuccess = LibFsc.Instance.McVarSet(nvName, objVar);

                        objName = objName + "[" + memberID + "]." + schVarStr;
                        objectVal = objVar != null ? objVar.ToString() : null;
                    }
                    break;

                case EArrayType.ARRAY_STRUCT_SET:    // array set
                    isProceed = StructArrayObjSetInfo(ref objName, ref memberID, ref schVarStr, ref memberVariable, cmd);
                    if (isRunTime && isProceed)
                    {
                        isSuccess = StructArrayObjSetValue(objName, memberID, schVarStr, memberVariable);
                        objectVal = StructArrayObjGetValue(objName, memberID, schVarStr)?.ToString();

                        objName = objName + "[" + memberID + "]." + schVarStr;
                    }
                    break;
            }

            // A parse failure is always reported here, so the individual array parsers do not
            // report their own errors.
            if (!isProceed)
            {
                LibMsg.ShowErr(14104);
            }
            else if (!isRunTime)
            {
                // In validation mode a parsed command counts as success even though nothing was
                // run.
                isSuccess = true;
            }

            return isSuccess;
        }

        // returns the array command type
        private EArrayType GetArrayCmdType(string cmd)
        {
            EArrayType type = EArrayType.ARRAY_UNKNOWN;

            // Command keywords are matched here with exact case and surrounding spaces, so "new"
            // in lower case is not classified as a creation command even though the parsers below
            // strip NEW case-insensitively.
            if (cmd.Contains(string.Format(" {0} ", "NEW")))
            {
                // The presence of " OF " is the only thing that separates an array of records from
                // a plain array; the type name after OF is resolved later against the defined
                // record types.
                if (cmd.Contains(string.Format(" {0} ", "OF")))
                {
                    type = EArrayType.ARRAY_STRUCT_NEW;
                }
                else
                {
                    type = EArrayType.ARRAY_BASIC_NEW;
                }
            }
            else if (IsBasicArraySet(cmd))
            {
                type = EArrayType.ARRAY_BASIC_SET;
            }
            else if (IsBasicArrayGet(cmd))
            {
                type = EArrayType.ARRAY_BASIC_GET;
            }
            else if (IsStructArraySet(cmd))
            {
                type = EArrayType.ARRAY_STRUCT_SET;
            }
            else if (IsStructArrayGet(cmd))
            {
                type = EArrayType.ARRAY_STRUCT_GET;
            }
            return type;
        }

        // returns the array type object with given name
        private LibArray GetArrayObjFromList(string objName, List<LibArray> list)
        {
            LibArray pArray = null;
            foreach (LibArray it in list)
            {
                if (it.name == objName)
                {
                    pArray = it;
                    break;
                }
            }
            return pArray;
        }

        // removes the obj from list if name exists
        private bool RemoveArrayObjIfExist(string name, List<LibArray> list)
        {
            bool found = false;
            foreach (LibArray obj in list)
            {
                if (obj.name.Equals(name))
                {
                    list.Remove(obj);
                    found = true;
                    break;
                }
            }
            return found;
        }

        // create new basic array object of given size
        private bool BasicArrayObjNew(string objName, string size)
        {
            bool success = false;
            // removes from list, if there's existing object with same name
            RemoveArrayObjIfExist(objName, objArrayList);

            // creates new basic array
            LibArray tArray = null;

            try
            {
                object sizeX = LibUtil.ConvertStringToObj(size);
                // The size text is first evaluated, so it may be a literal, register or variable,
                // and must evaluate to an integer.
                if (sizeX == null || !LibUtil.IsInteger(sizeX.ToString()))
                {
                    LibMsg.ShowErr(14129, objName);
                    return false;
                }
                int arraySize = (int)Convert.ChangeType(sizeX, typeof(int));
                // Elements start out null, and reading an unset element is reported as an error
                // rather than returning an empty value.
                Array objArray = Array.CreateInstance(Type.GetType("System.Object"), arraySize);

                // avoid warning
                objArray.Initialize();

                tArray = new LibArray(objName, objArray);
                if (tArray != null)
                {
                    objArrayList.Add(tArray);
                    success = true;
                }
            }
            catch (Exception exp)
            {
                LibMsg.ShowException(exp, objName);
            }

            return success;
        }

        // returns the basic array's member value for the requested index
        private object BasicArrayObjGetValue(string objName, string idxStr)
        {
            // gets array object from array list
            LibArray tLibArray = GetArrayObjFromList(objName, objArrayList);
            if (tLibArray == null)
            {
                LibMsg.ShowErr(14122, objName);
                // Errors are returned as null, so callers store nothing and report the failure.
                return null;
            }

            // gets the array size
            if (tLibArray.obj == null || tLibArray.obj.Length == 0)
            {
                LibMsg.ShowErr(14130, objName);
                return null;
            }

            //converts string cmd to respective cmd
            object idxX = LibUtil.ConvertStringToObj(idxStr);
            if (idxX == null)
            {
                LibMsg.ShowErr(14131, objName, idxStr);
                return null;
            }
            // The index text is evaluated the same way as a size; a non-integer value that cannot
            // be converted throws here, outside any try.
            int index = (int)Convert.ChangeType(idxX, typeof(int));

            // Valid indexes are 0 to Length-1, for example 0 to 4 for an array of size 5.
            if ((index < 0) || (index >= tLibArray.obj.Length))
            {
                LibMsg.ShowErr(14132, objName, idxStr);
                return null;
            }

            var obj = tLibArray.obj[index];
            if (obj == null)
            {
                string objStr = objName + "[" + index.ToString() + "]";
                LibMsg.ShowErr(14130, objStr);
                return null;
            }

            object val = null;
            try
            {
                val = tLibArray.obj.GetValue(index);
            }
            catch (Exception exp)
            {
                LibMsg.ShowException(exp, objName);
            }
            return val;
        }


        // sets the given value to the given array index of array object
        private bool BasicArrayObjSetValue(string objName, string idxStr, string valStr)
        {
            bool success = false;

            // gets array object from array list
            LibArray tLibArray = GetArrayObjFromList(objName, objArrayList);
            if (tLibArray == null)
            {
                LibMsg.ShowErr(14122, objName);
                return false;
            }

            // gets the array size
            if (tLibArray.obj == null || tLibArray.obj.Length == 0)
            {
                LibMsg.ShowErr(14130, objName);
                return false;
            }

            //evaluates index
            object idxObj = LibUtil.ConvertStringToObj(idxStr);
            if (idxObj == null)
            {
                LibMsg.ShowErr(14131, objName, idxStr);
                return false;
            }
            int index = (int)Convert.ChangeType(idxObj, typeof(int));

            if ((index < 0) || (index >= tLibArray.obj.Length))
            {
                LibMsg.ShowErr(14132, objName, idxStr);
                return false;
            }

            // gets the value from the string
            object valObj = LibUtil.ConvertStringToObj(valStr);
            if (valObj == null)
            {
                LibMsg.ShowErr(14123, valStr);
                return false;
            }

            try
            {
                // assigns value to obj
                tLibArray.obj.SetValue(valObj, index);
                success = true;
            }
            catch (Exception exp)
            {
                LibMsg.ShowException(exp, objName);
            }

            return success;
        }

        // returns array name and size of array object
        private bool GetBasicArrayObjInfo(ref string objName, ref string sizeStr, string cmd)
        {
            bool success = false;

            // replaces ARRAY and NEW with white space
            cmd = ReplaceStringCI(cmd, "ARRAY", string.Empty);
            cmd = ReplaceStringCI(cmd, "NEW", string.Empty);

            if (cmd.Contains("[") && cmd.Contains("]"))
            {
                string[] splitCmd = LibUtil.SplitCmd(cmd, '[');
                if (splitCmd != null && splitCmd.Length == 2)
                {
                    objName = splitCmd[0].Trim();
                    // Everything after '[' with all ']' removed is taken as the size or index
                    // text, for example "a[ 5 ]" gives "5".
                    sizeStr = splitCmd[1].Replace("]", "").Trim();

                    // The size text may be an integer literal, a register readable by IsMcRegGet,
                    // or a variable name; its value is checked only at run time.
                    if (LibUtil.IsInteger(sizeStr) || LibFsc.Instance.IsMcRegGet(sizeStr) ||
                        LibUtil.IsValidVarName(sizeStr, 32))
                    {
                        success = true;
                    }
                }
            }
            return success;
        }

        // returns array name, index of array object, variable name
        private bool BasicArrayObjGetInfo(ref string nvName, ref string objName, ref string idx, string cmd)
        {
            //splits cmd at '='
            var splitCmd = LibUtil.SplitCmd(cmd, '=');
            if (splitCmd == null || splitCmd.Length != 2)
                return false;

            nvName = splitCmd[0].Trim();

            //splits the 2nd part at '[', ']'
            var schVar = LibUtil.SplitCmd(splitCmd[1],'[');
            bool success = false;
            if (schVar != null && schVar.Length == 2)
            {
                objName = schVar[0].Trim();
                idx = schVar[1].Replace("]","").Trim();
                // checks whether obj and member name is valid
                if ((LibFsc.Instance.IsMcRegSet(nvName) || LibUtil.IsValidVarName(nvName, 32)) &&
                    (LibUtil.IsInteger(idx) || LibFsc.Instance.IsMcRegGet(idx) || LibUtil.IsValidVarName(idx, 32)) &&
                    LibUtil.IsValidVarName(objName, 32))
                {
                    success = true;
                }
            }
            return success;
        }

        // returns array name, index, varaible
        private bool BasicArrayObjSetInfo(ref string objName, ref string idx, ref string value, string cmd)
        {
            // splits the command at '='
            var splitCmd = LibUtil.SplitCmd(cmd, '=');

            if (splitCmd == null || splitCmd.Length != 2)
            {
                return false;   //first part cannot be null, error
            }
            //we have valueStr in  variable for Set
            value = splitCmd[1].Trim();

            // splits the 1st part at '[', ']'
            var schVar = LibUtil.SplitCmd(splitCmd[0], '[');
            bool success = false;
            if (schVar != null && schVar.Length == 2)
            {
                objName = schVar[0].Trim();
                idx = schVar[1].Replace("]", "").Trim();

                // checks whether obj and member name is valid with non null value
                if (LibUtil.IsValidVarName(objName, 32) &&
                    (LibUtil.IsInteger(idx) || LibFsc.Instance.IsMcRegGet(idx) || LibUtil.IsValidVarName(idx, 32)) &&
                    value != null && value.Length > 0)
                {
                    success = true;
                }
            }
            return success;
        }

        // checks whether the given command is for array set
        private bool IsBasicArraySet(string cmd)
        {
            var splitCmd = LibUtil.SplitCmd(cmd, '=');    // array[index] = value

            if (splitCmd == null || splitCmd.Length != 2)
            {
                return false;
            }

            string arrayName = splitCmd[0].Trim();
            string value = splitCmd[1].Trim();

            if (IsBasicArrayMemberName(arrayName) &&
                !string.IsNullOrEmpty(value))
            {
                return true;
            }
            return false;
        }

        // checks whether the given command is for array get
        private bool IsBasicArrayGet(string cmd)
        {
            var splitCmd = LibUtil.SplitCmd(cmd, '=');    // variable = array[index]

            if (splitCmd == null || splitCmd.Length != 2)
            {
                return false;
            }

            string memberName = splitCmd[0].Trim();
            string memberVariable = splitCmd[1].Trim();

            if (IsBasicArrayMemberName(memberVariable))
            {
                if (LibFsc.Instance.IsMcRegSet(memberName) ||
                    LibUtil.IsValidVarName(memberName, 32))
                {
                    return true;
                }
            }
            return false;
        }

        // checks whether the given string is a valid array object
        // such as arrayObj[index]
        private bool IsBasicArrayMemberName(string str)
        {
            bool success = false;

            // '[' must not be directly followed by ']', no '.' is allowed, and the text must not
            // itself be a register name, so "a[]", "a[0].m" and register expressions are excluded.
            if (str.Contains("[") && str.Contains("]") &&
                str.IndexOf('[') + 1 != str.IndexOf(']') &&
                str.IndexOf('.') == -1 &&
                !LibFsc.Instance.IsMcRegSet(str) &&
                !LibFsc.Instance.IsMcRegGet(str) &&
                LibUtil.IsValidVarName(str.Substring(0, str.IndexOf('[')), 32))
            {
                success = true;
            }
            return success;
        }

        // returns array size and struct name of struct array object
        private bool StructArrayObjNew(string objName, string size, string structName)
        {
            bool success = false;

            // removes from list, if there's existing object with same name
            RemoveArrayObjIfExist(objName, objArrayList);

            object sizeX = LibUtil.ConvertStringToObj(size);
            if (sizeX == null || !LibUtil.IsInteger(sizeX.ToString()))
            {
                LibMsg.ShowErr(14129, objName);
                return false;
            }

            // The size is checked before the type, so the error for a bad size wins when both are
            // wrong.
            LibStruct tLibStruct = GetStructTypeFromList(structName);
            if (tLibStruct == null)
            {
                LibMsg.ShowErr(14122, structName);
                return false;
            }

            try
            {
                Type pType = tLibStruct.type;
                int arraySize = (int)Convert.ChangeType(sizeX, typeof(int));

                // Each element is a LibStruct wrapper rather than the dynamic type itself, holding
                // its own instance created below.
                Array pArray = Array.CreateInstance(typeof(LibStruct), arraySize);
                // avoid warning
                pArray.Initialize();

                LibArray objArray = new LibArray(objName, pArray);
                // creates empty pStruct in each index
                for (int index = 0; index < objArray.obj.Length; index++)
                {
                    // Element wrappers are named object name plus index, for example "arr0",
                    // "arr1".
                    objArray.obj[index] = new LibStruct(objName + index.ToString(), tLibStruct);
                    (objArray.obj[index] as LibStruct).obj = Activator.CreateInstance(pType);
                }
                objArrayList.Add(objArray);

                success = true;
            }
            catch (Exception exp)
            {
                LibMsg.ShowException(exp, objName);
            }

            return success;
        }


        // return value of variable from given array index in structure array
        private object StructArrayObjGetValue(string objName, string idxStr, string memberName)
        {
            // gets array object from array list
            LibArray tLibArray = GetArrayObjFromList(objName, objArrayList);
            if (tLibArray == null)
            {
                LibMsg.ShowErr(14122, objName);
                return null;
            }

            // gets the array size
            if (tLibArray.obj == null || tLibArray.obj.Length == 0)
            {
                LibMsg.ShowErr(14130, objName);
                return null;
            }

            object idxObj = LibUtil.ConvertStringToObj(idxStr);
            if (idxObj == null)
            {
                LibMsg.ShowErr(14131, objName, idxStr);
                return null;
            }
            int index = (int)Convert.ChangeType(idxObj, typeof(int));

            if ((index < 0) || (index >= tLibArray.obj.Length))
            {
                LibMsg.ShowErr(14132, objName, idxStr);
                return null;
            }

            // Elements are always LibStruct in arrays created here, but the same list holds plain
            // arrays, so a member read on a plain array finds no record and is reported below.
            object tObj = (tLibArray.obj[index] as LibStruct)?.obj;
            if (tObj == null)
            {
                LibMsg.ShowErr(14122, string.Format("{0}[{1}]", tLibArray.name, idxStr));
                return null;
            }

            object val = null;
            try
            {
                val = tObj.GetType().GetField(memberName).GetValue(tObj);
            }
            catch (Exception exp)
            {
                LibMsg.ShowException(exp, string.Format("{0}[{1}]", objName, idxStr));
            }
            return val;
        }


        // sets the given value to the given member of the structure array object pointed by the index
        private bool StructArrayObjSetValue(string objName, string idxStr, string memberName, string valStr)
        {
            bool success = false;
            // gets array object from array list
            LibArray tLibArray = GetArrayObjFromList(objName, objArrayList);
            if (tLibArray == null)
            {
                LibMsg.ShowErr(14122, objName);
                return false;
            }

            // gets the array size
            if (tLibArray.obj == null || tLibArray.obj.Length == 0)
            {
                LibMsg.ShowErr(14130, objName);
                return false;
            }

            //evaluates index
            object idxObj = LibUtil.ConvertStringToObj(idxStr);
            if (idxObj == null)
            {
                LibMsg.ShowErr(14131, objName, idxStr);
                return false;
            }
            int index = (int)Convert.ChangeType(idxObj, typeof(int));

            if ((index < 0) || (index >= tLibArray.obj.Length))
            {
                LibMsg.ShowErr(14132, objName, idxStr);
                return false;
            }

            // gets the value from the string
            object valObj = LibUtil.ConvertStringToObj(valStr);
            if (valObj == null)
            {
                LibMsg.ShowErr(14123, valStr);
                return false;
            }

            try
            {
                // assigns value to obj
                object tObj = (tLibArray.obj[index] as LibStruct).obj;
                tObj.GetType().GetField(memberName).SetValue(tObj, valObj);
                success = true;
            }
            catch (Exception exp)
            {
                LibMsg.ShowException(exp, string.Format("{0}[{1}]", objName, idxStr));
            }

            return success;
        }

        // returns the structname, array size and object name of structure array object
        private bool GetStructArrayObjInfo(ref string objName, ref string structName, ref string sizeStr, string cmd)
        {
            // replaces ARRAY, NEW and OF with white space
            cmd = ReplaceStringCI(cmd, "ARRAY", string.Empty);
            cmd = ReplaceStringCI(cmd, "NEW", string.Empty);
            cmd = ReplaceStringCI(cmd, "OF", string.Empty);

            bool success = false;
            // After removing the keywords, exactly two tokens must remain; the first must have no
            // spaces inside its brackets, for example "ARRAY a[5] NEW OF Rec" gives "a[5]" and
            // "Rec".
            string[] splitCmd = LibUtil.SplitCmd(cmd, ' ');
            if (splitCmd != null && splitCmd.Length == 2)
            {
                structName = splitCmd[1].Trim();
                success = GetBasicArrayObjInfo(ref objName, ref sizeStr, splitCmd[0].Trim());
            }

            if (!string.IsNullOrEmpty(structName) & success)
            {
                return true;
            }
            return false;
        }

        // returns memberName, objName, struct index for structure array object
        private bool StructArrayObjGetInfo(ref string nvName, ref string objName, ref string idx, ref string member, string cmd)
        {
            var splitCmd = LibUtil.SplitCmd(cmd, '=');
            if (splitCmd == null || splitCmd.Length != 2)
            {
                return false;
            }

            nvName = splitCmd[0].Trim();

            // Exactly one '.' is allowed on the right side, so nested member access is rejected.
            var splitRHS = LibUtil.SplitCmd(splitCmd[1], '.');
            if (splitRHS == null || splitRHS.Length != 2)
            {
                return false;
            }

            member = splitRHS[1].Trim();

            // The element part is parsed with the array-creation parser, whose bracket text here
            // is the index rather than a size.
            if (GetBasicArrayObjInfo(ref objName, ref idx, splitRHS[0].Trim()) &&
                !string.IsNullOrEmpty(nvName) &&
                !string.IsNullOrEmpty(member))
            {
                return true;
            }
            return false;
        }

        // returns memberName, objName, index, variable for structure array object
        private bool StructArrayObjSetInfo(ref string objName, ref string idx, ref string member, ref string value, string cmd)
        {
            // splits the command at '='
            var splitCmd = LibUtil.SplitCmd(cmd, '=');

            if (splitCmd == null || splitCmd.Length != 2)
            {
                return false;   //first part cannot be null, error
            }
            value = splitCmd[1].Trim();

            var splitRHS = LibUtil.SplitCmd(splitCmd[0], '.');
            if (splitRHS == null || splitRHS.Length != 2)
            {
                return false;
            }

            member = splitRHS[1].Trim();

            if (GetBasicArrayObjInfo(ref objName, ref idx, splitRHS[0].Trim()) &&
                !string.IsNullOrEmpty(value) &&
                !string.IsNullOrEmpty(member))
            {
                return true;
            }
            return false;
        }

        // checks for array of structure set
        private bool IsStructArraySet(string cmd)
        {
            bool success = false;
            var splitCmd = LibUtil.SplitCmd(cmd, '='); // array [index] . membername = variable

            if (splitCmd == null || splitCmd.Length != 2)
            {
                return false;
            }

            string memberVariable = splitCmd[1].Trim();

            // splits left hand side at '.'
            var schStr = LibUtil.SplitCmd(splitCmd[0].Trim(), '.');

            if (schStr != null && schStr.Length == 2)
            {
                string arrayName = schStr[0].Trim();
                string memberName = schStr[1].Trim();

                if (IsBasicArrayMemberName(arrayName) &&
                    LibUtil.IsValidVarName(memberName, 32) &&
                    !string.IsNullOrEmpty(memberVariable))
                {
                    success = true;
                }
            }
            return success;
        }

        // checks for array of structure get
        private bool IsStructArrayGet(string cmd)
        {
            bool success = false;
            var splitCmd = LibUtil.SplitCmd(cmd, '='); // variable = array [index] . membername

            if (splitCmd == null || splitCmd.Length != 2)
            {
                return false;
            }

            string variable = splitCmd[0].Trim();

            // splits right hand side at '.'
            var schStr = LibUtil.SplitCmd(splitCmd[1].Trim(), '.');

            if (schStr != null && schStr.Length == 2)
            {
                string arrayName = schStr[0].Trim();
                string memberName = schStr[1].Trim();

                if (IsBasicArrayMemberName(arrayName) &&
                    LibUtil.IsValidVarName(memberName, 32))
                {
                    if (LibFsc.Instance.IsMcRegSet(variable) ||
                        LibUtil.IsValidVarName(variable, 32))
                    {
                        success = true;
                    }
                }
            }
            return success;
        }
        #endregion array

        #region DataType
        // returns whether given string is array or structure type
        private EDataType GetDataType(string cmd)
        {
            EDataType type = EDataType.DATA_UNKNOWN;

            // Array checks run before struct checks, so a command naming a field of an array
            // element ("x = arr[0].m") is routed to the array handler rather than to struct get or
            // set; the substring test also sends any command that merely contains "ARRAY" in any
            // case, including inside a name, to the array handler.
            if (cmd.ToUpper().Contains("ARRAY") ||
                IsBasicArraySet(cmd) ||
                IsBasicArrayGet(cmd) ||
                IsStructArraySet(cmd) ||
                IsStructArrayGet(cmd))
            {
                type = EDataType.DATA_ARRAY;
            }
            else if (cmd.ToUpper().Contains("STRUCT") ||
                     IsStructSet(cmd) ||
                     IsStructGet(cmd))
            {
                type = EDataType.DATA_STRUCT;
            }
            return type;
        }
        #endregion DataType
    }
}
