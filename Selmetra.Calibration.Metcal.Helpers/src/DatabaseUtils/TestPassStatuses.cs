namespace Selmetra.Calibration.DatabaseUtils
{
    /// <summary>Pass/fail status of a test point (TestPointData.TestPassStatus); Blank for label rows.</summary>
    public enum TestPassStatuses
    {
        Blank = 0,
        Pass = 1,
        Indeterminate_pass = 2,
        Marginal = 3,
        Indeterminate_fail = 4,
        Fail = 5,
    }
}
