using System;

namespace Selmetra.Calibration.Metcal.Dialogs
{
    /// <summary>
    /// Args of the PostTestDialog events: the subscriber answers through Response (0, the
    /// default, closes the dialog); ShowHelp carries the help topic id.
    /// </summary>
    public class PostTestEventArgs : EventArgs
    {
        public int Response { get; set; }
        public int HelpId { get; set; }
    }

    /// <summary>
    /// Args of the ProcedureListingDialog events: a PopulateProcedureList subscriber sets
    /// Response 1 to select CurrentLine; ShowHelp carries the help topic id.
    /// </summary>
    public class ProcedureListingEventArgs : EventArgs
    {
        public int Response { get; set; }
        public int CurrentLine { get; set; }
        public int HelpId { get; set; }
    }

    /// <summary>Args of DUTSettingsDialog.PopulateSettingsList: Response 0 (the default) closes the dialog.</summary>
    public class DUTSettingsEventArgs : EventArgs
    {
        public int Response { get; set; }
    }

    /// <summary>Args of the SlewDialog events; ShowHelp carries the help topic id.</summary>
    public class SlewEventArgs : EventArgs
    {
        public int HelpId { get; set; }
    }
}
