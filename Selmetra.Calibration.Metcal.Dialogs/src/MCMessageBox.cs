using System.Windows;
using Selmetra.Calibration.Metcal.Helpers;
using L = Metcal.i18n.L;

namespace Selmetra.Calibration.Metcal.Dialogs
{
    /// <summary>
    /// Provides a simple means for displaying message boxes.
    /// </summary>
    public static class MCMessageBox
    {
        /// <summary>
        /// Displays a message box that has a message, title bar caption, icon, help id and subset of
        /// predefined buttons.
        /// </summary>
        /// <param name="message">A System.String that specifies the text to display.</param>
        /// <param name="title">A System.String that specifies the title bar caption to display.</param>
        /// <param name="image">One of the MBImage values that specifies the icon to display.</param>
        /// <param name="button1">One of the MBButton values that specifies which button or buttons to display in the leftmost position.</param>
        /// <param name="button2">One of the MBButton values that specifies which button or buttons to display in the middle position.</param>
        /// <param name="button3">One of the MBButton values that specifies which button or buttons to display in the rightmost position.</param>
        /// <param name="defaultButton">One of the MBButton values that specifies which button selected by default.</param>
        /// <param name="cancelButton">One of the MBButton values that specifies which button to interpret as Cancel.</param>
        /// <param name="useBeep">Causes a beep sound to be emitted the first time the dialog is displayed.</param>
        /// <param name="showHelpButton">Causes a help button to be displayed to the right of the other buttons.</param>
        /// <param name="helpId">Identifies the help topic to be displayed to the user if the user clicks on the help button.</param>
        /// <param name="parentWindow">Allows connecting a dialog to a specific Window Instance.</param>
        /// <returns>
        /// One of the MBButton values that indicates which button the user clicked.
        /// </returns>
        public static MBButton ShowDialog(string message, string title, MBImage image,
            MBButton button1, MBButton button2, MBButton button3, MBButtonOption defaultButton, MBButtonOption cancelButton,
            bool useBeep, bool showHelpButton, int helpId, Window parentWindow = null)
        {
            // The log gets the localized text, while the dialog receives the raw message, so any
            // localizing happens again inside MessageBox.
            MCLogger.Log("MCMessageBox: " + L.Instance.__(message), Helpers.LogVerbosity.DiagnosticsVerbose );

            MessageBox dialog = new MessageBox(parentWindow)
            {
                Message = message,
                DialogTitle = title,
                Image = image,
                Button1 = button1,
                Button2 = button2,
                Button3 = button3,
                DefaultButton = defaultButton,
                CancelButton = cancelButton,
                HelpId = helpId
            };
            // The beep is only requested when true; false leaves the dialog's own default.
            if (useBeep) dialog.EnableRuntimePromptBeep(useBeep);
            if (showHelpButton) dialog.ShowHelpButton();
            // Blocks until the user closes the box; ReturnValue is read only after that.
            dialog.ShowDialog();
            return dialog.ReturnValue;
        }

        /// <summary>
        /// Displays a message box that has a message, title bar caption, icon,
        /// and subset of predefined buttons.
        /// </summary>
        /// <param name="message">A System.String that specifies the text to display.</param>
        /// <param name="title">A System.String that specifies the title bar caption to display.</param>
        /// <param name="image">One of the MBImage values that specifies the icon to display.</param>
        /// <param name="button1">One of the MBButton values that specifies which button or buttons to display in the leftmost position.</param>
        /// <param name="button2">One of the MBButton values that specifies which button or buttons to display in the middle position.</param>
        /// <param name="button3">One of the MBButton values that specifies which button or buttons to display in the rightmost position.</param>
        /// <param name="defaultButton">One of the MBButton values that specifies which button selected by default.</param>
        /// <param name="cancelButton">One of the MBButton values that specifies which button to interpret as Cancel.</param>
        /// <param name="useBeep">Causes a beep sound to be emitted the first time the dialog is displayed.</param>
        /// <param name="parentWindow">Allows connecting a dialog to a specific Window Instance.</param>
        /// <returns>
        /// One of the MBButton values that indicates which button the user clicked.
        /// </returns>
        public static MBButton ShowDialog(string message, string title, MBImage image,
            MBButton button1, MBButton button2, MBButton button3, MBButtonOption defaultButton, MBButtonOption cancelButton,
            bool useBeep = false, Window parentWindow = null)
        {
            // Every overload funnels into the full version, with no help button and help id 0.
            return ShowDialog(message, title, image, button1, button2, button3, defaultButton, cancelButton,
                useBeep, false, 0, parentWindow);
        }

