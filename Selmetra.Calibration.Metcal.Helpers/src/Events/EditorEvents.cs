namespace Selmetra.Calibration.Metcal.Events
{
    /// <summary>
    /// Asks the editor's options window to close: the options dialog shown from the procedure
    /// editor (which has no title-bar close button) sends it when the user is done.
    /// </summary>
    public class EventCloseOptionsDialog
    {
    }
}
