using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Selmetra.Metcal.Editor.Project
{
    /// <summary>
    /// Encapsulated method used for writing to Output window from within any
    /// Module code
    /// </summary>
    internal static class IVsOutputWindowPaneExt
    {
        #region Write
        /// <summary>
        /// Convenience method allows output pane to be written in similar manner
        /// to Console.Write
        /// </summary>
        public static void WriteLine(this IVsOutputWindowPane output, string s)
        {
            // Brings this pane forward before every line written.
            output.Activate();

            output.OutputString(s);
            output.OutputString(Environment.NewLine);
        } // end public static void WriteLine(this IVsOutputWindowPane output, string s)

        /// <summary>
        /// Write C#-like format string to output pane
        /// </summary>
        public static void WriteLine(this IVsOutputWindowPane output, string format, params object[] args)
        {
            WriteLine(output, String.Format(format, args));
        } // end public static void WriteLine(this IVsOutputWindowPane output, string format, params object[] args)

        /// <summary>
        /// Adds an Error List entry and writes the error to the pane. The line number comes from a
        /// colon-separated part containing "LINE".
        /// </summary>
        public static void WriteCompileError(this IVsOutputWindowPane output, string error, string project, string file, TaskErrorCategory category = TaskErrorCategory.Error)
        {
            int lineNum = 0;

            // For example, "ERR: LINE 12: bad value" splits into "ERR", " LINE 12" and " bad
            // value", and the middle part gives 12.
            string[] errorArray = error.Split(':');

            foreach (string s in errorArray)
            {
                if (s.Contains("LINE"))
                {
                    try
                    {
                        // Only the exact text " LINE " is removed. A part that then fails to
                        // convert is ignored, and the last part that converts wins.
                        lineNum = Convert.ToInt32(s.Replace(" LINE ", ""));
                    }
                    catch { }
                }
            } // end foreach (string s in errorArray)

            // Removes every forward slash in the file name, not only a leading one.
            file = file.Replace("/", "");

            var errorTask = new ErrorTask
            {
                ErrorCategory = category, // this make the error/warning with erro icon/warning icon
                Document = file,
                Text = error,                      // I use this message as the task ToolTip, it should be a detail and comprehensive message
            };
            errorTask.Navigate += errorTask_Navigate;

            // Zero means no line was found, so Line keeps its default.
            if (lineNum > 0)
            {
                errorTask.Line = lineNum - 1; // VS Line starts at 0, so we reduce the line by 1.  This is the line of the error/warnings, and it make erro/warning icon appear at left of editor
            } // end if (lineNum > 0)

            METCALProjectPackage.Instance.ErrorList.Tasks.Add(errorTask);

            // And Finally write to Output wIndow 
            EditorLogger.Log(
                string.Format("WriteCompileError: Category: {0} Message: {1} Project: {2} File: {3} Line: {4}", 
                category, 
                error, 
                project, 
                file, 
                lineNum));

            WriteLine(output, error);
        }

        private static void errorTask_Navigate(object sender, EventArgs e)
        {
            // Turns the 0-based task line back into the 1-based line NavigateToLine takes. Tasks
            // from Error and Warning have an empty Document.
            TaskListItem errorTask = sender as TaskListItem;

            string fileName = errorTask.Document;

            int errorLine = errorTask.Line;

            METCALProjectPackage.Instance.NavigateToLine(fileName, errorLine + 1);
        }
        #endregion // Write

        #region Error/Warning
        /// <summary>
        /// Like Unreal add Errors to the Error List
        /// </summary>
        public static void Error(this IVsOutputWindowPane output, string msg)
        {
            // When the list is null, only the output pane is written.
            var eList = METCALProjectPackage.Instance.ErrorList;

            // Can be called when another root window is closed first !
            if (eList != null)
            {
                ErrorTask errorTask = new ErrorTask()
                {
                    Document = string.Empty,
                    Text = msg,                       // I use this message as the task ToolTip, it should be a detail and comprehensive message
                    ErrorCategory = TaskErrorCategory.Error
                }; // this make the error/warning with erro icon/warning icon
                errorTask.Navigate += errorTask_Navigate;

                eList.Tasks.Add(errorTask); // populate the errorList
            }

            // And Finally write to Output Window
            WriteLine(output, "ERROR: {0}", msg);
        }

        /// <summary>
        /// Like Unreal add warnings to the Error List
        /// </summary>
        public static void Warning(this IVsOutputWindowPane output, string msg)
        {
            var eList = METCALProjectPackage.Instance.ErrorList;

            // Can be called when another root window is closed first !
            if (eList != null)
            {
                ErrorTask errorTask = new ErrorTask()
                {
                    Document = string.Empty,
                    Text = msg,                       // I use this message as the task ToolTip, it should be a detail and comprehensive message
                    ErrorCategory = TaskErrorCategory.Warning
                }; // this make the error/warning with erro icon/warning icon
                errorTask.Navigate += errorTask_Navigate;

                eList.Tasks.Add(errorTask); // populate the errorList
            }

            // And Finally write to Output Window
            WriteLine(output, "WARNING: {0}", msg);
        }

        /// <summary>
        /// Support for C# format string for Errors
        /// </summary>
        public static void Error(this IVsOutputWindowPane output, string format, params object[] args)
        {
            Error(output, String.Format(format, args));
        }

        /// <summary>
        /// Support for C# format string for warnings
        /// </summary>
        public static void Warning(this IVsOutputWindowPane output, string format, params object[] args)
        {
            Warning(output, String.Format(format, args));
        }

        /// <summary>
        /// Removes every task in the package's Error List, not only those added through this pane.
        /// </summary>
        public static void ClearErrors(this IVsOutputWindowPane output)
        {
            // Can be called when another root window is closed first !
            if (METCALProjectPackage.Instance.ErrorList != null)
            {
                METCALProjectPackage.Instance.ErrorList.Tasks.Clear(); //https://msdn.microsoft.com/en-us/library/microsoft.visualstudio.shell.taskprovider.tasks.aspx
            }
        }
        #endregion // Error/Warning
    }
}
