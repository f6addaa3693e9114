using System;
using System.IO;

namespace Selmetra.Calibration.Metcal.Fsc
{
    ///<summary>
    /// Defines the error codes for run-time errors.
    ///</summary>
    public sealed class LibErr
    {
        /// <summary>
        /// Codes 14100 to 14153 are contiguous; the host resolves each code to its text, so a new
        /// code needs a matching host entry and an existing value must not be reused.
        /// </summary>
        public const int E_LIB_MAXLEN = 14100;
        public const int E_LIB_TITLE_ERR = 14101;
        public const int E_LIB_TITLE_WARNING = 14102;
        public const int E_LIB_TITLE_EXCEPTION = 14103;
        public const int E_LIB_INVALID = 14104; // Invalid library<br><br> There was an error loading the library.
        public const int E_LIB_REG_VALUE = 14105; // Library version<br><br>Incomplete or unrecognized <i>Library</i> command.
        public const int E_LIB_DUP_OBJ = 14106; // Duplicate object name. <br><br>
        public const int E_LIB_LEN_ZERO = 14107; // Zero length input string. <br><br>
        public const int E_LIB_COMP_TYPE = 14108; // Invalid component type<br><br> <i>LibRepository</i> configuration file does not match the methodology manifest entry.
        public const int E_LIB_PROP_TYPE = 14109; // Invalid property type.<br><br> <i>LibRepository</i> configuration file does not match methodology file property type.
        public const int E_LIB_TYPE_MATCH = 14110; // Type mismatch<br><br>.
        public const int E_LIB_MATH_INFO = 14111; // Undefined divide ( Compiler Error )<br><br>
        public const int E_LIB_PARAM_LIST = 14112; // The parameter list is invalid. <br> <br> Either its empty or its version does not match the methodology's.
        public const int E_LIB_PROP_NAME = 14113; // Property name invalid <br><br> When calling a property of an object, make sure all the objects are opened through a 'NEW' or 'OF' command. *Note: it is case sensitive.
        public const int E_LIB_PROP_VALUE = 14114; // Invalid property value.<br><br> Get or Set property value is invalid.
        public const int E_LIB_QUOTES = 14115; // Invalid double quotes.<br> <br> There is an error with the double quotes ("). Make sure the command has an even number of double quotes.
        public const int E_LIB_LINE_NUMB = 14116; // Line number exceeds methodology file length Execution stopped!
        public const int E_LIB_DEF_NO = 14117; // Missing definition.<br><br> Verify the current .def file exists for methodology and Library and reload methodology.
        public const int E_LIB_DEF_INVALID = 14118; // Invalid definition.<br><br> Internal function failed during execution.
        public const int E_LIB_DEF_TYPE = 14119; // Invalid format definition<br> <br>Variable definition type is invalid.
        public const int E_LIB_DEF_MATCH = 14120; // Definition does not match<br> <br> Variable definition does not match a method's requirements.
        public const int E_LIB_DEF_ENUM = 14121; // Undefined enumeration type<br> <br> Variable definition enumeration is undefined.
        public const int E_LIB_OBJ_NONE = 14122; // Object file does not exist<br> <br> A command to set or get a property value is invalid.
        public const int E_LIB_STR_NONE = 14123; // Open string file found<br> <br> The executing string has not been closed.
        public const int E_LIB_SET_NO = 14124; // Missing set method name<br> <br> Property setter function name is null.
        public const int E_LIB_SET_NAME = 14125; // Invalid set method name <br> <br>Property setter function name is undefined.
        public const int E_LIB_SET_VALUE = 14126; // Invalid set method value <br> <br>Property setter function input value is undefined.
        public const int E_LIB_MEMB_NONE = 14127;// Missing member name
        public const int E_LIB_MEMB_NAME = 14128; // Invalid member name
        public const int E_LIB_ARRAY_SIZE = 14129; // Undefined array size<br> <br> Array variable potentially not declared.
        public const int E_LIB_ARRAY_INIT = 14130;
        public const int E_LIB_IDX_INVALID = 14131; // Undeclared array.<br><br> An array must be declared as either an <i>Input</i> or <i>Local</i> variable in the methodology.
        public const int E_LIB_IDX_RANGE = 14132; // Index out of range<br><br>. Check the array size and initialization.
        public const int E_LIB_KEY_WORD = 14133; // Invalid key word<br><br>
        public const int E_LIB_VAR_LONG = 14134; // Long variable name length is too long<br><br>.
        public const int E_LIB_VAR_INVALID = 14135; // Invalid variable. Check to see if its defined in the methodology.
        public const int E_LIB_OBJ_UTIL = 14136; // Util object creation failed<br><br>.

        public const int E_LIB_OBJ_NV = 14137; // NV store object creation failed<br><br>
        public const int E_LIB_OBJ_REG = 14138; // Registry object creation failed<br><br>

