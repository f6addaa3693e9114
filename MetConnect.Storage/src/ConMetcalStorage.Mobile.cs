using System;
using System.IO;
using System.Linq;
using Metcal.Storage;
using Newtonsoft.Json;
using Selmetra.Calibration.Metcal.Helpers;

namespace MetConnect.Storage
{
    // Used by Zaltevik.Mobile's check-out.
    public partial class ConMetcalStorage
    {
        /// <summary>
        /// Copies the server's export settings record into the service at serviceUri (the mobile
        /// workstation's own service), so exports work while checked out, and gives the file names
        /// under which DownloadPDFSupportFiles keeps the report's stylesheet and logo ("" when the
        /// settings name none). False when the copy failed.
        /// </summary>
        bool IMobileStorage.CopyExportSettings(string serviceUri, out string styleSheetFilename, out string logoFilename)
        {
            StorageLogger.Log("IMobileStorage.CopyExportSettings", LogVerbosity.Trace);
            StorageLogger.Log("  serviceUri: " + serviceUri, LogVerbosity.Detail);
            styleSheetFilename = string.Empty;
            logoFilename = string.Empty;
            try
            {
                var settings = dataContext.SystemDefaults.Where(sd => sd.cProperty == "Export Settings"
                  && sd.lActive != 0
                  && sd.lDeleted == 0).FirstOrDefault();
                if (settings == null)
                {
                    StorageLogger.Log("No export settings on the server", LogVerbosity.Detail);
                    return true;
                }

                PostUpdatedRecords(serviceUri, "SystemDefaults", JsonConvert.SerializeObject(new[] { settings }));

                var exportSettings = ExportHelper.DeserializeExportSettings(settings.mNotes);
                styleSheetFilename = Path.GetFileName(exportSettings.CSSFile ?? string.Empty);
                logoFilename = Path.GetFileName(exportSettings.ImageFile ?? string.Empty);
                return true;
            }
            catch (Exception ex)
            {
                LogException(ex, "IMobileStorage.CopyExportSettings");
                return false;
            }
        }
    }
}
