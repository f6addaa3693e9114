/*
 * Locates native DLLs and calls their exported functions by name. DllExist looks for the file on
 * the process Path, then beside the given path, then asks the user. It adds the directory it finds
 * to the process Path, so later loads of the DLL by name search there. MethRun emits a fresh
 * dynamic assembly holding a P/Invoke declaration built from the supplied return and argument
 * types, then invokes it through reflection. One shared instance is reached through Instance.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Selmetra.Calibration.Metcal.Fsc
{
    public class LibDll
    {
        private LibDll()
        { ; }

        // singleton
        private static readonly LibDll instance = new LibDll();
        public static LibDll Instance { get { return instance; } }

        /// <summary>
        /// dllName receives the file name part of cmd. Because the Path search runs first, a copy
        /// found on Path is accepted even when cmd names another directory.
        /// </summary>
        public bool DllExist(ref string dllName, string cmd)
        {
            // Path.GetDirectoryName returns an empty string for a bare file name. The second check
            // then looks in the current directory and adds nothing to Path.
            string dllDir = Path.GetDirectoryName(cmd);
            dllName = GetDllName(cmd);

            // 먼저 이름으로 System에서 참조하는 지 확인함.
            if (IsInSysEnvironmentPath(dllName))
                return true;

            // dllDir에 상대경로가 지정되면 OK
            if (dllDir != null && File.Exists(Path.Combine(dllDir, dllName)))
            {
                AddToSysEnvironmentPath(dllDir);
                return true;
            }

            LibMsg.ShowErrMsgBox(14145, dllName); // Can't find file error notification
            OpenFileDialog openFileDialog = new OpenFileDialog();

            openFileDialog.Filter = "dll files (*.dll)|*.dll|All files (*.*)|*.*";
            openFileDialog.InitialDirectory = "c:\\";
            openFileDialog.Title = string.Format("Select file {0}", dllName);

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                dllDir = Path.GetDirectoryName(openFileDialog.FileName);
                if (dllDir != null)
                {
                    AddToSysEnvironmentPath(dllDir);
                    return true;
                }
            }

            LibMsg.ShowPostTestErrMsg(14146, dllName); // can't find file notification

            return false;
        }

        /// <summary>
        /// Creates only an in-memory dynamic assembly named after the DLL and hands back the
        /// AssemblyBuilder; the DLL file itself is not opened here.
        /// </summary>
        public bool AppLoad(ref object obj, string cmd)
        {
            bool result = false;
            AssemblyName assemblyName = new AssemblyName();

            obj = null;
            try
            {
                string dllName = GetDllName(cmd);
                assemblyName.Name = dllName;
                AssemblyBuilder assemblyBuilder = 
                    AppDomain.CurrentDomain.DefineDynamicAssembly(
                    assemblyName, AssemblyBuilderAccess.Run);

                obj = assemblyBuilder;
                result = true;
            }
            catch (Exception ex)
            {
                obj = null;
                result = LibMsg.InvokingErr(ex, cmd, 14140); // dll invoking error
            }

            assemblyName = null;

            return result;
        }

        /// <summary>
        /// retType and typeList must describe the native signature. A by-reference argument needs a
        /// by-reference Type in typeList so that Invoke writes its new value back into paramList.
        /// The declaration uses the Winapi convention, ANSI strings and PreserveSig, so the native
        /// return value comes back as is. result stays true unless an exception occurs.
        /// </summary>
        public bool MethRun(ref object retValue, ref object[] paramList,
            Type retType, Type[] typeList,
            string name, LibObj libObj)
        {
            bool result = true;

            try
            {
                string dllName = GetDllName(libObj.cmd);
                AssemblyName assemblyName = new AssemblyName();
                assemblyName.Name = dllName;
                AssemblyBuilder assemblyBuilder = AppDomain.CurrentDomain.DefineDynamicAssembly(
                    assemblyName, AssemblyBuilderAccess.Run);

                // Each call defines a new assembly and module, so nothing emitted is reused
                // between calls.
                ModuleBuilder moduleBuilder = assemblyBuilder.DefineDynamicModule("tempModule");
                MethodBuilder methBuilder = moduleBuilder.DefinePInvokeMethod(
                    name, dllName,
                    MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.Static | MethodAttributes.PinvokeImpl,
                    CallingConventions.Standard,
                    retType, typeList,
                    CallingConvention.Winapi, CharSet.Ansi);

                methBuilder.SetImplementationFlags(methBuilder.GetMethodImplementationFlags() | MethodImplAttributes.PreserveSig);

                // Global functions must be created before GetMethod can return the emitted method.
                moduleBuilder.CreateGlobalFunctions();
                MethodInfo methodInfo = moduleBuilder.GetMethod(name);
                retValue = methodInfo.Invoke(null, paramList);
            }
            catch (Exception ex)
            {
                result = LibMsg.InvokingErr(ex, name, 14141); // dll invoking error
            }

            return result;
        }

        // Misc Functions

        private string GetDllName(string str)
        {
            try
            {
                string fileFullName;
                // Without a quote, the whole string is taken as the path. With quotes, the text
                // returned by LibFsc.Instance.GetParamStr is used, and its directory, with a
                // trailing backslash, is added to Path. For Lib\meter.dll the result is meter.dll.
                if (!str.Contains("\""))
                {
                    fileFullName = str;
                }
                else
                {
                    fileFullName = LibFsc.Instance.GetParamStr(str, "\"\"");
                    string dir = Path.GetDirectoryName(fileFullName);
                    dir += dir.Equals(string.Empty) ? "" : "\\";
                    if (!dir.Equals(string.Empty))
                    {
                        AddToSysEnvironmentPath(dir);
                    }
                }

                return Path.GetFileName(fileFullName);
            }
            catch (Exception ex)
            {
                LibMsg.ShowException(ex, str);
                return null;
            }
        }

        /// <summary>
        /// Only the current process's Path changes, and the directory is appended at the end, so
        /// earlier entries are searched first. A separator is inserted unless the value already
        /// ends in one, so C:\A plus D:\B gives C:\A;D:\B. Any exception leaves Path unchanged.
        /// </summary>
        private void AddToSysEnvironmentPath(string path)
        {
            if (string.IsNullOrEmpty(path))
                return;

            try
            {
                string env = Environment.GetEnvironmentVariable("Path",
                    EnvironmentVariableTarget.Process);

                if (env.TrimEnd().EndsWith(";"))
                    env += path;
                else
                    env = env + ";" + path;

                Environment.SetEnvironmentVariable("Path", env,
                    EnvironmentVariableTarget.Process);
            }
            catch { } // ignored, Exception...
        }

        /// <summary>
        /// Calls a parameterless GetUserProgramDir method on mcObj by late binding and returns its
        /// text, or null when the call returns null.
        /// </summary>
        private string GetUserProgramDir(object mcObj)
        {
            string strRes = null;
            object objRes = mcObj.GetType().InvokeMember("GetUserProgramDir",
                BindingFlags.InvokeMethod, null, mcObj, null);
            
            if (objRes != null)
                strRes = objRes.ToString();

            return strRes;
        }

        /// <summary>
        /// Splits the process Path on semicolons, skipping empty entries, and stops at the first
        /// directory that holds a file named dllName.
        /// </summary>
        private bool IsInSysEnvironmentPath(string dllName)
        {
            bool result = false;
            string[] envList = Environment.GetEnvironmentVariable("Path",
                EnvironmentVariableTarget.Process).Split(
                new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

            foreach (string dir in envList)
            {
                if (File.Exists(Path.Combine(dir, dllName)))
                {
                    result = true;
                    break;
                }
            }

            return result;
        }
    }
}