        public const int E_LIB_PATH = 14139; // Path not complete

        public const int E_LIB_EX_COMP = 14140; // Component invocation exception <br> <br> The component failed during execution.
        public const int E_LIB_EX_METH = 14141; // Component method invocation exception<br><br>. 
        public const int E_LIB_EX_PROPSET = 14142; // Property set exception.<br><br>. 
        public const int E_LIB_EX_PROPGET = 14143; // Property value get exception<br><br>.
        public const int E_LIB_DEF_ERR = 14144; // An error occured when trying to process a definition.

        public const int E_LIB_DLL_ENTER_PATH = 14145; // Enter the path of the DLL to reference.
        public const int E_LIB_DLL_ERR_PATH = 14146; // The DLL file does not exist in the directory.

        public const int E_LIB_MEMB_INVALID = 14147;

        public const int E_LIB_LINE_END = 14148;

        public const int E_LIB_DEF_MISS = 14149;
        public const int E_LIB_DEF_MISMATCH = 14150;

        public const int E_LIB_PARM_ERR = 14151;

        public const int E_LIB_ARRAY_ELEM_TYPE_MISMATCH = 14152;
        public const int E_LIB_NOT_IMPLEMENTED = 14153;
    }

    /// <summary>Handles error messages.</summary>
    public class LibMsg
    {
        /// <summary>
        /// Static state shared by all callers in the process; the last SetMsgBuf or InvokingErr
        /// wins.
        /// </summary>
        private static string errBuf = "";
        /// <summary>
        /// When true, InvokingErr skips the host message but still logs and fills errBuf.
        /// </summary>
        private static bool errSuppress = false;

        /// <summary>Sets the error message buffer.</summary>
        /// <param name="msg">The Error message.</param>
        public static void SetMsgBuf(string msg)
        {
            errBuf = msg;
        }

        /// <summary>Gets the error message buffer.</summary>
        /// <return>The Error message.</return>
        public static string GetMsgBuf()
        {
            return errBuf;
        }

        /// <summary>Sets the error message suppression flag.</summary>
        /// <param name="suppress">The suppression flag.</param>
        public static void SetErrSuppress(bool suppress)
        {
            errSuppress = suppress;
        }

        /// <summary>Gets the error message suppression flag.</summary>
        /// <return>True if suppressed; false otherwise.</return>
        public static bool GetErrSuppress()
        {
            return errSuppress;
        }

        /// <summary>
        /// Shows a run-time error message.
        /// </summary>
        /// <param name="errCode">The error code.</param>
        public static void ShowErr(int errCode)
        {
            LibMsg.ShowErr(errCode, "", "");
        }

        /// <summary>
        /// Shows a run-time error message.
        /// </summary>
        /// <param name="errCode">The error code.</param>
        /// <param name="str">Additional message text.</param>
        public static void ShowErr(int errCode, string str)
        {
            LibMsg.ShowErr(errCode, str, "");
        }

        /// <summary>
        /// Shows a run-time error message.
        /// </summary>
        /// <param name="errCode">The error code.</param>
        /// <param name="str1">First additional message text.</param>
        /// <param name="str2">Second additional message text.</param>
        public static void ShowErr(int errCode, string str1, string str2)
        {
            LogError(string.Format("An error occurred in the LIB FSC: {0} {1} {2}", errCode, str1, str2));

            // Every host call goes through LibFsc.Instance.mcUtilObj, so these methods must only
            // be called after that object has been set; the log entry is written first so the
            // error is recorded even if the host call then fails.
            object libraryUtilityObj = LibFsc.Instance.mcUtilObj;

            System.Collections.ArrayList obj = new System.Collections.ArrayList();
            obj.Add(errCode);
            // Empty or null extra text is left out rather than passed as "", so the host's LibErrQ
            // is called with one, two or three arguments and must have overloads or optional
            // parameters that accept each count.
            if (!string.IsNullOrEmpty(str1))
            {
                obj.Add(str1);
            }
            // If str1 is empty but str2 is not, str2 moves into the second argument slot, so the
            // host cannot tell which of the two texts it received.
            if (!string.IsNullOrEmpty(str2))
            {
                obj.Add(str2);
            }

            // Late-bound call by name: a rename of LibErrQ on the host object fails only at run
            // time, and an exception thrown inside it is raised wrapped in a
            // TargetInvocationException.
            libraryUtilityObj.GetType().InvokeMember("LibErrQ",
                                                     System.Reflection.BindingFlags.InvokeMethod,
                                                     null,
                                                     libraryUtilityObj,
                                                     obj.ToArray());
        }

        /// <summary>
        /// Shows a post run-time error message.
        /// </summary>
        /// <param name="errCode">The error code.</param>
        public static void ShowPostTestErrMsg(int errCode)
        {
            LibMsg.ShowPostTestErrMsg(errCode, "", "");
        }

