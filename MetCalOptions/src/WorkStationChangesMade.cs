using System;

namespace MetCalOptions
{
    /// <summary>
    /// Event to indicate that the workstation was imitated; or reset to imitate the current one.
    /// </summary>
    public class WorkStationChangesMade : EventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="applyChanges">True if the changes were applied</param>
        public WorkStationChangesMade(bool applyChanges)
        {
            // True means the imitated changes were applied and the options can be updated. False
            // means the options should be refreshed in the UI.
            ApplyChanges = applyChanges;
        }

        /// <summary>
        /// Value that determines if changes have been applied to the UI.
        /// If true, the changes were applied and the metcal options can be updated.
        /// If false, changes were not applied, and the metcal options should be refreshed in the ui.
        /// </summary>
        public bool ApplyChanges { get; set; }

    }
}
