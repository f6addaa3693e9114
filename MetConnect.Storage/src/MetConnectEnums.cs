namespace MetConnect.Storage
{
    /// <summary>Values of the lDeleted / lActive flag columns (flags hold -1 for true, 0 for false).</summary>
    public enum ItemStatus
    {
        IStatus_Not_Deleted = 0,
        IStatus_Deleted = -1,
        IStatus_Not_Active = 0,
        IStatus_Active = -1
    }

    /// <summary>Values of CallSheetResult.lRun: whether the result section has been run (saved with points).</summary>
    public enum CallSheetResultLRun
    {
        LRun_Not_Run = 0,
        LRun_Run = -1
    }

    /// <summary>The overall status of a finished calibration, as the runtime hands it to SaveCalibration.</summary>
    public enum CommandStatus : ushort
    {
        Fail = 0,
        Pass = 1,
        PassIndeterminate = 2,
        Indeterminate = 3,
        FailIndeterminate = 4
    }
}
