/*
 * Wraps MessageBox so every error, information and question box of the selector carries the same
 * caption. The exception and file-name overloads of Error all end in the string overload. The
 * two-argument Question uses the question-mark icon and, like the three-argument one, returns the
 * button the user pressed.
 */
using System;
using System.Windows.Forms;

namespace Selmetra.Calibration.ProcedureSelector
{
    /// <summary>
    /// Message boxes of the procedure selector.
    /// </summary>
    internal static class ShowMessage
    {
        const string Caption = "Procedure Selector";

        internal static void Error(string message)
        {
            MessageBox.Show(message, Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        internal static void Error(Exception e)
        {
            Error(e.Message);
        }

        internal static void Error(string fileName, Exception e)
        {
            // The file name sits on its own line, followed by a blank line, so the exception text
            // reads as a separate paragraph under it.
            Error(fileName + "\r\n\r\n" + e.Message);
        }

        internal static void Information(string message)
        {
            MessageBox.Show(message, Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        internal static DialogResult Question(string message, MessageBoxButtons buttons)
        {
            return Question(message, buttons, MessageBoxIcon.Question);
        }

        internal static DialogResult Question(string message, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(message, Caption, buttons, icon);
        }
    }
}