        /// <summary>
        /// Displays a message box that has a message, title bar caption, icon,
        /// and subset of predefined buttons.
        /// </summary>
        /// <param name="message">A System.String that specifies the text to display.</param>
        /// <param name="title">A System.String that specifies the title bar caption to display.</param>
        /// <param name="image">One of the MBImage values that specifies the icon to display.</param>
        /// <param name="button1">One of the MBButton values that specifies which button or buttons to display in the leftmost position.</param>
        /// <param name="button2">One of the MBButton values that specifies which button or buttons to display in the middle position.</param>
        /// <param name="button3">One of the MBButton values that specifies which button or buttons to display in the rightmost position.</param>
        /// <param name="defaultButton">One of the MBButton values that specifies which button selected by default.</param>
        /// <param name="cancelButton">One of the MBButton values that specifies which button to interpret as Cancel.</param>
        /// <returns>
        /// One of the MBButton values that indicates which button the user clicked.
        /// </returns>
        public static MBButton ShowDialog(string message, string title, MBImage image,
            MBButton button1, MBButton button2, MBButton button3, MBButtonOption defaultButton, MBButtonOption cancelButton)
        {
            return ShowDialog(message, title, image, button1, button2, button3, defaultButton, cancelButton,
                false, false, 0);
        }

        /// <summary>
        /// Displays a message box that has a message, title bar caption, icon,
        /// and subset of predefined buttons.
        /// </summary>
        /// <param name="message">A System.String that specifies the text to display.</param>
        /// <param name="title">A System.String that specifies the title bar caption to display.</param>
        /// <param name="image">One of the MBImage values that specifies the icon to display.</param>
        /// <param name="button1">One of the MBButton values that specifies which button or buttons to display in the leftmost position.</param>
        /// <param name="button2">One of the MBButton values that specifies which button or buttons to display in the middle position.</param>
        /// <param name="button3">One of the MBButton values that specifies which button or buttons to display in the rightmost position.</param>
        /// <param name="defaultButton">One of the MBButton values that specifies which button selected by default.</param>
        /// <returns>
        /// One of the MBButton values that indicates which button the user clicked.
        /// </returns>
        public static MBButton ShowDialog(string message, string title, MBImage image,
            MBButton button1, MBButton button2, MBButton button3, MBButtonOption defaultButton,
            Window parentWindow = null)
        {
            // Unlike the two-button and one-button overloads, this one and the next do not default
            // to Button1; they leave the default and cancel choices as given or None.
            return ShowDialog(message, title, image, button1, button2, button3, defaultButton, MBButtonOption.None,
                false, false, 0, parentWindow);
        }

        /// <summary>
        /// Displays a message box that has a message, title bar caption, icon,
        /// and subset of predefined buttons.
        /// </summary>
        /// <param name="message">A System.String that specifies the text to display.</param>
        /// <param name="title">A System.String that specifies the title bar caption to display.</param>
        /// <param name="image">One of the MBImage values that specifies the icon to display.</param>
        /// <param name="button1">One of the MBButton values that specifies which button or buttons to display in the leftmost position.</param>
        /// <param name="button2">One of the MBButton values that specifies which button or buttons to display in the middle position.</param>
        /// <param name="button3">One of the MBButton values that specifies which button or buttons to display in the rightmost position.</param>
        /// <returns>
        /// One of the MBButton values that indicates which button the user clicked.
        /// </returns>
        public static MBButton ShowDialog(string message, string title, MBImage image,
            MBButton button1, MBButton button2, MBButton button3,
            Window parentWindow = null)
        {
            return ShowDialog(message, title, image, button1, button2, button3, MBButtonOption.None, MBButtonOption.None,
                false, false, 0, parentWindow);
        }

        /// <summary>
        /// Displays a message box that has a message, title bar caption, icon,
        /// and subset of predefined buttons.
        /// </summary>
        /// <param name="message">A System.String that specifies the text to display.</param>
        /// <param name="title">A System.String that specifies the title bar caption to display.</param>
        /// <param name="image">One of the MBImage values that specifies the icon to display.</param>
        /// <param name="button1">One of the MBButton values that specifies which button or buttons to display in the leftmost position.</param>
        /// <param name="button2">One of the MBButton values that specifies which button or buttons to display in the middle position.</param>
        /// <param name="defaultButton">One of the MBButton values that specifies which button selected by default.</param>
        /// <returns>
        /// One of the MBButton values that indicates which button the user clicked.
        /// </returns>
        public static MBButton ShowDialog(string message, string title, MBImage image,
            MBButton button1, MBButton button2, MBButtonOption defaultButton,
            Window parentWindow = null)
        {
            return ShowDialog(message, title, image, button1, button2, MBButton.None, defaultButton, MBButtonOption.None,
                false, false, 0, parentWindow);
        }

