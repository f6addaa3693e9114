using System;

namespace Selmetra.Calibration.Metcal.Dialogs
{
    /// <summary>
    /// Buttons of an MCMessageBox. A position (button1..3) may hold several (e.g. YesNo); the box
    /// returns the single button clicked. The upper-case and btn* names are the same buttons under
    /// the names some callers use.
    /// </summary>
    [Flags]
    public enum MBButton
    {
        None = 0,
        OK = 1,
        Cancel = 2,
        Yes = 4,
        No = 8,
        Retry = 16,
        YesNo = Yes | No,
        RetryCancel = Retry | Cancel,
        CancelNo = Cancel | No,

        Ok = OK,
        YES = Yes,
        btnYes = Yes,
        NO = No,
        CANCEL = Cancel,
        btnCancel = Cancel,
    }

    /// <summary>Icon of an MCMessageBox (Exclamation is Warning and imgStop is Error, as in Windows).</summary>
    public enum MBImage
    {
        None,
        Information,
        Question,
        Warning,
        Error,

        Exclamation = Warning,
        EXCLAMATION = Warning,
        Caution = Warning,
        QUESTION = Question,
        imgStop = Error,
    }

    /// <summary>
    /// Which button position is the default (or the cancel) button of an MCMessageBox. The other
    /// names some callers pass name no position, so they select no button.
    /// </summary>
    public enum MBButtonOption
    {
        None = 0,
        Button1 = 1,
        Button2 = 2,
        Button3 = 3,

        OptNone = None,
        Default = 100,
        Alternative,
        AutoSized,
        Restore,
        NoSystemSound,
        SpecialPurposeButton1,
        ButtonOptionEnable,
        ButtonOptionDefault,
        CAPTION_Y_N,
        CAPTION_NONE,
    }
}