        /// <summary>
        /// Shows a post run-time error message.
        /// </summary>
        /// <param name="errCode">The error code.</param>
        public static void ShowPostTestErrMsg(int errCode, string name)
        {
            LibMsg.ShowPostTestErrMsg(errCode, name, "");
        }

        /// <summary>
        /// Shows a post run-time error message.
        /// </summary>
        /// <param name="errCode">The error code.</param>
        /// <param name="str1">First additional message text.</param>
        /// <param name="str2">Second additional message text.</param>
        public static void ShowPostTestErrMsg(int errCode, string str1, string str2)
        {
            LogError(string.Format("A post test error occurred in the LIB FSC: {0} {1} {2}", errCode, str1, str2));
            object libraryUtilityObj = LibFsc.Instance.mcUtilObj;

            System.Collections.ArrayList obj = new System.Collections.ArrayList();
            obj.Add(errCode);
            if (!string.IsNullOrEmpty(str1))
            {
                obj.Add(str1);
            }
            if (!string.IsNullOrEmpty(str2))
            {
                obj.Add(str2);
            }

            // Post-test errors go to LibErrMsg, not LibErrQ, and drop empty texts the same way as
            // ShowErr.
            libraryUtilityObj.GetType().InvokeMember("LibErrMsg",
                                                     System.Reflection.BindingFlags.InvokeMethod,
                                                     null,
                                                     libraryUtilityObj,
                                                     obj.ToArray());

        }

        /// <summary>
        /// Shows a run-time error message box.
        /// </summary>
        /// <param name="errCode">The error code.</param>
        /// <param name="name">The name of input causing the error.</param>
        public static void ShowErrMsgBox(int errCode, string name)
        {
            LogError(string.Format("An error occurred in the LIB FSC: {0} {1}", errCode, name));
            object libraryUtilityObj = LibFsc.Instance.mcUtilObj;

            // Unlike ShowErr, name is always passed, even when null or empty, so the host always
            // receives exactly two arguments.
            System.Collections.ArrayList obj = new System.Collections.ArrayList();
            obj.Add(errCode);
            obj.Add(name);

            libraryUtilityObj.GetType().InvokeMember("LibErrMsgBox",
                                                     System.Reflection.BindingFlags.InvokeMethod,
                                                     null,
                                                     libraryUtilityObj,
                                                     obj.ToArray());
        }

        /// <summary>
        /// Shows a required definition error message.
        /// </summary>
        /// <param name="errCode">The error code.</param>
        /// <param name="name">The name of input causing the error.</param>
        public static void RequireDefErr(int errCode, string name)
        {
            LogError(string.Format("A definition error occurred in the LIB FSC: {0} {1}", errCode, name));
            object libraryUtilityObj = LibFsc.Instance.mcUtilObj;

            System.Collections.ArrayList obj = new System.Collections.ArrayList();
            obj.Add(errCode);
            obj.Add(name);

            // Shares LibErrMsg with ShowPostTestErrMsg, but always passes two arguments.
            libraryUtilityObj.GetType().InvokeMember("LibErrMsg",
                                                     System.Reflection.BindingFlags.InvokeMethod,
                                                     null,
                                                     libraryUtilityObj,
                                                     obj.ToArray());
        }

        /// <summary>
        /// Shows a required definition warning message.
        /// </summary>
        public static void RequireDefWarning(int errCode, string name, bool showAtRunTime)
        {
            LogError(string.Format("A warning occurred in the LIB FSC: {0} {1}", errCode, name));
            // Level one or two shows the warning through the host; any other level only logs it.
            // The setting is read twice, so both comparisons see the value current at that moment.
            if (LibSettings.GetValue("WARNING_LEVEL").Equals(LibSettings.SettVal.SettOne) ||
                LibSettings.GetValue("WARNING_LEVEL").Equals(LibSettings.SettVal.SettTwo))
            {
                object libraryUtilityObj = LibFsc.Instance.mcUtilObj;

                System.Collections.ArrayList obj = new System.Collections.ArrayList();
                obj.Add(errCode);
                obj.Add(name);
                // The third argument is the bool as given; the host decides what showing at run
                // time means.
                obj.Add(showAtRunTime);

                libraryUtilityObj.GetType().InvokeMember("LibWarningMsgBox",
                                                        System.Reflection.BindingFlags.InvokeMethod,
                                                        null,
                                                        libraryUtilityObj,
                                                        obj.ToArray());
            }
        }

        /// <summary>
        /// Logs a framework error.
        /// </summary>
        /// <param name="err">The exception thrown.</param>
        public static void ShowException(Exception err)
        {
            LibMsg.ShowException(err, "");
        }