        /// <summary>
        /// Displays a message box that has a message, title bar caption, icon,
        /// and subset of predefined buttons.
        /// </summary>
        /// <param name="message">A System.String that specifies the text to display.</param>
        /// <param name="title">A System.String that specifies the title bar caption to display.</param>
        /// <param name="image">One of the MBImage values that specifies the icon to display.</param>
        /// <param name="button1">One of the MBButton values that specifies which button or buttons to display in the leftmost position.</param>
        /// <param name="button2">One of the MBButton values that specifies which button or buttons to display in the middle position.</param>
        /// <returns>
        /// One of the MBButton values that indicates which button the user clicked.
        /// </returns>
        public static MBButton ShowDialog(string message, string title, MBImage image,
            MBButton button1, MBButton button2, 
            Window parentWindow = null)
        {
            // With two buttons the first is the default, and no button is treated as Cancel.
            return ShowDialog(message, title, image, button1, button2, MBButton.None, MBButtonOption.Button1, MBButtonOption.None,
                false, false, 0, parentWindow);
        }

        /// <summary>
        /// Displays a message box that has a message, title bar caption, icon,
        /// and subset of predefined buttons.
        /// </summary>
        /// <param name="message">A System.String that specifies the text to display.</param>
        /// <param name="title">A System.String that specifies the title bar caption to display.</param>
        /// <param name="image">One of the MBImage values that specifies the icon to display.</param>
        /// <param name="button1">One of the MBButton values that specifies which button or buttons to display in the leftmost position.</param>
        /// <returns>
        /// One of the MBButton values that indicates which button the user clicked.
        /// </returns>
        public static MBButton ShowDialog(string message, string title, MBImage image,
            MBButton button1, 
            Window parentWindow = null)
        {
            return ShowDialog(message, title, image, button1, MBButton.None, MBButton.None, MBButtonOption.Button1, MBButtonOption.None,
                false, false, 0, parentWindow);
        }

        /// <summary>
        /// Displays a message box that has a message, title bar caption, icon,
        /// and subset of predefined buttons.
        /// </summary>
        /// <param name="message">A System.String that specifies the text to display.</param>
        /// <param name="title">A System.String that specifies the title bar caption to display.</param>
        /// <param name="image">One of the MBImage values that specifies the icon to display.</param>
        /// <returns>
        /// One of the MBButton values that indicates which button the user clicked.
        /// </returns>
        public static MBButton ShowDialog(string message, string title, MBImage image,
            Window parentWindow = null)
        {
            return ShowDialog(message, title, image, MBButton.OK, MBButton.None, MBButton.None, MBButtonOption.Button1, MBButtonOption.None,
                false, false, 0, parentWindow);
        }

        /// <summary>
        /// Displays a message box that has a message, icon,
        /// and subset of predefined buttons.
        /// </summary>
        /// <param name="message">A System.String that specifies the text to display.</param>
        /// <param name="image">One of the MBImage values that specifies the icon to display.</param>
        /// <returns>
        /// One of the MBButton values that indicates which button the user clicked.
        /// </returns>
        public static MBButton ShowDialog(string message, MBImage image, 
            Window parentWindow = null)
        {
            // An empty title, an OK button and Button1 as the default make this a plain notice.
            return ShowDialog(message, "", image, MBButton.OK, MBButton.None, MBButton.None, MBButtonOption.Button1, MBButtonOption.None,
                false, false, 0, parentWindow);
        }

        /// <summary>
        /// Displays a message box that has a message, title bar caption, icon,
        /// and subset of predefined buttons.
        /// </summary>
        /// <param name="message">A System.String that specifies the text to display.</param>
        /// <param name="title">A System.String that specifies the title bar caption to display.</param>
        /// <returns>
        /// One of the MBButton values that indicates which button the user clicked.
        /// </returns>
        public static MBButton ShowDialog(string message, string title,
            Window parentWindow = null)
        {
            return ShowDialog(message, title, MBImage.Information, MBButton.OK, MBButton.None, MBButton.None, MBButtonOption.Button1, MBButtonOption.None,
                false, false, 0, parentWindow);
        }

        /// <summary>
        /// Displays a message box that has a message, title bar caption, icon,
        /// and subset of predefined buttons.
        /// </summary>
        /// <param name="message">A System.String that specifies the text to display.</param>
        /// <returns>
        /// One of the MBButton values that indicates which button the user clicked.
        /// </returns>
        public static MBButton ShowDialog(string message, 
            Window parentWindow = null)
        {
            return ShowDialog(message, "", MBImage.Information, MBButton.OK, MBButton.None, MBButton.None, MBButtonOption.Button1, MBButtonOption.None,
                false, false, 0, parentWindow);
        }

        /// <summary>
        /// Displays a message box that has a message and the METCAL_ERROR title,
        /// an error icon, and OK button.
        /// </summary>
        /// <param name="message">A System.String that specifies the text to display.</param>
        /// <returns>
        /// One of the MBButton values that indicates which button the user clicked.
        /// </returns>
        public static MBButton ShowErrorDialog(string message, Window parentWindow = null)
        {
            // "METCAL_ERROR" is passed as a title key, like the other localized strings, not as
            // literal text.
            return ShowDialog(message, "METCAL_ERROR", MBImage.Error, MBButton.OK, MBButton.None, MBButton.None, MBButtonOption.Button1, MBButtonOption.None,
                false, false, 0, parentWindow);
        }
    }
}
