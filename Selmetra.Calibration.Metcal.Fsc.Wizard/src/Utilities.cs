/*
 * Static helpers for the wizard's forms: combo-box type-ahead driven from KeyPress, name and value
 * checks that return a bool, keystroke filters that discard keys outside an allowed set by setting
 * Handled, and flattening of an exception chain into one message.
 */
using System;
using System.Windows.Forms;

namespace Selmetra.Calibration.Metcal.Fsc.Wizard
{
    public class Utilities
    {
        public static void AutoComplete(ComboBox cb, KeyPressEventArgs e)
        {
            AutoComplete(cb, e, false);
        }

        /// <summary>
        /// Builds the prefix the text will have after this key. With no highlight it is the text
        /// plus the key; with a highlight it is the text up to the caret plus the key. For example,
        /// "Resistor" with "sistor" selected and key "s" searches "Res".
        /// </summary>
        public static void AutoComplete(ComboBox cb, KeyPressEventArgs e, bool blnLimitToList)
        {
            string strFindStr = string.Empty;
            if (e.KeyChar == (char)(8))             // The Backspace Key
            {
                if (cb.SelectionStart <= 1)         //
                {                                   //  Backspace on an empty text box
                    cb.Text = string.Empty;         //  should delete any highlighted text
                    return;                         //  and stop.
                }                                   //
                if (cb.SelectionLength == 0)        //
                    strFindStr = cb.Text.Substring(0, cb.Text.Length - 1);
                else
                    strFindStr = cb.Text.Substring(0, cb.SelectionStart - 1);
            }
            else if (cb.SelectionLength == 0)       // Normal Character Input
                strFindStr = cb.Text + e.KeyChar.ToString();
            else
                strFindStr = cb.Text.Substring(0, cb.SelectionStart) + e.KeyChar.ToString();

            int intIdx = -1;

            // Search the string
            intIdx = cb.FindString(strFindStr);
            // On a match the item is selected, the untyped rest is highlighted, and the key is
            // consumed because the text already includes it. With no match, the key is consumed
            // only when limiting to the list.
            if (intIdx != -1)
            {
                cb.SelectedText = string.Empty;
                cb.SelectedIndex = intIdx;
                cb.SelectionStart = strFindStr.Length;
                cb.SelectionLength = cb.Text.Length;
                e.Handled = true;
                return;
            }
            else
                e.Handled = blnLimitToList;
        }

        /// <summary>
        /// True only for a non-empty name that starts with a letter and continues with letters,
        /// digits or underscores, ignoring case: "Vout_2" passes, "2Vout" fails.
        /// </summary>
        public static bool ValidateName(string name)
        {
            // Must start with a letter.
            if (name.Equals(string.Empty))
                return false;
            if (!("abcdefghijklmnopqrstuvwxyz".Contains(name.Substring(0, 1).ToLower())))
                return false;

            for (int i = 1; i < name.Length; i++)
            {
                if (!("abcdefghijklmnopqrstuvwxyz0123456789_".Contains(name.Substring(i, 1).ToLower())))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Same rule as ValidateName, except dots are also allowed after the first character, e.g.
        /// "Lib.Member".
        /// </summary>
        public static bool ValidateComNetName(string name)
        {
            // Must start with a letter.
            if (name.Equals(string.Empty))
                return false;
            if (!("abcdefghijklmnopqrstuvwxyz".Contains(name.Substring(0, 1).ToLower())))
                return false;

            for (int i = 1; i < name.Length; i++)
            {
                if (!("abcdefghijklmnopqrstuvwxyz0123456789_.".Contains(name.Substring(i, 1).ToLower())))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Accepts any non-empty name without / * ? &lt; &gt; | or a backslash, so "C:\x.dll" fails
        /// on its backslash.
        /// </summary>
        public static bool ValidateDllName(string name)
        {
            if (name.Equals(string.Empty))
                return false;

            for (int i = 0; i < name.Length; i++)
            {
                if ("/*?<>|\\".Contains(name.Substring(i, 1).ToLower()))
                    return false;
            }
            return true;
        }

        public static bool ValidateDataType(string dataType)
        {
            if (dataType.Equals(string.Empty) || dataType.Equals("!<undefined>"))
                return false;
            return true;
        }

        /// <summary>
        /// A null type, or one outside the System namespace, is accepted unchecked. Otherwise the
        /// value must convert: "12" to System.Int32 passes, "abc" fails.
        /// </summary>
        public static bool ValidateArgumentValue(string value, System.Type type)
        {
            if (type == null)
                return true;

            if (!type.ToString().StartsWith("System."))
                return true;

            try
            {
                System.Convert.ChangeType(value, type);
            }
            catch
            {
                return false;
            }
            return true;
        }

        public static void FilterName(KeyPressEventArgs args)
        {
            // Backspace stays allowed, and lower-casing the key lets capital letters through.
            if (!("abcdefghijklmnopqrstuvwxyz0123456789_.@!&\"" + (char)0x08).Contains(args.KeyChar.ToString().ToLower()))
                args.Handled = true;
        }

        public static void FilterDataType(KeyPressEventArgs args)
        {
            if (!("abcdefghijklmnopqrstuvwxyz0123456789.*" + (char)0x08).Contains(args.KeyChar.ToString().ToLower()))
                args.Handled = true;
        }

        public static string GetFullExceptionMessage(Exception ex)
        {
            string message = ex.Message;
            while (ex.InnerException != null) 
            { 
                ex = ex.InnerException;
                // Each inner message goes on its own line: outer "A" with inner "B" gives "A\nB".
                message = message + "\n" + ex.Message;
            }
            return message;
        }

    }
}