        /// <summary>
        /// Logs a framework error.
        /// </summary>
        /// <param name="err">The exception thrown.</param>
        public static void ShowException(Exception err, string name)
        {
            // Exceptions are only logged here; the host is never told, and errBuf and the
            // suppression flag are not touched.
            LogError(err, name);
        }

        private static void LogError(Exception e, string value)
        {
            // Layout of the entry: the caller's text, then the exception message, then the stack
            // trace, each on its own line. Inner exceptions are not written.
            LogError(value + Environment.NewLine + e.Message + Environment.NewLine + e.StackTrace);
        }

        private static void LogError(string message)
        {
            // One log file under the common application data folder is shared by every user and
            // process on the machine; a write can throw if the folder is not writable or the file
            // is locked, and that exception reaches the caller.
            var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Selmetra", "Logs", "METCAL");
            FileInfo file = new FileInfo(Path.Combine(path, "libraryfsc.log"));
            // CreateDirectory also creates any missing parent folders and does nothing if the
            // folder already exists, so a race here is harmless.
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            string log = "================================================" + Environment.NewLine;
            // Local time in the current culture's default format, so entries from machines with
            // different settings are formatted differently.
            log += DateTime.Now.ToString() + Environment.NewLine;
            log += message + Environment.NewLine;
            // AppendAllText creates the file when absent and opens and closes it on each call, so
            // nothing is held open between errors.
            File.AppendAllText(file.FullName, log);
        }

        /// <summary>
        /// Shows a run-time error message box.
        /// </summary>
        /// <param name="err">The exception thrown.</param>
        /// <param name="name">The component's invocation name.</param>
        /// <param name="errCode">The error code.</param>
        public static bool InvokingErr(Exception err, string name, int errCode)
        {
            LogError(err, string.Format("An invocation exception occurred in the LIB FSC: {0} {1}", errCode, name));
            // The base exception's message is kept even when suppressed, so a later GetMsgBuf call
            // can report why an invocation failed without a dialog having been shown.
            errBuf = string.Copy(err.GetBaseException().Message);

            // The log entry above is written whether or not suppression is on; only the host
            // message is skipped.
            if (!errSuppress)
            {
                object libraryUtilityObj = LibFsc.Instance.mcUtilObj;

                System.Collections.ArrayList obj = new System.Collections.ArrayList();
                obj.Add(err.GetBaseException().Message);
                obj.Add(name);
                obj.Add(errCode);

                // Argument order here is message, name, code, which differs from the other host
                // calls that pass the code first; the host's LibExceptionMsg signature must match
                // this order.
                libraryUtilityObj.GetType().InvokeMember("LibExceptionMsg",
                                                         System.Reflection.BindingFlags.InvokeMethod,
                                                         null,
                                                         libraryUtilityObj,
                                                         obj.ToArray());

            }
            // Always returns false, so a caller can write "return LibMsg.InvokingErr(...)" from a
            // method that reports success as a bool.
            return false;
        }
    }


    /// <summary>
    /// Library object definition.
    /// </summary>
    public class LibObj
    {
        public int type;
        public string name;
        public string cmd;
        public System.Object obj;

        /// <summary>Releases resources used by the LibObj.</summary>
        /// <return>void.</return>
        public void Dispose()
        {
            // Only drops the reference; the wrapped object is not released or disposed here.
            this.obj = null;
        }
    }


    /// <summary>
    /// Constants.
    /// </summary>
    public sealed class LibConsts
    {

        public const string COM = "COM";
        public const string DLL = "DLL";
        public const string GET = "GET";
        public const string SET = "SET";
        public const string STRUCT = "STRUCT";
        public const string ARRAY = "ARRAY";
        public const string NEW = "NEW";
        public const string OF = "OF";
        public const string UNKNOWN = "UNKNOWN";
        public const string ERR = "ERR";
        /// <summary>
        /// The constant's name is misspelled but its value is "ERR_SUPPRESS"; code compares against
        /// the value, so keep the value as is.
        /// </summary>
        public const string ERR_SUPPERSS = "ERR_SUPPRESS";
        public const string ERR_MSG = "ERR_MSG";
        public const string REQ_DEF = "REQ_DEF";
        public const string WARNING_LEVEL = "WARNING_LEVEL";
        /// <summary>
        /// Text used to show a null value; a real string equal to "&lt;null&gt;" cannot be told
        /// apart from it.
        /// </summary>
        public const string NULL_STR = "<null>";

        public const string END_CMD_SYMBOL = ";";
        public const int DEF_BUFF_SIZE = 512;
        /// <summary>
        /// Limit on variable name length; names longer than this correspond to E_LIB_VAR_LONG.
        /// </summary>
        public const int MAX_VAR_NAME_LEN = 32;

        /// <summary>
        /// Private constructor so the class is used only for its constants.
        /// </summary>
        private LibConsts() { }

    }

}
