using System.ComponentModel;

namespace Selmetra.Calibration.Metcal.Configuration.Enums
{
    /// <summary>
    /// The sections of metcal.ini; the description is the section name as written in the file.
    /// </summary>
    public enum MetcalIniSection
    {
        [Description("startup")] Startup,
        [Description("runtime")] RunTime,
        [Description("testrun")] TestRun,
        [Description("editor")] Editor,
        [Description("language")] Language,
        [Description("mobile")] Mobile,
        [Description("rht")] RHT,
        [Description("dev")] Dev,
        [Description("mcappgui")] MCAppGui
    }
}
