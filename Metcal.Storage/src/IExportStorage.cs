using System;

namespace Metcal.Storage
{
    /// <summary>Export of calibration results to files, with the export settings the service keeps.</summary>
    public interface IExportStorage
    {
        string ReadExportSettingsJson();
        bool WriteExportSettingsJson(string settingsJson);
        bool CanExport(string groupUID);
        void ExportCalResults(ICalibration calibration, string resultsDir, bool showPrompt);
        void ExportSavedResults(string woNumber, Guid nAssetUID, string groupUID, string resultsDir, bool showPrompt);
    }
}
