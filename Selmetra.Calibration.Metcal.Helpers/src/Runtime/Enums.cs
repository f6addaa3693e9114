using System.ComponentModel;

namespace Selmetra.Calibration.Metcal.Enums
{
    /// <summary>
    /// What the security settings of the signed-in user can show or allow. The description is the
    /// permission's name in the database (IMetcalStorage.SecurityConfig lists the granted names).
    /// </summary>
    public enum SecurableItem
    {
        [Description("Setup View")] Setup,
        [Description("Pre-Run Setup")] PreRunSetup,
        [Description("Play")] Play,
        [Description("Configure View")] ConfigureTab,
        [Description("Results Viewer")] ResultsViewer,
        [Description("Simulation mode")] SimulationSwitch,
        [Description("Open PXE File")] OpenPXEFile,
        [Description("Open Asset")] OpenAsset,
        [Description("Manage Users")] ManageUsers,
        [Description("Manage Security Groups and Permissions")] ManageSecurityGroups,
        [Description("Manage Licenses")] ManageLicenses,
        [Description("Change Password")] ChangePassword,
        [Description("Edit Export Settings")] ExportSettings,
        [Description("Mobile Enable")] MobileEnable,
        [Description("Change Results")] ChangeResults,
        [Description("Modify As Found Results")] RunTimeModifyAsFound,
        [Description("Procedure Editor")] ProcedureEditor,
        [Description("Edit or Delete Procedure")] EditDelete_Edit_Procedure,
        [Description("Run")] RUN_RUNTIME,
        [Description("Stop")] STOP_RUNTIME,
        [Description("Export Grid Data")] EXPORT_GRID_DATA,
        [Description("Select UUT")] ASSET_SELECT_UUT,
        [Description("Remove UUT")] ASSET_REMOVE_UUT,
        [Description("Recall Previous Test")] ASSET_HISTORY_RECALL,
        [Description("Remove Previous Test")] PREVIOUS_TEST_REMOVE,
        [Description("Select Previous Asset (MetConnect)")] ASSET_PREVIOUS_SELECT_METCONNECT,
        [Description("Select PXE Procedure")] PROCEDURE_SELECT_PXE,
        [Description("Select VELLAVAN Procedure")] PROCEDURE_SELECT_VELLAVAN_PROC,
        [Description("Imitate Workstation")] IMITATE_WORKSTATION,
        [Description("Delete Workstation Clone")] DELETE_CLONE,
        [Description("Cancel Menu Item")] CANCEL_MENUITEM,
    }

    /// <summary>How the results grid shows the rows of a chosen test pass status (metcal.ini ResultFilter).</summary>
    public enum ResultFilterTypeOption
    {
        [Description("Filter")] Display,
        [Description("Highlight")] Highlight,
        // The names the options page (MetCalOptions) uses for the same two settings.
        [Description("Filter")] DeleteFiles = Display,
        [Description("Highlight")] DeleteRunInfo = Highlight,
    }
}
