using System.ComponentModel;

namespace MetCalOptions.Enumerations
{
    /// <summary>Metrology: what to do when accuracy files give conflicting specifications.</summary>
    public enum AccuracyFileConflictOption
    {
        [Description("Error")] Error = 0,
        [Description("Shortest")] Shortest = 1,
        [Description("Longest")] Longest = 2
    }

    /// <summary>Metrology: whether the reference standards' serial numbers are checked.</summary>
    public enum RefSerialNumCheckOption
    {
        [Description("No")] No = 0,
        [Description("Yes")] Yes = 1,
        [Description("Warn")] Warn = 2
    }

    /// <summary>Metrology: whether a self calibration of the standards is required.</summary>
    public enum SelfCalibrationOption
    {
        [Description("No")] No = 0,
        [Description("Warn")] Warn = 1,
        [Description("Yes")] Yes = 2
    }

    /// <summary>Instrument controls: what to do with a service request at power on.</summary>
    public enum SrqOption
    {
        [Description("Error")] Error = 0,
        [Description("Prompt")] Prompt = 1,
        [Description("Clear")] Clear = 2
    }

    /// <summary>Run time configuration: the kind of system the workstation calibrates with.</summary>
    public enum SystemTypeOption
    {
        [Description("Meter")] Meter = 1,
        [Description("Oscilloscope")] Oscilloscope = 2
    }
}
