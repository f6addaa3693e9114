/*
 * Keeps the settings named ERR_MSG, ERR_SUPPRESS, REQ_DEF and WARNING_LEVEL, matching each text
 * name and value to an enum member through its StringValue attribute. ParseGetCmd and ParseSetCmd
 * split a "name=value" command and check the parts against those attribute strings, reporting
 * unknown ones through LibMsg. GetValue and SetValue then read or change a setting. REQ_DEF and
 * WARNING_LEVEL sit in static fields shared by all callers until ObjClear restores their defaults,
 * while the message buffer and suppression flag are kept by LibMsg.
 */
using System;

namespace Selmetra.Calibration.Metcal.Fsc
{
    public class LibSettings
    {
        /// <summary>
        /// The attribute strings are the names callers write; IsValidSettName compares them
        /// case-sensitively.
        /// </summary>
        private enum SettName
        {
            [StringValue("ERR_MSG")]
            ErrMsg,
            [StringValue("ERR_SUPPRESS")]
            ErrSuppress,
            [StringValue("REQ_DEF")]
            RequireDef,
            [StringValue("WARNING_LEVEL")]
            WarningLevel
        };
        public enum SettVal
        {
            [StringValue("ON")]
            SettOn,
            [StringValue("OFF")]
            SettOff,
            [StringValue("TRUE")]
            SettTrue,
            [StringValue("FALSE")]
            SettFalse,
            [StringValue("0")]
            SettZero,
            [StringValue("1")]
            SettOne,
            [StringValue("2")]
            SettTwo,
            [StringValue("OTHER")]
            SettErr
        };
        /// <summary>
        /// Same defaults that ObjClear restores.
        /// </summary>
        static bool requireDef = false;
        static SettVal warningLevel = SettVal.SettOne;

        public static void ObjClear()
        {
            requireDef = false;
            warningLevel = SettVal.SettOne;
        }

        /// <summary>
        /// WARNING_LEVEL comes back as the boxed SettVal member, not its text, and REQ_DEF as a
        /// boxed bool.
        /// </summary>
        public static Object GetValue(string name)
        {
            Object retObj;
            SettName e_name = (SettName)StringEnum.Parse(typeof(SettName), name);
            switch (e_name)
            {
                case SettName.ErrMsg:
                    // Reading ERR_MSG consumes it: the buffer is emptied, so a second read returns
                    // "" until new messages arrive.
                    retObj = LibMsg.GetMsgBuf();
                    LibMsg.SetMsgBuf("");
                    break;
                case SettName.ErrSuppress:
                    retObj = LibMsg.GetErrSuppress();
                    break;
                case SettName.RequireDef:
                    retObj = requireDef;
                    break;
                case SettName.WarningLevel:
                    retObj = warningLevel;
                    break;
                default:
                    retObj = null;
                    break;
            }
            return retObj;
        }

        /// <summary>
        /// Only ERR_SUPPRESS and REQ_DEF can change, and only with "1" or "0"; any other value or
        /// setting leaves state alone and returns false.
        /// </summary>
        public static bool SetValue(string name, string val)
        {
            bool retVal = false;
            // The value is upper-cased before lookup, but the name is not: "on" becomes "ON" and
            // maps to SettOn, which neither case accepts, so the result is false.
            SettVal e_val = (SettVal)StringEnum.Parse(typeof(SettVal), val.ToUpper());
            SettName e_name = (SettName)StringEnum.Parse(typeof(SettName), name);
            switch (e_name)
            {
                case SettName.ErrSuppress:
                    if (e_val == SettVal.SettOne)
                    {
                        LibMsg.SetErrSuppress(true);
                        retVal = true;
                    }
                    else if (e_val == SettVal.SettZero)
                    {
                        LibMsg.SetErrSuppress(false);
                        retVal = true;
                    }
                    break;
                case SettName.RequireDef:
                    if (e_val == SettVal.SettOne)
                    {
                        requireDef = true;
                        retVal = true;
                    }
                    else if (e_val == SettVal.SettZero)
                    {
                        requireDef = false;
                        retVal = true;
                    }
                    break;

            }
            return retVal;
        }

        /// <summary>
        /// Example: "x = err_msg" gives name "x" and val "ERR_MSG". The name goes to
        /// LibUtil.IsValidVarName with 32, and val must be a setting name.
        /// </summary>
        public static bool ParseGetCmd(ref string name, ref string val, string cmd)
        {
            bool retVal = false;
            try
            {
                // The split happens at the first '=' only, and empty parts are dropped, so "=X" or
                // a text with no '=' yields one element. Reading aryCmd[1] then throws,
                // ShowException reports it, and the method returns false.
                string[] aryCmd = cmd.Split(new char[] { '=' }, 2, StringSplitOptions.RemoveEmptyEntries);
                name = aryCmd[0].Trim();
                val = aryCmd[1].ToUpper().Trim();
                if (LibUtil.IsValidVarName(name, 32) && IsValidSettName(val))
                {
                    retVal = true;
                }
            }
            catch (Exception e)
            {
                LibMsg.ShowException(e,cmd);
            }
            return retVal;
        }

        /// <summary>
        /// The name is upper-cased, so "err_suppress=1" passes. The value keeps its case here and
        /// is matched case-insensitively by IsValidSettVal.
        /// </summary>
        public static bool ParseSetCmd(ref string name, ref string val, string cmd, bool isRunTime)
        {
            bool retVal = false;
            try
            {
                string[] aryCmd = cmd.Split(new char[] { '=' }, 2, StringSplitOptions.RemoveEmptyEntries);
                name = aryCmd[0].ToUpper().Trim();
                val = aryCmd[1].Trim();
                if (IsValidSettName(name) && IsValidSettVal(val))
                {
                    // ERR_MSG is a valid name but is refused here with message 14124.
                    if (name.Equals(StringEnum.GetStringValue(SettName.ErrMsg)))
                    {
                        LibMsg.ShowErr(14124, name);
                    }
                    else
                        retVal = true;
                }
            }
            catch (Exception e)
            {
                LibMsg.ShowException(e,cmd);
            }
            return retVal;
        }

        /// <summary>
        /// A null name throws inside the try; the exception is reported and the result is false.
        /// </summary>
        private static bool IsValidSettName(string name)
        {
            bool retVal = false;
            try{
            StringEnum testEnum = new StringEnum(typeof(SettName));
            foreach (string val in testEnum.GetStringValues())
            {
                if (name.Equals(val))
                {
                    retVal = true;
                    break;
                }
            }
            if (!retVal)
            {
                LibMsg.ShowErr(14125, name);
            }
            }
            catch(Exception e)
            {
                LibMsg.ShowException(e,name);
            }
            return retVal;
        }

        private static bool IsValidSettVal(string val)
        {
            bool retVal = false;
            try{
            StringEnum testEnum = new StringEnum(typeof(SettVal));
            foreach (string sval in testEnum.GetStringValues())
            {
                // Upper-casing each time lets "true" match "TRUE".
                if (val.ToUpper().Equals(sval))
                {
                    retVal = true;
                    break;
                }
            }
            if (!retVal)
            {
                LibMsg.ShowErr(14126, val);
            }
            }
            catch(Exception e)
            {
                LibMsg.ShowException(e,val);
            }
            return retVal;
        }
    }
}
