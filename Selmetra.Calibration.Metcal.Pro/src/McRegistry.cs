using Metcal.Storage;

namespace Selmetra.Calibration.Metcal
{
    /// <summary>
    /// The storages of the signed-in session. Zaltevik.RunTime sets them when it logs on to the
    /// database and clears them when it logs off; everything else reads them from here.
    /// </summary>
    public static partial class McRegistry
    {
        public static IMetcalStorage MetcalStorage { get; set; }

        public static IPromptStorage PromptStorage { get; set; }

        public static IExportStorage ExportStorage { get; set; }
    }
}
