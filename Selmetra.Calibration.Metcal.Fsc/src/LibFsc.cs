/*
 * Interprets semicolon-terminated script commands that load COM or DLL library objects, call their
 * methods, read or write their properties, and run SET/GET settings and STRUCT/ARRAY declarations.
 * At run time LibRun joins fragments, strips the ';', classifies the command and hands it to a
 * Lib*Run method, which parses it, converts arguments from ConfigRead definitions or by guessing
 * types, and calls LibCom or LibDll. At compile time LibObjNameCheck merges fragments with step
 * checks, validates syntax only and records object names. All state is static; host register and
 * NV objects must be supplied before any variable access.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Text;
using System.Linq;

namespace Selmetra.Calibration.Metcal.Fsc
{
    /// <summary>
    /// Every field except mcUtilObj is static, so the created objects, the pending multi-line text
    /// and the host object references are shared process-wide no matter how the class is reached;
    /// the private constructor leaves Instance as the only way to get an instance.
    /// </summary>
    public sealed class LibFsc
    {
        #region public_enum

        /// <summary>
        /// The type of command line
        /// </summary>
        public enum ECmdType { CMD_APP, CMD_METH, CMD_PROP, CMD_SETTING, CMD_DATATYPE, CMD_OTHER, CMD_UNKNOWN }

        /// <summary>
        /// It is the type list that define in LIBFSC.cfg
        /// </summary>
        public enum ELibType
        {
            /// <summary>
            /// GetLibType upper-cases the first space-separated word of a command and maps it to a
            /// member through these string values with StringEnum.Parse, so "com dev = \"X\""
            /// yields LIB_COM; a word that matches no value makes the parse throw and is mapped to
            /// LIB_UNKNOWN.
            /// </summary>
            [StringValue("COM")]
            LIB_COM,

            [StringValue("DLL")]
            LIB_DLL,

            [StringValue("SET")]
            LIB_SET,

            [StringValue("GET")]
            LIB_GET,

            [StringValue("STRUCT")]
            LIB_STRUCT,

            [StringValue("ARRAY")]
            LIB_ARRAY,

            /// <summary>
            /// LIB_UNKNOWN means the command had a first word that is not a library keyword (for
            /// example an object name in "dev.Read()"), while LIB_ERR is returned when no first
            /// word could be taken at all, such as for an empty or whitespace-only command.
            /// </summary>
            [StringValue("UNKNOWN")]
            LIB_UNKNOWN,

            [StringValue("ERR")]
            LIB_ERR,
        }

        /// <summary>
        /// Property type definition
        /// </summary>
        public enum EPropType { PROP_GET, PROP_SET, PROP_UNKNOWN }

        #endregion //public_enum

        #region private_enum

        /// <summary>
        /// LibObjNameCheck and LibRun return these values cast to int: OBJ_NOERR is 0, OBJ_NEW 1,
        /// OBJ_EXIST 2 and OBJ_ERR 3, although LibRun turns OBJ_ERR into -1 before returning it.
        /// </summary>
        private enum EObjStat { OBJ_NOERR, OBJ_NEW, OBJ_EXIST, OBJ_ERR }
        /// <summary>
        /// GetAppType picks APP_COMP when the right side of an app command names a library (quoted
        /// text, a string register or a variable name) and APP_SUBCOMP when it reaches through an
        /// existing object with a dot, as in "sub = dev.Channel".
        /// </summary>
        private enum EAppType { APP_COMP, APP_SUBCOMP, APP_UNKNOWN }
        /// <summary>
        /// GetMcRegType maps register names to these values; M, L and S are indexed registers
        /// written as "M[3]" or "[M3]", while MEM, MEM1 and MEM2 take no index.
        /// </summary>
        private enum ERegType { REG_M, REG_L, REG_S, REG_MEM, REG_MEM1, REG_MEM2, REG_UNKNOWN }

        #endregion //private_enum

        #region private_variable

        static readonly LibFsc instance = new LibFsc();
        /// <summary>
        /// Objects created by COM and DLL app commands, searched linearly by exact name in
        /// LibObjGet; LibObjUpd adds a new entry or replaces the object inside an existing one, so
        /// each name appears once.
        /// </summary>
        static List<LibObj> libArray = new List<LibObj>();
        /// <summary>
        /// Names collected at compile time by LibObjNameCheck, each with the trimmed command that
        /// declared it; this class only adds to the list and clears it in LibDestroy.
        /// </summary>
        static List<LibStruct> objNameList = new List<LibStruct>();
        /// <summary>
        /// isMultiLine and fullLine carry a command that spans lines: fragments without a trailing
        /// ';' are appended to fullLine until a terminated line completes it, after which both are
        /// reset.
        /// </summary>
        static bool isMultiLine = false;
        static string fullLine = "";
        /// <summary>
        /// Step number of the first fragment of a multi-line command during the compile check;
        /// CheckLineNumber requires every later fragment to carry the same step.
        /// </summary>
        static string lineNum = "";
        /// <summary>
        /// Late-bound host objects for registers and NV variables, reached only through
        /// InvokeMember; while they are null every McVarGet or McVarSet call ends in a caught
        /// exception and reports failure.
        /// </summary>
        static object mcRegObj;
        static object mcNvObj;
        #endregion //private_variable

        #region private_constructor

        //Create singleton
        LibFsc() { }

        #endregion //private_constructor


        #region public_property

        /// <summary>
        /// Get Singleton of LibFSc
        /// </summary>
        public static LibFsc Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// MC_UTIL object
        /// </summary>
        public object mcUtilObj { get; set; }

        #endregion //public_property


        #region public_function

        ///<summary>
        ///Get default library configuration and data type map xml streams
        ///</summary>
        ///<param name=" libStream"> Library definition configuration xml stream</param> 
        ///<param name=" mapStream"> Data type map configuration xml stream</param> 
        public void LibGetDefStream(Stream libStream, Stream mapStream)
        {
            // Both references are cleared first, so a stream that is null or unreadable leaves its
            // field null, which CheckLibDefinition later treats as a missing definition file for
            // DLL libraries and for COM libraries when REQ_DEF is true.
            ConfigRead.libXml = null;
            ConfigRead.mapXml = null;
            if (libStream != null && libStream.CanRead)
            {
                ConfigRead.libXml = libStream;
            }
            if (mapStream != null && mapStream.CanRead)
            {
                ConfigRead.mapXml = mapStream;
            }
        }

        /// <summary>
        /// Get MC_UTIL object information
        /// </summary>
        public bool LibGetMcUtilObj(object obj)
        {
            bool ret = false;

            // A null host object reports an error and returns false before mcUtilObj is touched,
            // so an earlier object stays in place.
            if (obj == null)
            {
                LibMsg.ShowPostTestErrMsg(14136);
                return false;
            }

            // The object is stored before the late-bound call, so it remains set even when
            // GetDefinitionPath fails or returns nothing.
            mcUtilObj = obj;
            try
            {
                // Calls the host's GetDefinitionPath with no arguments; its string result becomes
                // ConfigRead.ConfigFilePath, the location the definition lookups read from.
                object o = mcUtilObj.GetType().InvokeMember(
                                                "GetDefinitionPath",
                                                BindingFlags.InvokeMethod,
                                                null,
                                                mcUtilObj,
                                                null);
                if (o != null)
                {
                    ConfigRead.ConfigFilePath = o.ToString();
                    ret = true;
                }
                else
                {
                    LibMsg.ShowPostTestErrMsg(14139);
                }
            }
            catch (Exception e)
            {
                LibMsg.ShowException(e);
            }
            return ret;
        }

        /// <summary>
        /// Get MC_REG object information
        /// </summary>
        public bool LibGetMcRegObj(object obj)
        {
            // Same pattern as LibGetMcNvObj: null is rejected with an error, any other object
            // replaces the stored register host used by McRegGet and McRegSet.
            if (obj == null)
            {
                LibMsg.ShowPostTestErrMsg(14138);
                return false;
            }
            mcRegObj = obj;
            return true;
        }

        /// <summary>
        /// Get MC_NV object information
        /// </summary>
        public bool LibGetMcNvObj(object obj)
        {
            if (obj == null)
            {
                LibMsg.ShowPostTestErrMsg(14137);
                return false;
            }
            mcNvObj = obj;
            return true;
        }

        /// <summary>
        /// Release all global variable.
        /// </summary>
        public void LibDestroy()
        {
            // Resets the script run: created objects, compiled names, pending multi-line state,
            // data-type objects, settings and LibUtil state are all cleared, while the host
            // references mcRegObj, mcNvObj and mcUtilObj are left as they are.
            libArray.Clear();
            objNameList.Clear();
            isMultiLine = false;
            fullLine = "";
            lineNum = "";

            LibDataType.Instance.ObjClear();
            LibSettings.ObjClear();
            // Forces a collection right after the object lists are dropped, so the released
            // library objects are collected now rather than at an arbitrary later point.
            GC.Collect();
            LibUtil.Clean();
        }

        /// <summary>
        /// Is a valid command
        /// </summary>
        /// <param name=" line"> Command line</param> 
        /// <returns>True for valid command</returns>
        public bool LibIsValidCmd(string line)
        {
            // Clearing isMultiLine here drops the continuation flag but keeps fullLine, so text
            // already buffered is still prefixed to the next completed command in IsFullCommand.
            isMultiLine = false;
            return true; //Bypass all format vaildation.
        }

        /// <summary>
        /// Check the new object command error when compiling(Post-Test).
        /// </summary>
        /// <param name=" step"> step number</param> 
        /// <param name=" line"> command line</param> 
        /// <returns>EO_STATUS</returns>
        public int LibObjNameCheck(string step, string line)
        {
            EObjStat ret = EObjStat.OBJ_NOERR;
            string objName = string.Empty;
            // CheckCommand merges fragments and checks step numbers; it returns OBJ_NEW only when
            // a whole command is ready in line, otherwise OBJ_NOERR while a fragment is buffered
            // or OBJ_ERR on a step mismatch, and that status goes straight back to the caller.
            ret = CheckCommand(ref line, step);
            if (ret != EObjStat.OBJ_NEW)
            {
                return (int)ret;
            }
            // From here the status means "valid but no object declared" (0) unless the command
            // declares a name below.
            ret = EObjStat.OBJ_NOERR;

            // Syntax check only: balanced (), [], {} and quotes plus per-type parsing, without
            // touching libraries or host variables.
            if (!IsValidCmd(line))
            {
                return (int)EObjStat.OBJ_ERR;
            }

            string trimLine = "";
            TrimLine(out trimLine, line);
            ECmdType cmdType = (LibFsc.ECmdType)LibGetCmdType(trimLine);
            // && binds tighter than ||, so a name is recorded either for a COM/DLL app command
            // that IsValidComp accepts or for a STRUCT/ARRAY declaration that LibDataType accepts;
            // IsValidComp and IsValidObjName also fill objName.
            if (cmdType == LibFsc.ECmdType.CMD_APP && IsValidComp(ref objName, trimLine)
                || (cmdType == LibFsc.ECmdType.CMD_DATATYPE) && LibDataType.Instance.IsValidObjName(ref objName, trimLine))
            {
                if (ret != EObjStat.OBJ_EXIST)
                {
                    // Example: step "10" with "COM dev = \"Lib.App\";" is complete, valid and an
                    // app command, so an entry named "dev" with command "COM dev = \"Lib.App\"" is
                    // added and 1 (OBJ_NEW) is returned.
                    LibStruct objStruct = new LibStruct();
                    objStruct.name = string.Copy(objName);
                    objStruct.cmd = string.Copy(trimLine.Trim());
                    objNameList.Add(objStruct);
                    ret = EObjStat.OBJ_NEW;
                }
            }

            return (int)ret;
        }

        /// <summary>
        /// Check the last line of the whole command.
        /// </summary>
        /// <param name="">None</param> 
        /// <returns>return valid comand</returns>
        public bool LibLastLineCheck()
        {
            // Called after the last script line; if a fragment without ';' is still buffered the
            // command can never complete, so an error is shown and all state is torn down through
            // LibDestroy.
            if (isMultiLine && fullLine.Length > 0)
            {
                LibMsg.ShowErr(14148);
                LibDestroy();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Run the command line
        /// </summary>
        /// <param name=" line"> command line</param> 
        /// <returns>EO_STATUS</returns>
        public int LibRun(ref string objName, ref object objValue, string line)
        {
            // Result codes: 0 when the line was only buffered as a fragment, -1 for any failure or
            // unrecognised command, otherwise the EObjStat value, i.e. 0 for method, property,
            // setting and data-type commands and 1 or 2 when an app command created or replaced an
            // object.
            EObjStat ret = EObjStat.OBJ_ERR;
            // The out values are reset to empty strings first, so commands that do not report a
            // name or value leave them empty rather than holding the previous call's data.
            objName = "";
            objValue = "";
            if (!IsFullCommand(ref line))
            {
                return 0;
            }

            string cmd = "";
            // TrimLine removes the trailing ';', so every handler below works on the bare command
            // text.
            TrimLine(out cmd, line);
            ECmdType cmdType = (ECmdType)LibGetCmdType(cmd);
            // CMD_OTHER comes from LibDataType for '=' commands without a keyword; GetOtherCmdType
            // resolves it to a property access when the dotted object is a library object, to a
            // data-type command for a known struct, or to CMD_UNKNOWN.
            if (cmdType == ECmdType.CMD_OTHER)
            {
                cmdType = GetOtherCmdType(cmd);
            }
            ELibType libType = GetLibType(cmd);
            switch (cmdType)
            {
                case ECmdType.CMD_APP://APP
                    // CheckLibDefinition fails when the definition XML streams are missing and the
                    // library type needs them, so DLL objects, and COM objects with REQ_DEF true,
                    // never run without definitions.
                    if (CheckLibDefinition(libType))
                    {
                        ret = LibAppRun(ref objName, ref objValue, cmd);
                    }
                    break;
                case ECmdType.CMD_METH:
                    if (CheckLibDefinition(libType) && LibMethRun(cmd))
                    {
                        ret = EObjStat.OBJ_NOERR;
                    }
                    break;
                case ECmdType.CMD_PROP:
                    if (CheckLibDefinition(libType) && LibPropRun(cmd))
                    {
                        ret = EObjStat.OBJ_NOERR;
                    }
                    break;
                case ECmdType.CMD_SETTING:
                    // isRunTime is true here, so a GET command writes the setting's value into the
                    // host variable.
                    if (LibSettRun(ref objName, ref objValue, cmd, true))
                    {
                        ret = EObjStat.OBJ_NOERR;
                    }
                    break;
                case ECmdType.CMD_DATATYPE:
                    if (LibDataType.Instance.LibDataRun(ref objName, ref objValue, cmd))
                    {
                        ret = EObjStat.OBJ_NOERR;
                    }
                    break;
                // CMD_OTHER that GetOtherCmdType could not resolve and CMD_UNKNOWN leave ret at
                // OBJ_ERR, so they return -1.
                case ECmdType.CMD_OTHER:
                    break;
                case ECmdType.CMD_UNKNOWN:
                    break;
            }
            if (ret == EObjStat.OBJ_ERR)
            {
                return -1;
            }

            return (int)ret;
        }

        /// <summary>
        /// Get a value from an MC object variable
        /// </summary>
        /// <param name=" val"> The MetCal Variable</param> 
        /// <param name=" name"> The MetCal Variable name</param> 
        /// <returns>true for successful MC vars get, otherwise file</returns>
        public bool McVarGet(ref object val, string name)
        {
            bool ret = false;

            // Only bracketed register forms such as "[M3]" or "[MEM]" are read as registers; any
            // other name is read from the NV host only when IsNvExist reports it exists, so an
            // unknown name returns false and val keeps its previous value.
            if (IsMcRegGet(name))
            {
                ERegType regType = GetMcRegType(name);
                ret = McRegGet(ref val, name, regType);
            }
            else if (IsMcNvExist(name))
            {
                ret = McNvGet(ref val, name);
            }
            return ret;
        }

        /// <summary>
        /// Set a value to an MC object variable
        /// </summary>
        /// <param name=" name"> The MetCal Variable name</param> 
        /// <param name=" val"> The value of the MetCal Variable</param> 
        /// <returns>true for successful MC vars get, otherwise file</returns>
        public bool McVarSet(string name, object val)
        {
            bool ret = false;

            // The write side expects the other register spelling, "M[3]" or a name starting with
            // MEM; every other name goes to SetNv without the existence check McVarGet makes.
            if (IsMcRegSet(name))
            {
                ret = McRegSet(name, val);
            }
            else
            {
                ret = McNvSet(name, val);
            }
            return ret;
        }

        /// <summary>
        /// Check is the register variable to read
        /// </summary>
        /// <param name=" regName"> register name</param> 
        /// <returns>true for register variable</returns>
        public bool IsMcRegGet(string regName)
        {
            bool ret = false;
            try
            {
                string regStr = regName.Trim();
                // Case-sensitive: any trimmed text starting with "[M", "[S" or "[L" and ending
                // with "]" qualifies, so "[MEM]" already passes the first test; a null name throws
                // on Trim, the exception is shown and false is returned.
                if ((regStr.StartsWith("[M") && regStr.EndsWith("]"))
                   || (regStr.StartsWith("[S") && regStr.EndsWith("]"))
                   || (regStr.StartsWith("[L") && regStr.EndsWith("]"))
                   || (regStr.Equals("[MEM]") || regStr.Equals("[MEM1]") || regStr.Equals("[MEM2]"))
                     )
                {
                    ret = true;
                }
            }
            catch (Exception e)
            {
                LibMsg.ShowException(e, regName);
            }
            return ret;
        }

        /// <summary>
        /// Check is the register variable to set
        /// </summary>
        /// <param name=" regName"> register name</param> 
        /// <returns>true for register variable</returns>
        public bool IsMcRegSet(string regName)
        {
            bool ret = false;
            try
            {
                string regStr = regName.Trim();
                // The MEM test is a prefix test, so a name such as "MEMX" is routed to McRegSet,
                // where GetMcRegType returns REG_UNKNOWN and an error is shown instead of an NV
                // write.
                if ((regStr.StartsWith("M[") && regStr.EndsWith("]"))
                   || (regStr.StartsWith("S[") && regStr.EndsWith("]"))
                   || (regStr.StartsWith("L[") && regStr.EndsWith("]"))
                   || (regStr.StartsWith("MEM") || regStr.StartsWith("MEM1") || regStr.StartsWith("MEM2")) //also update mem register                    
                     )
                {
                    ret = true;
                }
            }
            catch (Exception e)
            {
                LibMsg.ShowException(e, regName);
            }
            return ret;
        }

        #endregion //public_function

        #region private_function

        //------Process LIBFSC Command--------//
        private int LibGetCmdType(string cmd)
        {
            ECmdType type;
            // Order of tests matters: a library keyword wins first, then a trailing parenthesised
            // call, then '='; so "SET a = b(1)" is a setting, "x = dev.Read(1)" is a method call
            // and "x = dev.Gain" goes to LibDataType.GetCmdType.
            ELibType libType = GetLibType(cmd);
            if (libType == ELibType.LIB_ERR)
            {
                // Empty command text (for example an unterminated line that TrimLine turned into
                // "") has no first word, gives LIB_ERR and is classed CMD_UNKNOWN without a
                // message.
                type = ECmdType.CMD_UNKNOWN;
                return Convert.ToInt32(type);
            }
            else if (libType == ELibType.LIB_COM || libType == ELibType.LIB_DLL)
            {
                type = ECmdType.CMD_APP;
            }
            else if (libType == ELibType.LIB_GET || libType == ELibType.LIB_SET)
            {
                type = ECmdType.CMD_SETTING;
            }
            else if (libType == ELibType.LIB_ARRAY || libType == ELibType.LIB_STRUCT)
            {
                type = ECmdType.CMD_DATATYPE;
            }
            else if (cmd.Contains("(") && cmd.TrimEnd().EndsWith(")"))   //LIB FSC Command
            {
                type = ECmdType.CMD_METH;
            }
            else if (cmd.Contains("="))
            {
                type = LibDataType.Instance.GetCmdType(cmd);
            }
            else
            {
                // Text with no keyword, no closing ")" and no '=' cannot be any supported form, so
                // the unknown-command error is shown here.
                LibMsg.ShowErr(14104);//Unknown command
                type = ECmdType.CMD_UNKNOWN;
            }
            return Convert.ToInt32(type);
        }

        private ECmdType GetOtherCmdType(string cmd)
        {
            ECmdType type = ECmdType.CMD_UNKNOWN;
            // Needs exactly two sides of one '='; the dotted side then names the object, the left
            // side being tried first, so "dev.Gain = 5" and "v = dev.Gain" both yield "dev".
            string[] strList = LibUtil.SplitCmd(cmd, '=');
            if (strList == null)
                return type;
            if (strList.Length != 2)
                return type;

            string[] obj = null;
            if (strList[0].Contains("."))
            {
                obj = LibUtil.SplitCmd(strList[0], '.');
            }
            else if (strList[1].Contains("."))
            {
                obj = LibUtil.SplitCmd(strList[1], '.');
            }
            // Exactly two parts means one dot separates object and member; a library object makes
            // it a property command, a known struct makes it a data-type command, and anything
            // else stays CMD_UNKNOWN.
            if (obj != null && obj.Length == 2)
            {
                string objName = obj[0].Trim();
                if (IsInLibObjList(objName))
                {
                    type = ECmdType.CMD_PROP;
                }
                else
                if (LibDataType.Instance.GetStructObjFromList(objName) != null)
                {
                    type = ECmdType.CMD_DATATYPE;
                }
            }
            return type;
        }
        private bool IsInLibObjList(string objName)
        {
            bool ret = false;
            // Exact, case-sensitive comparison with no trimming of the stored name; the caller
            // trims objName beforehand.
            foreach (LibObj obj in libArray)
            {
                if (obj.name.ToString().Equals(objName))
                {
                    ret = true;
                    break;
                }
            }
            return ret;
        }
        private EObjStat LibAppRun(ref string objName, ref object objValue, string cmd)
        {
            bool ret = false;
            object objTemp = null;
            string appName = "null";

            // Command must be non-empty and start with COM or DLL; the keyword is then stripped so
            // GetAppType and the parsers see only "name = target".
            if (cmd.Length == 0)
            {
                LibMsg.ShowErr(14107);//empty argument
                return EObjStat.OBJ_ERR;
            }

            ELibType libType = GetLibType(cmd);
            if (libType == ELibType.LIB_ERR || libType == ELibType.LIB_UNKNOWN)
            {
                LibMsg.ShowErr(14104);//unknown fsc lib
                return EObjStat.OBJ_ERR;
            }

            if (!RemoveLibTypeStr(ref cmd))
            {
                return EObjStat.OBJ_ERR;
            }

            // APP_COMP loads a library by name; APP_SUBCOMP derives a new object from a member of
            // an existing one.
            EAppType appType = GetAppType(cmd);
            if (appType == EAppType.APP_UNKNOWN)
            {
                LibMsg.ShowErr(14108);//unknown app or subcomponent command
                return EObjStat.OBJ_ERR;
            }

            LibMsg.SetMsgBuf("");
            LibObj parentObj = null;
            if (appType == EAppType.APP_COMP)//COM APP and DLL APP
            {
                // GetAppInfo splits name and target and resolves an unquoted target through host
                // variables; ValidateDll turns a DLL name into its full path and checks the
                // definitions before AppRun loads it.
                if (GetAppInfo(ref objName, ref appName, libType, cmd, false))
                {
                    if (ValidateDll(ref appName, libType))
                    {
                        ret = AppRun(ref objTemp, appName, libType);
                    }
                }
            }
            else if (appType == EAppType.APP_SUBCOMP)//COM SUBAPP
            {
                string subCompName = string.Empty;
                // appName is passed as SubRun's subCompName, so for a sub-component it receives
                // the type name of the derived object rather than a library name.
                ret = SubRun(ref objTemp, ref objName, ref parentObj, ref subCompName, ref appName, libType, cmd);
            }

            if (!ret)
            {
                objTemp = null;
                appName = "<null>";
                return EObjStat.OBJ_ERR;
            }

            // The stored command is normalised to name="appName", which LibObjVal and
            // GetSubCompName later parse to recover the library name from between the quotes.
            cmd = string.Format("{0}=\"{1}\"", objName, appName);
            objValue = objTemp.ToString();

            // LibObjUpd returns OBJ_NEW for a name not seen before and OBJ_EXIST when an existing
            // entry's object was replaced.
            return LibObjUpd(objName, objTemp, Convert.ToInt32(libType), cmd);
        }
        private bool LibMethRun(string cmd)
        {
            object val = null;
            string typeName = string.Empty;

            // MethRun fills val with the method result and typeName with the configured return
            // type; McUpdVar then writes val into the variable left of '=', and writes nothing
            // when there is no '=' or the result is null, while still returning true.
            if (MethRun(ref val, ref typeName, cmd))
            {
                McUpdVar(val, System.Type.GetType(typeName), cmd);
                return true;
            }
            return false;
        }
        private bool LibPropRun(string cmd)
        {
            bool ret = false;
            string name = string.Empty;
            string val = string.Empty;
            string libObjName = string.Empty;

            // GetPropInfo decides direction from which side of '=' is dotted: for PROP_SET val is
            // the new value text, for PROP_GET val is the name of the variable that receives the
            // property.
            EPropType propType = GetPropInfo(ref name, ref val, ref libObjName, cmd);
            if (propType == EPropType.PROP_UNKNOWN)
            {
                LibMsg.ShowErr(14109);//"unknown prop command"
                return false;
            }

            LibObj libObj = LibObjGet(libObjName.Trim());
            if (libObj == null)
            {
                LibMsg.ShowErr(14122, name);
                return false;
            }

            ConfigInfo propConfig = null;
            // Returns the argument list for the call: index arguments from "Prop[...]" first and,
            // for a set, the converted value(s) appended after them; null means parsing or
            // definition lookup failed and was already reported.
            ArrayList paramList = GetPropParams(ref name, ref propConfig, val, propType, libObj);
            if (paramList == null)
            {
                return false;
            }

            LibMsg.SetMsgBuf("");
            object propObj = new object();
            // A non-empty Name in the definition replaces the script's property name, so the
            // script can use a name that differs from the one called on the object.
            if (!string.IsNullOrEmpty(propConfig.Name))
            {
                name = propConfig.Name;
            }
            // Only COM objects have property access here; a DLL or other type leaves ret false and
            // the command fails.
            switch ((LibFsc.ELibType)libObj.type)
            {
                case LibFsc.ELibType.LIB_COM:
                    ret = LibCom.PropRun(ref propObj, propType, name, paramList, libObj);
                    break;
                case LibFsc.ELibType.LIB_DLL:
                    ret = false;
                    break;
                default:
                    ret = false;
                    break;
            }
            var tempObj = propObj.GetType();
            // For a get, the value returned by LibCom is written into the host variable named on
            // the left of '=' through McVarSet.
            if ((propType == EPropType.PROP_GET) & ret)
            {
                ret = McVarSet(val, propObj);
            }

            return ret;
        }
        private bool LibSettRun(ref string objName, ref object objValue, string cmd, bool isRunTime)
        {
            bool ret = false;
            string name = null;
            string val = null;
            // Keyword is taken before RemoveLibTypeStr strips it, because the parsers below
            // receive only the text after SET or GET.
            ELibType libType = GetLibType(cmd);
            if (libType == ELibType.LIB_ERR || libType == ELibType.LIB_UNKNOWN)
            {
                LibMsg.ShowErr(14104);//unknown fsc lib
                return false;
            }

            if (!RemoveLibTypeStr(ref cmd))
            {
                return false;
            }

            if (libType == ELibType.LIB_SET)
            {
                // SET: the parsed name is assigned, and the caller gets back the name and the
                // value as LibSettings now holds it.
                if (LibSettings.ParseSetCmd(ref name, ref val, cmd, true))
                {
                    ret = LibSettings.SetValue(name, val);
                    objName = name;
                    objValue = LibSettings.GetValue(name);
                }
            }
            else if (libType == ELibType.LIB_GET)
            {
                // GET: name is the host variable to write and val is the setting key; an empty
                // setting or a compile-time call (isRunTime false) succeeds without writing the
                // variable, and the caller always gets the key and its value back.
                if (LibSettings.ParseGetCmd(ref name, ref val, cmd))
                {
                    object valObj = LibSettings.GetValue(val);
                    if (valObj.ToString() == "" || !isRunTime)
                    {
                        ret = true;// update mode, do not update variable value.
                    }
                    else if (valObj != null)
                    {
                        System.Type type = System.Type.GetType("System.String");
                        ret = McVarSet(name, valObj);
                    }
                    objName = val;
                    objValue = valObj;
                }                
            }
            return ret;
        }
        private ELibType GetLibType(string str)
        {
            ELibType type;
            string apptype;

            try
            {
                // Splits on spaces only, so a keyword followed by a tab is not separated; a null
                // or blank string throws here and is reported as LIB_ERR.
                apptype = str.Split(new Char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[0].ToUpper();
            }
            catch (Exception e)
            {
                LibMsg.ShowException(e, str);
                return ELibType.LIB_ERR;
            }

            try
            {
                type = (ELibType)StringEnum.Parse(typeof(ELibType), apptype);
            }
            catch
            {
                type = ELibType.LIB_UNKNOWN;
            }
            return type;
        }
        private EAppType GetAppType(string str)
        {
            EAppType type = EAppType.APP_UNKNOWN;
            if (str.Length == 0)
            {
                LibMsg.ShowErr(14104);
                return type;
            }
            // Input is the command with its keyword removed, e.g. "dev = \"Lib.App\""; anything
            // other than exactly one non-empty part on each side of '=' is an unknown command.
            string[] result = str.Split(new Char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
            if (result.Length != 2)
            {
                LibMsg.ShowErr(14104);
                return type;
            }
            try
            {
                string objStr = result[1].Trim();

                // Quoted text is a literal library name and is checked first, so a quoted name
                // containing dots such as "\"Lib.App\"" is still APP_COMP rather than a
                // sub-component.
                if (objStr.StartsWith("\"") && objStr.EndsWith("\""))
                {
                    type = EAppType.APP_COMP;
                }
                else if (objStr.Contains("."))
                {
                    type = EAppType.APP_SUBCOMP;
                }
                else if ((objStr.StartsWith("[S") && objStr.EndsWith("]")) ||
                         (objStr.StartsWith("[MEM2]")) ||
                         LibUtil.IsValidVarName(objStr, 32))
                {
                    type = EAppType.APP_COMP;                    
                }
                
            }
            catch (Exception e)
            {
                LibMsg.ShowException(e, str);
                type = EAppType.APP_UNKNOWN;
            }
            return type;
        }
        private bool GetAppInfo(ref string objName, ref string appName, ELibType libType, string str, bool isCompiling)
        {
            bool ret = false;
            if (str.Length == 0 || !str.Contains("="))
            {
                return false;
            }
            string[] result = str.Split(new Char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
            if (result.Length != 2)
            {
                return false;
            }
            // The object name left of '=' must be a valid variable name of at most 32 characters,
            // otherwise the command is rejected without a message here.
            objName = result[0].Trim();
            if (!LibUtil.IsValidVarName(objName, 32))
            {
                return false;
            }
            try
            {
                appName = result[1].Trim();
                object nameObj = null;
                // Quoted names lose their quotes, so "\"Lib.App\"" becomes Lib.App; an unquoted
                // target is looked up with McVarGet only at run time, e.g. [S2] yields the string
                // held in register S2, and if the lookup fails the unquoted text itself is used as
                // the name.
                if (appName.StartsWith("\"") && appName.EndsWith("\""))
                {
                    appName = appName.Remove(0, 1);
                    appName = appName.Remove(appName.LastIndexOf('"'));
                }
                else if (!isCompiling && McVarGet(ref nameObj, appName)) //if is not compiling and so get var value
                {
                    appName = nameObj.ToString();
                }
                if (appName != null)
                {
                    appName = appName.Trim();
                    ret = true;
                }
            }
            catch (Exception e)
            {
                LibMsg.ShowException(e, str);
                ret = false;
            }
            return ret;
        }

        private bool ValidateDll(ref string libName, ELibType libType)
        {
            string fullname = "";
            // For DLLs the name is first resolved to a full file name by LibDll; a DLL that cannot
            // be found fails before any definition check, and the resolved name replaces the
            // caller's libName.
            if ((libType == LibFsc.ELibType.LIB_DLL))
            {
                if (LibDll.Instance.DllExist(ref fullname, libName))
                {
                    libName = string.Copy(fullname);
                }
                else
                {
                    return false; ;
                }
            }
            // A library listed in the definitions passes; an unlisted DLL is an error, while an
            // unlisted COM library produces a warning when REQ_DEF is false and an error message
            // otherwise.
            if (ConfigRead.IsCompExist(libType, libName))
            {
                return true;
            }
            
            if (libType == LibFsc.ELibType.LIB_DLL)
            {
                LibMsg.RequireDefErr(14144, libName);
                return false;
            }
            else if (LibSettings.GetValue("REQ_DEF").Equals(false))
            {
                LibMsg.RequireDefWarning(14144, libName, false);
            }
            else
            {
                LibMsg.RequireDefErr(14144, libName);
            }

            return true;
        }

        private bool GetSubInfo(ref string objName, ref LibObj obj, ref string name, ref ArrayList paramList, ref List<string> nvEnumList,
                                 ref ECmdType cmdType, string cmd, bool isCompiling)
        {
            bool ret = false;
            try
            {
                // Parses "obj = parent.Member...": objName is the text before '=', the parent name
                // lies between '=' and the next '.', and the member text is everything after the
                // first '.' in the whole command; a missing '=' or '.' throws and is reported as
                // failure.
                objName = cmd.Remove(cmd.IndexOf('=')).Trim();
                if (!LibUtil.IsValidVarName(objName, 32))
                {
                    return false;
                }
                string parentObjStr = cmd.Substring(cmd.IndexOf('=') + 1);
                parentObjStr = parentObjStr.Remove(parentObjStr.IndexOf('.')).Trim();
                // Parent lookup may return null; GetSubInfo does not reject that, SubRun does,
                // while the compile-time path only needs the names.
                obj = LibObjGet(parentObjStr);
                string subCompStr = cmd.Substring(cmd.IndexOf('.') + 1);
                subCompStr = subCompStr.Trim();
                if (subCompStr.Length == 0)
                {
                    LibMsg.ShowErr(14104);
                    return false;
                }
                // Compile-time validation stops here, so arguments are neither parsed nor resolved
                // through host variables before the script runs.
                if (isCompiling)
                {
                    return true;
                }
                // Member forms: "Item[2]" is an indexed property, "Open(\"a\")" a method, plain
                // "Name" a property without arguments; argument text is taken from the whole
                // command between the first opening and last closing symbol.
                if (subCompStr.Contains("[") && subCompStr.EndsWith("]")) //Prop
                {
                    name = subCompStr.Remove(subCompStr.IndexOf('['));
                    paramList = GetParamValArray(ref nvEnumList, GetParamStr(cmd, "[]"));
                    cmdType = ECmdType.CMD_PROP;
                }
                else if (subCompStr.Contains("(") && subCompStr.EndsWith(")")) //Meth
                {
                    name = subCompStr.Remove(subCompStr.IndexOf('('));
                    paramList = GetParamValArray(ref nvEnumList, GetParamStr(cmd, "()"));
                    cmdType = ECmdType.CMD_METH;
                }
                else
                {
                    name = string.Copy(subCompStr);
                    paramList = new ArrayList();
                    cmdType = ECmdType.CMD_PROP;
                }
                ret = true;
            }
            catch (Exception e)
            {
                LibMsg.ShowException(e, cmd);
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Dispatches loading by library type; LibCom and LibDll set obj to the loaded object when
        /// they succeed.
        /// </summary>
        private bool AppRun(ref object obj, string name, ELibType libType)
        {
            bool ret = false;
            switch (libType)
            {
                case LibFsc.ELibType.LIB_COM:
                    ret = LibCom.AppLoad(ref obj, name);
                    break;
                case LibFsc.ELibType.LIB_DLL:
                    ret = LibDll.Instance.AppLoad(ref obj, name);
                    break;
                default:
                    ret = false;
                    break;
            }
            return ret;
        }

        private bool SubRun(ref object subObj, ref string objName, ref LibObj parentObj, ref string subName, ref string subCompName, ELibType libType, string cmd)
        {
            bool ret = false;
            ArrayList paramList = null;
            List<string> nvEnumList = new List<string>();
            ECmdType cmdType = ECmdType.CMD_UNKNOWN;
            // Parse first, then require an existing parent whose library type matches the command
            // keyword, so a COM command cannot derive from a DLL object.
            if (!GetSubInfo(ref objName, ref parentObj, ref subName, ref paramList, ref nvEnumList, ref cmdType, cmd, false))
            {
                return false;
            }
            if (parentObj == null)
            {
                LibMsg.ShowErr(14122, objName); //unknown object
                return false;
            }
            if (parentObj.type != Convert.ToInt32(libType))
            {
                LibMsg.ShowErr(14110);//object type not compatible
                return false;
            }
            if (cmdType == ECmdType.CMD_PROP)
            {
                string libVal = "";
                // The parent's library name is read back from its stored name="library" command,
                // because definitions are looked up per library.
                if (!LibObjVal(ref libVal, parentObj))
                {
                    return false;
                }

                ConfigInfo propConf = null;
                // Converts index arguments by the property definition (or guesses types when
                // definitions are not required), then LibCom reads the property as the new object
                // and GetSubCompName supplies its type name.
                if (UpdPropParams(ref paramList, ref propConf, nvEnumList, parentObj, subName))
                {
                    ret = SubLoad(ref subObj, parentObj.obj, subName, paramList, propConf.Modifier, libType);
                    subCompName = GetSubCompName(subObj, parentObj, subName);
                }
            }
            else if (cmdType == ECmdType.CMD_METH)
            {
                string retTypeName = string.Empty;
                // For a method member MethRun parses the whole command again and its configured
                // return type name becomes the sub-component name.
                ret = MethRun(ref subObj, ref retTypeName, cmd);
                if (ret)
                {
                    subCompName = retTypeName;
                }
            }
            // An empty type name means nothing usable was derived, so the command fails even when
            // the load call succeeded.
            if (subCompName.Length == 0)
            {
                ret = false;
            }
            return ret;
        }

        private bool SubLoad(ref object subObj, object parentObj, string name, ArrayList paramList, ParameterModifier modifier, ELibType libType)
        {
            bool ret = false;
            // Only COM can read a property as a sub-object; the DLL case leaves ret false.
            switch (libType)
            {
                case LibFsc.ELibType.LIB_COM:
                    ret = LibCom.SubAppLoad(ref subObj, parentObj, name, paramList, modifier);
                    break;
                case LibFsc.ELibType.LIB_DLL:
                    break;
                default:
                    ret = false;
                    break;
            }
            return ret;
        }
        
        private bool GetMethInfo(ref string methStr, ref string libObjName, string cmd)
        {
            bool ret = false;
            if (cmd.IndexOf('.') == -1)
            {
                LibMsg.ShowErr(14111);
                return false;
            }
            try
            {
                // Example: "x = dev.Read(1.5)" gives methStr "Read(1.5)" and libObjName "dev";
                // without '=' IndexOf returns -1 and the whole text before the first dot is used.
                // The first dot is taken, so "x = Read(1.5)" yields "x = Read(1" and then
                // "Read(1", which fails the name check.
                methStr = cmd.Substring(cmd.IndexOf('.') + 1).Trim(); // remove object name and dot.
                libObjName = cmd.Substring(0, cmd.IndexOf('.'));
                libObjName = libObjName.Substring(libObjName.IndexOf('=') + 1).Trim();
                ret = LibUtil.IsValidVarName(libObjName, 32);
            }
            catch (Exception e)
            {
                LibMsg.ShowException(e, cmd);
                ret = false;
            }
            return ret;
        }
        private ArrayList GetMethParams(ref string name, ref List<string> nvEnumList, string cmd)
        {
            if (string.IsNullOrEmpty(cmd) || cmd.IndexOf('(') == -1)
            {
                return null;
            }
            // The method name is the text before the first '(' and the arguments are the text
            // between that '(' and the last ')', so nested parentheses stay inside the argument
            // string.
            name = cmd.TrimStart().Substring(0, cmd.IndexOf('('));            
            string paramStr = GetParamStr(cmd, "()");// remove method name and parenteses
            if (paramStr == null)
            {
                return null;
            }
            return GetParamValArray(ref nvEnumList, paramStr);
        }

        private bool MethRun(ref object retVal, ref string retTypeName, string cmd)
        {
            bool ret = false;
            retVal = null;
            retTypeName = string.Empty;
            Type returnType = null;

            string methStr = string.Empty;
            string libObjName = string.Empty;
            // Steps in order: split object and method, find the object, get its library name,
            // split arguments, convert them by definition or by guessing, pick the return type,
            // call, then write back by-reference arguments.
            if (!GetMethInfo(ref methStr, ref libObjName, cmd))
            {
                return false;
            }

            LibObj libObj = LibObjGet(libObjName);
            if (libObj == null)
            {
                LibMsg.ShowErr(14122, libObjName); //unknown object
                return false;
            }

            string libVal = "";
            if (!LibObjVal(ref libVal, libObj))
            {
                return false;
            }

            string name = string.Empty;
            List<string> nvEnumList = new List<string>();
            ArrayList paramList = GetMethParams(ref name, ref nvEnumList, methStr);
            if (paramList == null)
            {
                LibMsg.ShowErr(14112);
                return false;
            }
            ConfigInfo methConf = null;
            if (!UpdMethParams(ref paramList, ref methConf, nvEnumList, (LibFsc.ELibType)libObj.type, libVal, name))
            {
                return false;
            }
            // Enum-returning methods are called with an Int32 return type; otherwise the
            // definition's type name is used, and Type.GetType returns null for a name it cannot
            // resolve.
            if (methConf.IsEnum)
            {
                returnType = System.Type.GetType("System.Int32");
                retTypeName = "System.Int32";
            }
            else
            {
                returnType = System.Type.GetType(methConf.RetType);
                retTypeName = methConf.RetType;
            }

            LibMsg.SetMsgBuf("");
            // The argument array is passed by reference so LibCom or LibDll can return
            // by-reference values in it; UpdRefParams reads them back afterwards.
            object[] partArray = paramList.ToArray();
            ParameterModifier modifier = methConf.Modifier;
            if (!string.IsNullOrEmpty(methConf.Name))
            {
                name = methConf.Name;
            }
            
            switch ((LibFsc.ELibType)libObj.type)
            {
                case LibFsc.ELibType.LIB_COM:
                    ret = LibCom.MethRun(ref retVal, ref partArray, modifier, name, libObj);
                    break;
                case LibFsc.ELibType.LIB_DLL:                    
                    ret = LibDll.Instance.MethRun(ref retVal, ref partArray, returnType, methConf.TypeList.ToArray(), name, libObj);
                    break;
                default:
                    ret = false;
                    break;
            }
            if (ret)
            {
                // nvEnumList holds, per argument, the variable name that supplied it ("" for
                // literals), so returned values are written back to the variables that were
                // passed.
                UpdRefParams(nvEnumList.ToArray(), partArray, methConf);
            }

            return ret;
        }

        private bool UpdRefParams(string[] paramNameList, object[] paramValList, ConfigInfo methConfig)
        {
            bool ret = true;
            for (int i = 0; i < paramNameList.Length; i++)
            {
                // Only arguments marked by-reference in the modifier are written back: struct
                // arrays arrive as an IntPtr block, other arrays as a System.Array, single structs
                // as an IntPtr, and plain values go through LibDataType.UpdateVarValue.
                if (methConfig.Modifier[i])
                {
                    if (i < methConfig.IsArrayList.Count && methConfig.IsArrayList[i])
                    {
                        if (methConfig.TypeList[i] == typeof(IntPtr))
                        {
                            ret = LibDataType.Instance.UpdStructArrayObj(paramNameList[i].ToString(), (IntPtr)paramValList[i]);
                        }
                        else
                        {
                            ret = LibDataType.Instance.UpdBasicArrayObj(paramNameList[i].ToString(), (System.Array)paramValList[i]);
                        }
                    }
                    else if (i < methConfig.TypeListName.Count && methConfig.TypeListName[i].ToUpper().Contains("STRUCT"))
                    {
                        ret = LibDataType.Instance.UpdStructObj(paramNameList[i].ToString(), (IntPtr)paramValList[i]);
                    }
                    else
                    {
                        ret = LibDataType.Instance.UpdateVarValue(paramNameList, paramValList, methConfig, i);
                    }
                }
            }
            return ret;
        }

        private EPropType GetPropInfo(ref string name, ref string val, ref string libObjName, string cmd)
        {
            EPropType ret = EPropType.PROP_UNKNOWN;
            try
            {
                // Splits at the first '=' only, so a value containing '=' stays intact; a command
                // with no '=' has one part and the strList[1] access throws, which is caught and
                // reported as PROP_UNKNOWN.
                string[] strList = cmd.Split(new Char[] { '=' }, 2, StringSplitOptions.RemoveEmptyEntries);
                // The left side is tested first: "dev.Gain[2] = 5" is a set with libObjName "dev",
                // name "Gain[2]" and val "5"; "v = dev.Gain" is a get with val "v", the variable
                // that receives the result.
                if (ContainsPropName(strList[0]))
                {
                    libObjName = strList[0].Remove(strList[0].IndexOf('.'));
                    name = strList[0].Substring(strList[0].IndexOf('.') + 1);
                    val = strList[1];
                    ret = EPropType.PROP_SET;// set property
                }
                else if (ContainsPropName(strList[1]))
                {
                    libObjName = strList[1].Remove(strList[1].IndexOf('.'));
                    name = strList[1].Substring(strList[1].IndexOf('.') + 1);
                    val = strList[0];
                    ret = EPropType.PROP_GET;// Get property
                }
                name = name.Trim();
                val = val.Trim();
                // Neither side dotted leaves name and val empty, and an empty side after trimming
                // also makes the command unknown.
                if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(val))
                {
                    ret = EPropType.PROP_UNKNOWN;
                }
            }
            catch (Exception e)
            {
                LibMsg.ShowException(e, cmd);
                ret = EPropType.PROP_UNKNOWN;
            }
            return ret;
        }

        private bool ContainsPropName(string str)
        {
            bool ret = false;
            try
            {
                if (str.Contains("."))
                {
                    // The text before the first dot must be a valid variable name of at most 32
                    // characters, which keeps a decimal literal such as "1.5" from being read as
                    // object "1" and member "5".
                    ret = LibUtil.IsValidVarName(str.Substring(0, str.IndexOf('.')).Trim(), 32);
                }
            }
            catch (Exception e)
            {
                LibMsg.ShowException(e, str);
                ret = false;
            }

            return ret;
        }

        private ArrayList GetPropParams(ref string propName, ref ConfigInfo propConf, string val, EPropType type, LibObj libObj)
        {
            if (string.IsNullOrEmpty(propName))
            {
                LibMsg.ShowErr(14113);
                return null;
            }
            if (string.IsNullOrEmpty(val))
            {
                LibMsg.ShowErr(14114);
                return null;
            }

            ArrayList paramList = new ArrayList();
            val = val.Trim();
            propName = propName.Trim();

            List<string> nvEnumList = new List<string>();
            // "Items[]" names the property with no index arguments; "Items[1,2]" has its index
            // text parsed into arguments before the brackets are removed from the name.
            if (propName.Contains("[]"))
            {
                propName = propName.Remove(propName.IndexOf('['));// remove [] character
            }
            else if (propName.Contains("[") && propName.Contains("]"))    //get params value from array
            {
                paramList = GetParamValArray(ref nvEnumList, GetParamStr(propName, "[]"));
                propName = propName.Remove(propName.IndexOf('[')).Trim();// remove [] character and parameters
            }
            // Resolves the definition into propConf and converts the index arguments; failure has
            // already been reported.
            if (!UpdPropParams(ref paramList, ref propConf, nvEnumList, libObj, propName))
            {
                return null;
            }
            if (type == EPropType.PROP_SET)
            {
                // For a set the value list is appended after the index arguments and RetType is
                // replaced by the runtime type of the first value, e.g. "dev.Gain[2] = 5" ends
                // with two arguments: the index, then the value.
                ArrayList valArray = GetPropValList(val, propConf, libObj);
                if (valArray != null && paramList != null)
                {
                    propConf.RetType = valArray[0].GetType().ToString();
                    foreach (object o in valArray)
                    {
                        paramList.Add(o);
                    }
                }
            }
            return paramList;
        }

        /// <summary>
        /// Gets the string between the symbols.
        /// </summary>
        /// <param name=" str"> string to parse</param>  
        /// <param name=" symbolStr"> parentheseString symbol string, buch as "()". Its length must be two char as a string.</param> 
        /// <returns>string that parsed.</returns>
        public string GetParamStr(string str, string symbolStr)
        {
            // Returns null for bad input; "" when either symbol is missing or the first closing
            // symbol directly follows the first opening one, as in "()"; otherwise the trimmed
            // text between the first opening and the last closing symbol, e.g. "Read(a, (b))" with
            // "()" gives "a, (b)".
            if (string.IsNullOrEmpty(str) || string.IsNullOrEmpty(symbolStr) || symbolStr.Length != 2)
            {
                return null;
            }
            string ret = string.Empty;
            try
            {
                char openSymbol = symbolStr[0];
                char closeSymbol = symbolStr[1];

                int openIdx = str.IndexOf(openSymbol);
                int closeIdx = str.IndexOf(closeSymbol);
                if (openIdx == -1 || closeIdx == -1 || (closeIdx > 0 && closeIdx == openIdx + 1))
                {
                    ret = string.Empty;// there are no content between symbol () ,ex. "()" or "if(){}"
                }
                else
                {
                    // When both symbols are the same character, as with "\"\"", this keeps the
                    // text between the first and last quote, so dev="Lib.App" yields Lib.App.
                    ret = string.Copy(str); // remove the text before start symbol.
                    ret = ret.Remove(0, (openIdx + 1));
                    closeIdx = ret.LastIndexOf(closeSymbol);
                    ret = ret.Remove(closeIdx);// remove couple closeChar and all after.
                    ret = ret.Trim();
                }
            }
            catch (Exception e)
            {
                LibMsg.ShowException(e, str);
                ret = null;
            }
            return ret;
        }

        /// <summary>
        /// convert string to ArrayObject.
        /// </summary>
        /// <param name=" str"> string to convert</param> 
        /// <returns>ArrayObject</returns>
        private ArrayList GetParamValArray(ref List<string> nvEnumList, string str)
        {
            ArrayList paramList = new ArrayList();
            if (nvEnumList == null)
            {
                nvEnumList = new List<string>();
            }
            // null input is passed through as null so callers can tell a failed GetParamStr from
            // an empty argument list, which returns an empty list.
            if (str == null)
            {
                return null;
            }
            //return empty array
            else if (str.Length == 0 || str == string.Empty)
            {
                return paramList;
            }
            //one or no split
            if (str.IndexOf(',') == -1 && !(str.IndexOf('"') != -1 && str.IndexOf('"') != -1))
            {
                paramList.Add(str);
                nvEnumList.Add(GetNvOrEnumName(str));

            }
            else
            {
                bool hasSingleQuote = false;
                string tempStr = "";
                // Scanner: a straight or right double quotation mark (0x201D) opens and closes a
                // quoted argument, which is kept with straight quotes and gets "" in nvEnumList;
                // commas outside quotes end an unquoted argument, which is trimmed and skipped if
                // empty. Example: 1, "a,b", X gives ["1", "\"a,b\"", "X"] with names ["", "",
                // "X"].
                foreach (char ch in str)// different width character
                {
                    if ((ch == '"' || ch == '\"' || ch == 0x201D) && !hasSingleQuote)
                    {
                        //start with single quote "
                        tempStr += "\"";
                        hasSingleQuote = true;
                    }
                    else if ((ch == '"' || ch == '\"' || ch == 0x201D) && hasSingleQuote)
                    {
                        //end with single quote "
                        tempStr += "\"";
                        tempStr = tempStr.Trim();

                        paramList.Add(tempStr);
                        nvEnumList.Add("");// string not nv

                        tempStr = "";
                        hasSingleQuote = false;
                    }
                    else if (ch == ',' && !hasSingleQuote)
                    {
                        tempStr = tempStr.Trim();
                        if (tempStr.Length > 0)
                        {
                            paramList.Add(tempStr);
                            nvEnumList.Add(GetNvOrEnumName(tempStr));
                        }
                        //add new param
                        tempStr = "";
                    }
                    else
                    {
                        //add character to param
                        tempStr += ch;

                    }
                }
                // A quote left open at the end means the argument text is unbalanced, so the error
                // is shown and the whole list is rejected.
                if (hasSingleQuote)
                {
                    LibMsg.ShowErr(14115);
                    return null;
                }
                //last string split
                tempStr = tempStr.Trim();
                if (tempStr.Length > 0)
                {
                    paramList.Add(tempStr);
                    nvEnumList.Add(GetNvOrEnumName(tempStr));
                }
            }
            object temp = new object();
            // Every argument, literals included, is tried as a host variable; write-form register
            // names such as "M[3]" are first converted to the read form "[M3]". A successful
            // lookup replaces the text with the host value, while nvEnumList keeps the name for
            // later write-back.
            for (int i = 0; i < paramList.Count; i++)
            {
                string val = paramList[i].ToString();
                if (IsMcRegSet(val))
                {
                    string nameStr = string.Empty;

                    if (McRegNameConvt(ref nameStr, val) && McVarGet(ref temp, nameStr))
                    {
                        paramList[i] = temp;
                    }
                }
                else if (McVarGet(ref temp, val))
                {
                    paramList[i] = temp;
                }
            }

            return paramList;
        }

        private string GetSubCompName(object subObj, LibObj obj, string name)
        {
            string ret = string.Empty;
            ConfigInfo retInfo = null;
            try
            {
                // The parent's stored command has the form name="library", so the text between the
                // quotes is the library name used for the property lookup.
                string libProp = GetParamStr(obj.cmd, "\"\"");
                string fullname = string.Empty;
                object val = LibSettings.GetValue("REQ_DEF");
                // With REQ_DEF true the definition's return type names the sub-component; with
                // REQ_DEF false the derived object's ToString is used; with REQ_DEF true but no
                // definition the result stays "", which SubRun treats as failure.
                if (val.Equals(true))//Config file is valid.
                {
                    retInfo = ConfigRead.GetPropInfo((LibFsc.ELibType)obj.type, libProp, name);
                }
                if (retInfo != null)
                {
                    ret = string.Copy(retInfo.RetType);
                }
                else if (val.Equals(false) && subObj != null)
                {
                    ret = subObj.ToString();
                }
            }
            catch (Exception e)
            {
                LibMsg.ShowException(e, name);
            }

            return ret;
        }

        //GetLibObjVal
        private bool LibObjVal(ref string libVal, LibObj obj)
        {
            bool ret = false;
            try
            {
                // Takes the text after '=' in the stored command, strips the quotes and keeps the
                // part after the last backslash, so dev="C:\libs\meter.dll" yields meter.dll; an
                // empty result returns false.
                libVal = obj.cmd.Substring(obj.cmd.IndexOf('=') + 1).Trim();
                if (libVal.StartsWith("\""))
                {
                    libVal = libVal.Substring(libVal.IndexOf('"') + 1);
                }
                if (libVal.EndsWith("\""))
                {
                    libVal = libVal.Remove(libVal.IndexOf('"'));
                }
                if (libVal.Contains("\\"))
                {
                    libVal = libVal.Substring(libVal.LastIndexOf('\\') + 1);
                }

                if (libVal.Trim().Length > 0)
                {
                    ret = true;
                }
            }
            catch (Exception e)
            {
                LibMsg.ShowException(e);
            }

            return ret;
        }

        //Convert Legacy com and dll params type to .net type from RT_Lib config file.
        private bool UpdMethFromConfig(ref ArrayList paramList, ref ConfigInfo methConf, List<string> nvEnumList, LibFsc.ELibType libType, string libName, string name)
        {
            bool ret = false;

            if (paramList == null || libType == LibFsc.ELibType.LIB_UNKNOWN || string.IsNullOrEmpty(name))
            {
                return false;
            }

            // Definitions are looked up by library, method name and argument count, so the same
            // method name can have entries for different argument counts; no matching entry
            // returns false with methConf left null for UpdMethParams to report.
            methConf = ConfigRead.GetMethInfo(libType, libName, name, paramList.Count);
            if (methConf == null)
            {
                return false;
            }

            try
            {
                ret = true;
                for (int i = 0; i < paramList.Count; i++)
                {
                    //struct from template arg.
                    if (methConf.TypeListName[i].ToUpper().StartsWith("STRUCT"))
                    {
                        ret = UpdStructParam(ref paramList, ref methConf, i);
                    }
                    // one basic data array from array arg.
                    else if (methConf.IsArrayList[i])
                    {
                        ret = UpdBasicArrayParam(ref paramList, ref methConf, i);
                    }
                    // one basic data converted from enum name or value.
                    else if (methConf.IsEnumList[i])
                    {
                        int enumVal = 0;
                        // Enum arguments accept either a defined item name or a numeric value that
                        // exists in the enum; a by-reference enum that does not resolve is left as
                        // text for ConvertParamTypes, while a by-value one is an error.
                        if (GetEnumVal(ref enumVal, methConf.TypeListName[i], paramList[i].ToString()))
                        {
                            paramList[i] = enumVal;
                        }
                        else
                        {
                            if (!methConf.Modifier[i])// If it is a Modifier RefParam, pass enum string to config convertting later.
                            {
                                LibMsg.ShowErr(14121, paramList[i].ToString());
                                ret = false;
                            }
                        }

                        methConf.TypeList[i] = System.Type.GetType("System.Int32");
                    }
                    if (!ret)
                    {
                        break;
                    }
                }
                if (ret)
                {
                    ret = ConvertParamTypes(ref paramList, ref methConf, nvEnumList, libType);
                }
            }
            catch (Exception e)
            {
                LibMsg.ShowException(e);
                ret = false;
            }
            return ret;
        }

        private bool UpdStructParam(ref ArrayList paramList, ref ConfigInfo methConf, int idx)
        {
            bool ret = false;
            //get struct config
            string[] strlist = LibUtil.SplitCmd(methConf.TypeListName[idx], ' ');
            if (strlist == null || strlist.Length != 2)
            {
                LibMsg.ShowErr(14118, methConf.TypeListName[idx]);
                return false;
            }
            ConfigInfo structInfo = ConfigRead.GetStructInfo(strlist[1].Trim());
            if (structInfo == null)
            {
                return false;
            }
            string paramName = paramList[idx].ToString();
            object resultObj;
            Type modifiedType;
            // Every member of the struct definition must have a type name, otherwise member
            // conversion could not proceed.
            foreach (string memberName in structInfo.TypeListName)
            {
                if (string.IsNullOrEmpty(memberName))
                {
                    LibMsg.ShowErr(14119, paramName);
                    return false;
                }
            }
            ret = true;
            resultObj = null;

            // Array of structs: elements are converted in place; a by-reference array is
            // marshalled into an IntPtr block using a runtime type whose member types follow the
            // definition, so the DLL can write into it, otherwise the element array is passed
            // directly.
            if (methConf.IsArrayList[idx])// a array of struct                    
            {
                LibArray objResult = null;
                ret = UpdStructArrayObjWithDefinition(ref objResult, structInfo, paramName);
                if (ret)
                {
                    if (methConf.Modifier[idx])// Pass to DLL to Write, convert structArray obj to IntPtr type
                    {
                        modifiedType = GetIntPtrStructType((objResult.obj[0] as LibStruct).obj, structInfo);//Update members type
                        objResult.intPtrType = modifiedType;
                        resultObj = LibUtil.ConvertStructArraytoIntPtr(objResult.obj, modifiedType);
                        methConf.TypeList[idx] = typeof(IntPtr);
                    }
                    else
                    {
                        resultObj = objResult.obj;
                        methConf.TypeList[idx] = resultObj.GetType();
                    }
                    paramList[idx] = resultObj;
                }
            }
            else// a struct 
            {
                // Single struct: same choice as for arrays; for a by-reference struct the
                // LibStruct records the generated type, which the write-back in UpdRefParams can
                // use to read the block.
                LibStruct objResult = LibDataType.Instance.GetStructObjFromList(paramName);
                ret = UpdStructMemberWithDefinition(ref objResult, ref structInfo);
                if (ret)
                {
                    if (methConf.Modifier[idx])// Pass to DLL to Write, convert struct obj to IntPtr type
                    {
                        modifiedType = GetIntPtrStructType(objResult.obj, structInfo);//Update members type
                        objResult.type = modifiedType;
                        resultObj = LibUtil.ConvertStructToIntPtr(objResult, modifiedType);
                        methConf.TypeList[idx] = typeof(IntPtr);
                    }
                    else
                    {
                        resultObj = objResult.obj;
                        methConf.TypeList[idx] = resultObj.GetType();
                    }
                    paramList[idx] = resultObj;
                }
            }
            // Any path that produced no object, including a failed lookup or conversion, makes the
            // parameter fail.
            if (resultObj == null)
            {
                ret = false;
            }
            return ret;
        }

        private Type GetIntPtrStructType(object structObj, ConfigInfo structDef)
        {
            // Builds a runtime struct type named "newType" with the field names of the existing
            // struct object and the member type names from the definition, matched by position.
            System.Reflection.FieldInfo[] members = structObj.GetType().GetFields();
            List<string> memberNameList = new List<string>();
            for (int i = 0; i < members.Length; i++)
            {
                memberNameList.Add(members[i].Name.ToString());
            }
            return LibDataType.Instance.StructTypeCreate("newType", memberNameList.ToArray(), structDef.TypeListName);
        }

        private bool UpdBasicArrayParam(ref ArrayList paramList, ref ConfigInfo methConf, int idx)
        {
            //Get Array Obj
            string paramName = paramList[idx].ToString();
            LibArray varArray = LibDataType.Instance.GetArrayObjFromList(paramName);
            if (varArray == null || varArray.obj == null)
            {
                LibMsg.ShowErr(14122, paramName);
                return false;
            }
            bool ret = true;

            //Convert obj to list type defined in Fsc_config
            Type type = System.Type.GetType(methConf.TypeListName[idx]);
            // An unresolvable type name gives a null type and CreateInstance throws; the exception
            // is caught by the try in UpdMethFromConfig.
            Array aryOut = Array.CreateInstance(type, varArray.obj.Length);
            methConf.TypeList[idx] = aryOut.GetType();//Update conf type to array type
            object defaultVal = LibUtil.GetDefaultValue(type);
            for (int j = 0; j < varArray.obj.Length; j++)
            {
                var tempObj = varArray.obj.GetValue(j);
                // Null elements take LibUtil.GetDefaultValue for the element type, and an element
                // that cannot be converted reports its index and type while the loop carries on
                // with the remaining elements.
                if (tempObj == null)
                {
                    tempObj = defaultVal;
                }
                try
                {
                    aryOut.SetValue(Convert.ChangeType(tempObj, type), j);
                }
                catch
                {
                    string otherTypeIdx = j.ToString();
                    LibMsg.ShowErr(14152, otherTypeIdx, type.ToString());
                    ret = false;
                }
            }
            // The typed array goes both into the argument list and into varArray.typeObjs, tying
            // the array variable to what is passed to the call.
            paramList[idx] = varArray.typeObjs = aryOut;
            return ret;
        }

        /// <summary>
        /// Update and convert struct type by config defined.
        /// </summary>
        /// <param name="ref paramObj">object array reference to convert. store converted value.</param>
        /// <param name="structDef">definition config info.</param>
        /// <param name="paramName">array name.</param>
        /// <returns>true for valid update and convert.</returns>
        public bool UpdStructArrayObjWithDefinition(ref LibArray paramObj, ConfigInfo structDef, string paramName)
        {
            bool ret = true;
            LibArray structArray = LibDataType.Instance.GetArrayObjFromList(paramName);//get array from array list
            if (structArray == null || structArray.obj == null)
            {
                LibMsg.ShowErr(14122, paramName);
                return false;
            }
            //check number of member ....
            if (((LibStruct)structArray.obj[0]).obj.GetType().GetFields().Length != structDef.TypeListName.Count)
            {
                LibMsg.ShowErr(14120, paramName);
                return false;
            }
            for (int i = 0; i < structArray.obj.Length; i++)
            {
                LibStruct structObj = structArray.obj[i] as LibStruct;
                if (!UpdStructMemberWithDefinition(ref structObj, ref structDef))
                {
                    ret = false;
                    break;
                }
            }
            // The array is handed back even when an element failed, but ret is then false and
            // UpdStructParam sets no parameter.
            paramObj = structArray;
            return ret;
        }

        //convert the value of struct member to type defined in the config file.
        public bool UpdStructMemberWithDefinition(ref LibStruct structVar, ref ConfigInfo structDef)
        {
            object structObj = structVar.obj;
            if (structObj == null)
            {
                LibMsg.ShowErr(14122, structVar.name);
                return false;
            }

            System.Reflection.FieldInfo[] members = structObj.GetType().GetFields();
            // Fields are matched to the definition by index j: a null field takes the default for
            // its type, the value goes through LibUtil.ConvertType, pointer-to-pointer members
            // become IntPtr (also updating structDef.TypeList), and the others are changed to the
            // converted type.
            for (int j = 0; j < members.Length; j++)
            {
                Type type = System.Type.GetType(structDef.TypeListName[j]);
                object tempObj = members[j].GetValue(structObj);
                if (tempObj == null)
                {
                    tempObj = LibUtil.GetDefaultValue(type);
                }

                type = LibUtil.ConvertType(ref tempObj, structDef.TypeListName[j], false, structDef.Name, false, structDef.IsPtr2PtrList[j], LibFsc.ELibType.LIB_DLL);// LibFsc.ELibType.LIB_DLL ===>not use type in this param

                if (structDef.IsPtr2PtrList[j])
                {
                    tempObj = LibUtil.Ptr2PtrToIntPtr(tempObj, structDef.TypeListName[j]);
                    structDef.TypeList[j] = System.Type.GetType("System.IntPtr");
                }
                else
                {
                    tempObj = Convert.ChangeType(tempObj, type);
                }
                members[j].SetValue(structObj, tempObj);
                // The definition's type name, pointer flag and by-reference flag are copied into
                // the LibStruct member records alongside the converted values.
                structVar.members[j].DataTypeName = structDef.TypeListName[j];
                structVar.members[j].IsPtr2Ptr = structDef.IsPtr2PtrList[j];
                structVar.members[j].ByRef = structDef.Modifier[j];
            }
            return true;
        }

        private bool UpdPropFromConfig(ref ArrayList paramList, ref ConfigInfo propConf, List<string> nvEnumList, LibFsc.ELibType libType, string libName, string name)
        {
            bool ret = false;

            if (paramList == null || libType == LibFsc.ELibType.LIB_UNKNOWN || string.IsNullOrEmpty(name))
            {
                return false;
            }

            try
            {
                // UpdPropParams has usually resolved the definition already, so it is only looked
                // up here when none was passed in.
                if (propConf == null)
                {
                    propConf = ConfigRead.GetPropInfo(libType, libName, name);
                }

                ret = ConvertParamTypes(ref paramList, ref propConf, nvEnumList, libType);
            }
            catch (Exception e)
            {
                LibMsg.ShowException(e);
                ret = false;
            }
            return ret;
        }

        private bool ConvertParamTypes(ref ArrayList paramList, ref ConfigInfo confInfo, List<string> nvEnumList, LibFsc.ELibType libType)
        {
            bool ret = false;
            try
            {
                Type type = null;
                for (int i = 0; i < paramList.Count; i++)
                {
                    //array and struct has updated before.
                    if (!confInfo.IsArrayList[i] && !confInfo.TypeListName[i].ToUpper().Contains("STRUCT"))
                    {
                        string typeListName = confInfo.TypeListName[i];
                        // By-reference arguments use the underlying type from GetRefParamType; the
                        // text "null" becomes IntPtr.Zero. A token that still equals its
                        // nvEnumList name was not replaced by a host value, so it gets an empty
                        // placeholder of the right type (new object, "", false, 0) for the callee
                        // to fill.
                        if (confInfo.Modifier[i])
                        {
                            confInfo.TypeListName[i] = LibUtil.GetRefParamType(ref typeListName, libType);
                            type = Type.GetType(typeListName);

                            if (paramList[i].ToString().ToLower().Equals("null"))
                            {
                                confInfo.TypeListName[i] = "System.IntPtr";
                                type = typeof(IntPtr);
                                paramList[i] = IntPtr.Zero;
                            }
                            else if (typeListName.Contains("System.Object"))// return value in ref params
                            {
                                if (paramList[i].ToString() == nvEnumList[i].ToString())
                                {
                                    paramList[i] = new object();//pass ref value.
                                }
                                else
                                {
                                    type = LibUtil.TryDataType(paramList[i].ToString());
                                }
                            }
                            else if (typeListName.Contains("System.String"))
                            {
                                if (paramList[i].ToString() == nvEnumList[i].ToString())
                                {
                                    paramList[i] = "";//pass ref value.
                                }
                            }
                            else if (typeListName.Contains("System.Text.StringBuilder"))
                            {
                                if (paramList[i].ToString() == nvEnumList[i].ToString())
                                {
                                    paramList[i] = "";//pass ref value.
                                }
                            }
                            else if (typeListName.Contains("System.Boolean"))
                            {
                                if (paramList[i].ToString() == nvEnumList[i].ToString())
                                {
                                    paramList[i] = false;
                                }
                            }
                            else if (confInfo.IsEnumList[i])
                            {
                                // A by-reference enum left as text by UpdMethFromConfig is passed
                                // as 0, and numeric text keeps its value; both are converted to
                                // Int32 below.
                                int otherVar;
                                if (!int.TryParse(paramList[i].ToString(), out otherVar))
                                {
                                    paramList[i] = 0;
                                }
                                type = System.Type.GetType("System.Int32");
                            }
                            else if (paramList[i].ToString() == nvEnumList[i].ToString())
                            {
                                paramList[i] = 0;
                            }
                        }
                        else if (confInfo.IsEnumList[i])
                        {
                            type = System.Type.GetType("System.Int32");
                        }
                        else
                        {
                            // For COM parameters declared as System.Object,
                            // LibUtil.ConvertComObjParamType replaces the type name based on the
                            // argument text before the conversion below.
                            if (libType == LibFsc.ELibType.LIB_COM && confInfo.TypeListName[i].Equals("System.Object"))
                            {
                                string varType = confInfo.TypeListName[i];
                                LibUtil.ConvertComObjParamType(paramList[i].ToString(), ref varType);
                                confInfo.TypeListName[i] = varType;
                            }
                            type = Type.GetType(confInfo.TypeListName[i]);
                        }

                        // StringBuilder parameters get a new builder with capacity 512 holding the
                        // text; everything else goes through Convert.ChangeType, and a failed
                        // conversion reports the value and ends the whole conversion with false.
                        if (typeListName.Contains("System.Text.StringBuilder"))
                        {
                            paramList[i] = new StringBuilder((string)paramList[i], 512);
                        }
                        else
                        {
                            try
                            {
                                paramList[i] = Convert.ChangeType(paramList[i], type);
                            }
                            catch
                            {
                                LibMsg.ShowPostTestErrMsg(14151, paramList[i].ToString());
                                return false;
                            }
                        }
                        confInfo.TypeList[i] = System.Type.GetType(confInfo.TypeListName[i]);
                        // Text still containing quotes is reduced to its unquoted content through
                        // LibUtil.IsStringAndConvt, as a builder again for StringBuilder
                        // parameters.
                        if (paramList[i].ToString().Contains("\""))
                        {
                            string valStr = "";
                            LibUtil.IsStringAndConvt(ref valStr, paramList[i].ToString());
                            if (typeListName.Contains("System.Text.StringBuilder"))
                            {
                                paramList[i] = new StringBuilder(valStr, 512);
                            }
                            else
                            {
                                paramList[i] = valStr;
                            }
                        }
                        // Pointer-to-pointer parameters are finally wrapped by
                        // LibUtil.Ptr2PtrToIntPtr and declared as IntPtr.
                        if (confInfo.IsPtr2PtrList[i])
                        {
                            IntPtr ptr = LibUtil.Ptr2PtrToIntPtr(paramList[i], confInfo.TypeListName[i]);
                            paramList[i] = ptr;
                            confInfo.TypeList[i] = System.Type.GetType("System.IntPtr");
                        }
                    }
                }
                ret = true;
            }
            catch (Exception e)
            {
                LibMsg.ShowException(e);
                ret = false;
            }
            return ret;
        }

        private bool GetEnumVal(ref int enumVal, string enumType, string enumNameOrVal)
        {
            bool ret = false;
            int otherVar;
            ConfigInfo retInfo;
            // Numeric text is accepted only if the enum has an item with that value, e.g. "3"
            // returns 3 when such an item exists; other text is looked up as an item name and
            // returns that item's value.
            if (Int32.TryParse(enumNameOrVal, out otherVar))
            {
                retInfo = ConfigRead.GetEnumItemByVal(enumType, enumNameOrVal);
                if (retInfo != null)
                {
                    enumVal = otherVar;
                    ret = true;
                }
            }
            else
            {
                retInfo = ConfigRead.GetEnumItemByName(enumType, enumNameOrVal);
                if (retInfo != null)
                {
                    enumVal = retInfo.ItemVal;
                    ret = true;
                }
            }
            return ret;
        }

        private bool McUpdVar(object val, Type type, string cmd)
        {
            bool ret = false;
            if (val != null && cmd.Contains("="))
            {
                // The variable left of '=' receives the value, e.g. "M[4] = dev.Read()" writes the
                // result to register M4 through McVarSet.
                string varName = cmd.Remove(cmd.IndexOf('=')).Trim();
                ret = McVarSet(varName, val);
            }
            return ret;
        }

        private bool McUpdVars(string[] varList, object[] varVals, ParameterModifier modifier)
        {
            bool ret = false;

            try
            {
                int i = 0;

                // varList, varVals and the modifier are aligned by index; only by-reference
                // entries are written, each as a string.
                foreach (object varName in varList)
                {
                    if (modifier[i])
                    {
                        McVarSet(varName.ToString(), varVals[i].ToString());
                    }
                    i++;
                }
                ret = true;
            }
            catch (Exception e)
            {
                LibMsg.ShowException(e);
            }
            return ret;
        }


        //------MC_REG BIO--------//
        private bool McRegGet(ref object val, string regName, ERegType type)
        {
            bool ret = true;
            string method = "";
            ArrayList args = new ArrayList();

            try
            {
                int regIdx;
                // The register kind picks the host getter; indexed kinds pass the index from
                // GetMcRegIdx, e.g. "[M12]" calls GetM(12), while the MEM kinds call their getter
                // with no arguments. An unknown kind returns false without calling the host.
                switch (type)
                {
                    case ERegType.REG_M:
                        regIdx = GetMcRegIdx(regName);
                        method = "GetM";
                        args.Add(regIdx);
                        break;
                    case ERegType.REG_L:
                        regIdx = GetMcRegIdx(regName);
                        method = "GetL";
                        args.Add(regIdx);
                        break;
                    case ERegType.REG_S:
                        regIdx = GetMcRegIdx(regName);
                        method = "GetS";
                        args.Add(regIdx);
                        break;
                    case ERegType.REG_MEM2:
                        method = "GetMem2";
                        args = null;
                        break;
                    case ERegType.REG_MEM:
                        method = "GetMem";
                        args = null;
                        break;
                    case ERegType.REG_MEM1:
                        method = "GetMem1";
                        args = null;
                        break;
                    default:
                        ret = false;
                        break;
                }

                if (ret)
                {
                    object[] argArray = null;
                    if (args != null)
                    {
                        argArray = args.ToArray();
                    }

                    val = mcRegObj.GetType().InvokeMember(
                                                method,
                                                BindingFlags.InvokeMethod,
                                                null,
                                                mcRegObj,
                                                argArray);
                }
            }
            catch (Exception e)
            {
                LibMsg.ShowException(e);
                ret = false;
            }
            return ret;
        }

        private bool McRegSet(string regName, object val)
        {
            bool ret = false;
            ERegType type;
            string method = "";
            ArrayList args = new ArrayList();

            type = GetMcRegType(regName);
            try
            {
                int regIdx;
                bool success = true;
                // M, L, MEM and MEM1 values are converted to double and S and MEM2 values to
                // string, e.g. "L[2]" with "7" calls SetL(2, 7.0); a value that cannot be
                // converted throws, is shown, and returns false.
                switch (type)
                {
                    case ERegType.REG_M:
                        regIdx = GetMcRegIdx(regName);
                        method = "SetM";
                        args.Add(regIdx);
                        args.Add(Convert.ToDouble(val));
                        break;
                    case ERegType.REG_L:
                        regIdx = GetMcRegIdx(regName);
                        method = "SetL";
                        args.Add(regIdx);
                        args.Add(Convert.ToDouble(val));
                        break;
                    case ERegType.REG_S:
                        regIdx = GetMcRegIdx(regName);
                        method = "SetS";
                        args.Add(regIdx);
                        args.Add(val.ToString());
                        break;
                    case ERegType.REG_MEM2:
                        method = "SetMem2";
                        args.Add(val.ToString());
                        break;
                    case ERegType.REG_MEM:
                        method = "SetMem";
                        args.Add(Convert.ToDouble(val));
                        break;
                    case ERegType.REG_MEM1:
                        method = "SetMem1";
                        args.Add(Convert.ToDouble(val));
                        break;
                    default:
                        LibMsg.ShowErr(14105, regName);
                        success = false;
                        break;
                }

                if (success)
                {
                    mcRegObj.GetType().InvokeMember(
                                                method,
                                                BindingFlags.InvokeMethod,
                                                null,
                                                mcRegObj,
                                                args.ToArray());
                    ret = true;
                }
            }
            catch (Exception e)
            {
                LibMsg.ShowException(e);
                ret = false;
            }
            return ret;
        }

        //------MC_NV BIO--------//
        private bool IsMcNvExist(string name)
        {
            ArrayList args = new ArrayList();
            try
            {
                args.Add(name);
                // Asks the host whether the NV variable exists; any exception, including a host
                // object that was never supplied, is shown and treated as not existing.
                return Convert.ToBoolean(mcNvObj.GetType().InvokeMember(
                                                                        "IsNvExist",
                                                                        BindingFlags.InvokeMethod,
                                                                        null,
                                                                        mcNvObj,
                                                                        args.ToArray())
                                                                        );
            }
            catch (Exception e)
            {
                LibMsg.ShowException(e, name);
                return false;
            }
        }

        private ERegType GetMcRegType(string regName)
        {
            ERegType type = ERegType.REG_UNKNOWN;
            // Upper-casing makes the match case-insensitive, and both spellings, "M[3]" and
            // "[M3]", are accepted.
            regName = regName.ToUpper();
            try
            {
                // The MEM names are tested before the indexed forms because "[MEM]" would
                // otherwise match the "[M" ... "]" test and be taken as an M register.
                if (regName.Equals("MEM") || regName.Equals("[MEM]"))
                {
                    type = ERegType.REG_MEM;
                }
                else if (regName.Equals("MEM1") || regName.Equals("[MEM1]"))
                {
                    type = ERegType.REG_MEM1;
                }
                else if (regName.Equals("MEM2") || regName.Equals("[MEM2]"))
                {
                    type = ERegType.REG_MEM2;
                }
                else if ((regName.StartsWith("M[") || regName.StartsWith("[M")) && regName.EndsWith("]"))
                {
                    type = ERegType.REG_M;
                }
                else if ((regName.StartsWith("L[") || regName.StartsWith("[L")) && regName.EndsWith("]"))
                {
                    type = ERegType.REG_L;
                }
                else if ((regName.StartsWith("S[") || regName.StartsWith("[S")) && regName.EndsWith("]"))
                {
                    type = ERegType.REG_S;
                }
                else
                {
                    type = ERegType.REG_UNKNOWN;
                }
            }
            catch (Exception e)
            {
                LibMsg.ShowException(e);
                type = ERegType.REG_UNKNOWN;
            }
            return type;
        }

        private int GetMcRegIdx(string regName)
        {
            int ret = -1;
            try
            {
                string regStr = regName.Trim();
                // Keeps the text between '[' and ']' and drops as many leading characters as it
                // contains letters: "[M12]" gives "M12", then "12", then 12; "M[12]" gives 12
                // directly; "[MEM]" leaves "" and returns -1.
                regStr = regStr.Substring(regStr.IndexOf('[') + 1);
                regStr = regStr.Remove(regStr.IndexOf(']'));
                int idx = 0;

                foreach (char ch in regStr)
                {
                    if (char.IsLetter(ch))
                    {
                        idx++;
                    }
                }
                if (idx > 0)
                {
                    regStr = regStr.Substring(idx);
                }
                // Anything that is not an integer after the letters are removed returns -1, and
                // that -1 is passed on to the host unchanged by the callers.
                if (LibUtil.IsInteger(regStr))
                {
                    ret = Convert.ToInt32(regStr);
                }
            }
            catch (Exception e)
            {
                LibMsg.ShowException(e, regName);
                ret = -1;
            }

            return ret;
        }

        private bool McNvGet(ref object val, string name)
        {
            bool ret = false;
            ArrayList args = new ArrayList();
            try
            {
                args.Add(name);
                // The value returned by the host's GetNv is stored as is; success only means the
                // call did not throw.
                val = mcNvObj.GetType().InvokeMember(
                                                     "GetNv",
                                                     BindingFlags.InvokeMethod,
                                                     null,
                                                     mcNvObj,
                                                     args.ToArray());
                ret = true;
            }
            catch (Exception e)
            {
                LibMsg.ShowException(e, name);
            }
            return ret;
        }

        private bool McNvSet(string name, object val)
        {
            bool ret = false;
            ArrayList args = new ArrayList();
            try
            {
                args.Add(name);
                // The value always travels to SetNv as its string form, whatever its type.
                args.Add(val.ToString());
                val = mcNvObj.GetType().InvokeMember(
                                                     "SetNv",
                                                     BindingFlags.InvokeMethod,
                                                     null,
                                                     mcNvObj,
                                                     args.ToArray());
                ret = true;
            }
            catch (Exception e)
            {
                LibMsg.ShowException(e, name);
            }
            return ret;
        }

        private bool McRegNameConvt(ref string destName, string srcName)
        {
            // Converts any register spelling to the bracket form IsMcRegGet accepts, e.g. "M[3]"
            // to "[M3]" and "mem1" to "[MEM1]"; a non-register name yields null and false.
            ERegType type = GetMcRegType(srcName);
            int regIdx;
            switch (type)
            {
                case ERegType.REG_M:
                    regIdx = GetMcRegIdx(srcName);
                    destName = string.Format("[M{0}]", regIdx);
                    break;
                case ERegType.REG_L:
                    regIdx = GetMcRegIdx(srcName);
                    destName = string.Format("[L{0}]", regIdx);
                    break;
                case ERegType.REG_S:
                    regIdx = GetMcRegIdx(srcName);
                    destName = string.Format("[S{0}]", regIdx);
                    break;
                case ERegType.REG_MEM:
                    destName = "[MEM]";
                    break;
                case ERegType.REG_MEM1:
                    destName = "[MEM1]";
                    break;
                case ERegType.REG_MEM2:
                    destName = "[MEM2]";
                    break;
                default:
                    destName = null;
                    break;
            }
            return destName != null;
        }

        private LibObj LibObjGet(string name)
        {
            int i = 0;
            LibObj obj = null;
            try
            {
                // The name is trimmed and compared exactly; the first match is returned and a null
                // name throws, is shown and gives null.
                name = name.Trim();

                foreach (LibObj libobj in libArray)
                {

                    if (libobj.name == name)
                    {
                        obj = libArray[i];
                        break;
                    }
                    i++;
                }
            }
            catch (Exception e)
            {
                LibMsg.ShowException(e, name);
                obj = null;
            }

            return obj;
        }

        private EObjStat LibObjUpd(string name, object obj, int libType, string cmd)
        {
            EObjStat ret;
            try
            {
                // A new name is appended as OBJ_NEW; for an existing name the type and command are
                // replaced and Dispose is called on the entry while it still holds the previous
                // object, before the new object is stored, giving OBJ_EXIST.
                LibObj libobj = LibObjGet(name);
                if (libobj == null)
                {
                    libobj = new LibObj();
                    libobj.name = name;
                    libobj.type = libType;
                    libobj.cmd = cmd;
                    libobj.obj = obj;
                    libArray.Add(libobj);
                    ret = EObjStat.OBJ_NEW;
                }
                else
                {
                    libobj.type = libType;
                    libobj.cmd = cmd;
                    if (libobj.obj != null)
                    {
                        libobj.Dispose();
                    }
                    libobj.obj = obj;
                    ret = EObjStat.OBJ_EXIST;
                }
            }
            catch (Exception e)
            {
                LibMsg.ShowException(e, name);
                ret = EObjStat.OBJ_ERR;
            }
            return ret;
        }

        private bool RemoveLibTypeStr(ref string str)
        {
            try
            {
                // Drops the first word: "COM dev = \"X\"" has its first space at 3 and becomes
                // "dev = \"X\""; text without a space makes IndexOf return -1, so Substring(0)
                // leaves it unchanged.
                str = str.TrimStart().Substring(str.IndexOf(' ') + 1);
                str = str.TrimStart();
                return true;
            }
            catch (Exception e)
            {
                LibMsg.ShowException(e, str);
                return false;
            }
        }

        /// <summary>
        /// Get nv list conversion by item.
        /// </summary>
        /// <param name=" strName"> A string item.</param> 
        /// <returns>The conversion value, if the str is value, return "", others, return str.</returns>
        private string GetNvOrEnumName(string str)
        {
            // Numbers and booleans map to "" so they are never treated as variables to write back;
            // any other token keeps its text as a possible variable or enum name.
            if (LibUtil.IsDecimal(str) || LibUtil.IsInteger(str) || LibUtil.IsBoolean(str))
            {
                return "";
            }
            else
            {
                return str;
            }
        }

        private bool IsValidComp(ref string objName, string cmd)
        {
            bool ret = false;
            // Works on a copy without the keyword, while GetLibType still reads the keyword from
            // the original command.
            string newCmd = string.Copy(cmd);
            if (!RemoveLibTypeStr(ref newCmd))
            {
                return false;
            }
            EAppType appType = GetAppType(newCmd);
            switch (appType)
            {
                case EAppType.APP_COMP:
                    string appName = string.Empty;
                    ELibType libType = GetLibType(cmd);
                    // isCompiling true skips host variable lookups and argument parsing, so only
                    // the names are checked and objName is filled for LibObjNameCheck.
                    if (GetAppInfo(ref objName, ref appName, libType, newCmd, true))
                    {
                        ret = true;
                    }
                    break;
                case EAppType.APP_SUBCOMP:
                    LibObj obj = null;
                    string name = string.Empty;
                    ArrayList paramList = null;
                    List<string> nvEnumList = null;
                    ECmdType cmdType = ECmdType.CMD_UNKNOWN;
                    if (GetSubInfo(ref objName, ref obj, ref name, ref paramList, ref nvEnumList, ref cmdType, newCmd, true))
                    {
                        ret = true;
                    }
                    break;
            }

            if (!ret)
            {
                LibMsg.ShowErr(14104);
            }

            return ret;
        }

        private bool IsValidSett(string cmd)
        {
            bool ret = false;
            ELibType setType = GetLibType(cmd); //remove fsc cmd type
            if (!RemoveLibTypeStr(ref cmd))
            {
                return false;
            }
            string name = null;
            string val = null;
            if (setType == ELibType.LIB_SET)
            {
                // Syntax only: ParseSetCmd gets false here, where LibSettRun passes true at run
                // time.
                ret = LibSettings.ParseSetCmd(ref name, ref val, cmd, false);
            }
            else if (setType == ELibType.LIB_GET)
            {
                ret = LibSettings.ParseGetCmd(ref name, ref val, cmd);
            }
            else
            {
                LibMsg.ShowErr(14104);
            }
            return ret;
        }

        private bool UpdParamsWithDataTypeTry(ref ArrayList paramList, ref ParameterModifier modifier, List<string> nvEnumList)
        {
            ArrayList localStructList = new ArrayList();
            object udtVar = new object();
            string boolTemp = "";
            object doubleTemp = new object();
            try
            {
                for (int i = 0; i < paramList.Count; i++)
                {
                    // Used when no definition is available: each argument becomes a string,
                    // double, boolean or number by trying those parses in order; a token still
                    // equal to its nvEnumList name is treated as a by-reference variable.
                    string str = paramList[i].ToString().Trim();
                    modifier[i] = false;
                    if (LibUtil.IsStringAndConvt(ref boolTemp, str)) //string
                    {
                        udtVar = boolTemp;
                    }
                    else if (LibUtil.IsDoubleAndConvt(ref doubleTemp, str)) //double
                    {
                        udtVar = doubleTemp;
                    }
                    else if (LibUtil.IsBoolean(str)) //boolean
                    {
                        udtVar = bool.Parse(str);
                    }
                    else if (LibUtil.IsNumAndConvt(ref doubleTemp, str)) //num type
                    {
                        udtVar = doubleTemp;
                    }
                    else if (str.Length > 0)
                    {
                        if (nvEnumList[i] == str.ToString())//is nv number
                        {
                            // The placeholder type follows the register kind: "" for S and MEM2,
                            // 0.0 for M, MEM and MEM1, and int 0 for L and other names; the
                            // modifier is set so the value is written back after the call.
                            switch (GetMcRegType(str))//mc register convert
                            {
                                case ERegType.REG_S:
                                case ERegType.REG_MEM2:
                                    udtVar = "";//pass ref value.
                                    break;
                                case ERegType.REG_M:
                                case ERegType.REG_MEM:
                                case ERegType.REG_MEM1:
                                    udtVar = 0.0;//pass ref value.
                                    break;
                                case ERegType.REG_L:
                                    udtVar = 0;//pass ref value.
                                    break;
                                default:
                                    udtVar = 0;//pass ref value.
                                    break;
                            }
                            modifier[i] = true;
                        }
                        else
                        {
                            udtVar = str.ToString();
                            modifier[i] = false;
                        }
                    }
                    else//space(" ")
                    {
                        udtVar = str;
                    }
                    paramList[i] = udtVar;
                }
                return true;
            }
            catch (Exception e)
            {
                LibMsg.ShowException(e);
                return false;
            }
        }

        private bool UpdMethParams(ref ArrayList paramList, ref ConfigInfo methConf, List<string> nvEnumList, LibFsc.ELibType libType, string libName, string methName)
        {
            bool ret = false;
            object reqObj = LibSettings.GetValue("REQ_DEF");// may from PT conf
            // DLL methods always need a definition; COM methods use one only when REQ_DEF is true.
            if (libType == LibFsc.ELibType.LIB_DLL || ((int)libType == (int)LibFsc.ELibType.LIB_COM && reqObj.Equals(true)))
            {
                ret = UpdMethFromConfig(ref paramList, ref methConf, nvEnumList, libType, libName, methName);
            }
            // No definition found: DLL fails, COM with REQ_DEF false gets a warning and a
            // ConfigInfo sized to the argument count with guessed types and a String return, and
            // COM with REQ_DEF true fails.
            if (methConf == null)
            {
                if (libType == LibFsc.ELibType.LIB_DLL)
                {
                    LibMsg.RequireDefErr(14144, methName);
                    ret = false;
                }
                else
                {
                    if (reqObj.Equals(false))//Do not require Config file. Count of param is valid.
                    {
                        LibMsg.RequireDefWarning(14144, methName, false);
                        methConf = new ConfigInfo(paramList.Count);
                        methConf.IsEnum = false;
                        methConf.RetType = "System.String";
                        ret = UpdParamsWithDataTypeTry(ref paramList, ref methConf.Modifier, nvEnumList);
                    }
                    else// REQ_DEF true
                    {
                        LibMsg.RequireDefErr(14144, methName);
                        ret = false;
                    }
                }
            }
            return ret;
        }

        private bool UpdPropParams(ref ArrayList paramList, ref ConfigInfo propConf, List<string> nvEnumList, LibObj libObj, string propName)
        {
            string libVal = "";
            if (!LibObjVal(ref libVal, libObj))
            {
                return false;
            }
            object reqObj = LibSettings.GetValue("REQ_DEF");
            // Definition lookup follows the same rule as for methods: always for DLL objects, for
            // COM objects only when REQ_DEF is true.
            if ((int)libObj.type == (int)LibFsc.ELibType.LIB_COM && reqObj.Equals(true) ||
                (int)libObj.type == (int)LibFsc.ELibType.LIB_DLL
                )
            {
                propConf = ConfigRead.GetPropInfo((LibFsc.ELibType)libObj.type, libVal, propName);
            }
            if (propConf == null)
            {
                if ((int)libObj.type == (int)LibFsc.ELibType.LIB_DLL)
                {
                    LibMsg.RequireDefErr(14144, propName);
                    paramList = null;
                }
                else if (reqObj.Equals(false))//Do not require Config file. Count of param is valid.
                {
                    LibMsg.RequireDefWarning(14144, propName, false);
                    propConf = new ConfigInfo(paramList.Count);
                    propConf.IsEnum = false;
                    if (!UpdParamsWithDataTypeTry(ref paramList, ref propConf.Modifier, nvEnumList))
                    {
                        paramList = null;
                    }
                }
                else
                {
                    LibMsg.RequireDefErr(14144, propName);
                    paramList = null;
                }
            }
            else
            {
                // With a definition, only index arguments need conversion; a property without
                // arguments keeps its empty list.
                if (paramList.Count > 0)
                {
                    if (!UpdPropFromConfig(ref paramList, ref propConf, nvEnumList, (LibFsc.ELibType)libObj.type, libVal, propName))
                    {
                        paramList = null;
                    }
                }
            }
            // Every failure above sets paramList to null, so null is the single failure signal
            // returned to the caller.
            if (paramList == null)
            {
                return false;
            }
            return true;
        }

        private ArrayList GetPropValList(string val, ConfigInfo propConf, LibObj libObj)
        {
            List<string> nvEnumList = new List<string>();
            ArrayList valArray = GetParamValArray(ref nvEnumList, val);

            // For an enum property the first value token is mapped to its enum value and replaces
            // the whole list; an unresolved value rejects the set, with an error shown only when
            // REQ_DEF is true.
            if (propConf.IsEnum)//single prop
            {
                int enumVal = 0;
                if (GetEnumVal(ref enumVal, propConf.RetType, valArray[0].ToString()))
                {
                    valArray = new ArrayList();
                    valArray.Add(enumVal);
                }
                else
                {
                    if (LibSettings.GetValue("REQ_DEF").Equals(true))
                    {
                        LibMsg.RequireDefErr(14144, valArray[0].ToString());
                    }
                    valArray = null;
                }
            }
            if (valArray != null)
            {
                // Values are typed by guessing even when a definition exists; the by-reference
                // flags are discarded because a property value is never written back.
                ParameterModifier modifier = new ParameterModifier(valArray.Count);
                if (!UpdParamsWithDataTypeTry(ref valArray, ref modifier, nvEnumList))
                {
                    valArray = null;
                }
            }
            return valArray;
        }

        private bool IsCmdEnd(string line)
        {
            // A command is complete when its trimmed text ends with ';'.
            line = line.Trim();
            if (line.EndsWith(";"))
            {
                return true;
            }
            return false;
        }

        private void TrimLine(out string dest, string src)
        {
            dest = "";
            // Removes the trailing ';' and surrounding spaces, e.g. "a = b ;" becomes "a = b"; a
            // line without ';' becomes "".
            if (IsCmdEnd(src))
            {
                dest = src.Trim();
                int ch_len = ";".Length;
                int obj_len = dest.Length;
                dest = dest.Remove(obj_len - ch_len);//remove ';'
                dest = dest.Trim();
            }
        }

        private bool IsFullCommand(ref string line)
        {
            if (!IsCmdEnd(line))
            {
                // Fragments are appended trimmed with no separator, so "COM dev =" followed by
                // "\"X\";" becomes "COM dev =\"X\";" and a line break placed where a space was
                // needed joins the words.
                fullLine = fullLine + line.Trim();
                isMultiLine = true;
                return false;
            }
            else if (isMultiLine)
            {
                fullLine = fullLine + line.Trim();
            }
            else
            {
                fullLine = line.Trim();
            }
            // The complete command replaces line and the buffer is cleared, so the next call
            // starts a new command.
            line = fullLine;
            fullLine = "";
            isMultiLine = false;
            return true;
        }

        private EObjStat CheckCommand(ref string line, string step)
        {
            EObjStat ret = EObjStat.OBJ_NOERR;
            // Compile-time version of IsFullCommand that also checks step numbers: the first
            // fragment stores its step, and each later fragment must match it.
            if (!IsCmdEnd(line))
            {
                fullLine = fullLine + line.Trim();
                isMultiLine = true;
                if (string.IsNullOrEmpty(lineNum))
                {
                    lineNum = step;
                }
                // While buffering, a matching step returns OBJ_NOERR (0) and a mismatch OBJ_ERR,
                // so the caller knows the line was consumed without a complete command.
                return CheckLineNumber(line, step);
            }
            else if (isMultiLine)
            {
                fullLine = fullLine + line.Trim();
                ret = CheckLineNumber(line, step);
            }
            else
            {
                fullLine = line.Trim();
            }
            line = fullLine;
            fullLine = "";
            isMultiLine = false;
            // A complete command with no step error clears lineNum and returns OBJ_NEW, which
            // LibObjNameCheck reads as "ready to check"; a step error on the last fragment is
            // returned instead.
            if ((int)ret == (int)EObjStat.OBJ_NOERR)
            {
                lineNum = "";
                ret = EObjStat.OBJ_NEW;
            }
            return ret;
        }

        private EObjStat CheckLineNumber(string line, string number)
        {
            // Compares with the stored first step after trimming only the incoming number; a
            // mismatch shows an error and gives OBJ_ERR.
            if (lineNum.Equals(number.Trim()))
            {
                return EObjStat.OBJ_NOERR;
            }
            LibMsg.ShowErr(14116);
            return EObjStat.OBJ_ERR;
        }

        private bool IsValidCmd(string orgCmd)
        {
            bool ret = false;
            // All four pair kinds must balance according to LibUtil.ContainsValidPair before the
            // command is parsed at all.
            if (!LibUtil.ContainsValidPair(orgCmd, "()"))
            {
                return false;
            }
            if (!LibUtil.ContainsValidPair(orgCmd, "[]"))
            {
                return false;
            }
            if (!LibUtil.ContainsValidPair(orgCmd, "{}"))
            {
                return false;
            }
            if (!LibUtil.ContainsValidPair(orgCmd, "\"\""))
            {
                return false;
            }

            string cmd = "";
            TrimLine(out cmd, orgCmd);
            ECmdType cmdType = (LibFsc.ECmdType)LibGetCmdType(cmd);
            string varName = string.Empty;
            // Each type gets a parse-only check; CMD_OTHER, which LibDataType can return for '='
            // commands, is validated as a property access, and CMD_UNKNOWN stays invalid.
            switch (cmdType)
            {
                case LibFsc.ECmdType.CMD_APP:
                    string objName = string.Empty;
                    ret = IsValidComp(ref objName, cmd);
                    break;
                case LibFsc.ECmdType.CMD_METH:
                    string methStr = string.Empty;
                    if (GetMethInfo(ref methStr, ref varName, cmd))
                    {
                        ret = true;
                    }
                    break;
                case LibFsc.ECmdType.CMD_PROP:
                case LibFsc.ECmdType.CMD_OTHER:
                    string name = string.Empty;
                    string val = string.Empty;
                    if (GetPropInfo(ref name, ref val, ref varName, cmd) !=
                        LibFsc.EPropType.PROP_UNKNOWN)
                    {
                        ret = true;
                    }
                    break;
                case LibFsc.ECmdType.CMD_SETTING:
                    ret = IsValidSett(cmd);
                    break;
                case LibFsc.ECmdType.CMD_DATATYPE:
                    ret = LibDataType.Instance.IsValidCmd(cmd);
                    break;
                case LibFsc.ECmdType.CMD_UNKNOWN:
                    break;

            }
            return ret;
        }

        private bool CheckLibDefinition(LibFsc.ELibType libType)
        {
            // Missing library or data-type map XML blocks DLL commands, and COM commands when
            // REQ_DEF is true; COM with REQ_DEF false runs without definitions.
            if (ConfigRead.libXml == null)
            {
                if (libType == LibFsc.ELibType.LIB_DLL ||
                    (libType == LibFsc.ELibType.LIB_COM && LibSettings.GetValue("REQ_DEF").Equals(true)))
                {
                    LibMsg.ShowPostTestErrMsg(14149, "LibraryFsc.xml");
                    return false;
                }
            }

            if (ConfigRead.mapXml == null)
            {
                if (libType == LibFsc.ELibType.LIB_DLL ||
                    (libType == LibFsc.ELibType.LIB_COM && LibSettings.GetValue("REQ_DEF").Equals(true)))
                {
                    LibMsg.ShowPostTestErrMsg(14149, "datatypemap.xml");
                    return false;
                }
            }
            return true;
        }

        #endregion //private_function
    }
}
