/*
 * Declares what the runtime and editor ask of a server back end through one contract that a
 * storage class implements. The read-only properties expose the session's token, user and
 * facility. The methods fall into session calls, asset lookups that return IAsset, procedure and
 * call sheet queries keyed by string uids, Save calls that take the ICalibration the runtime has
 * filled, prompts, workstation configuration files and the work-order calls of the results viewer.
 * The storage is IDisposable, so whoever creates it disposes it when done.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Metcal.Storage
{
    /// <summary>
    /// A storage back end of the calibration runtime and editor (a server the user signs in to): the
    /// session, assets, calibrations and their results, prompts and workstation configuration files.
    /// </summary>
    public interface IMetcalStorage : IDisposable
    {
        string AccessToken { get; }
        string AuthCredentials { get; }
        string UserId { get; }
        string UserName { get; }
        string UserFullName { get; }
        string ActiveFacility { get; }
        string ActiveFacilityName { get; }
        string SecurityConfig { get; }

        /// <summary>
        /// Failure comes back as false, with the reason in errorMsg. The password arrives already
        /// encrypted, and the window handle is passed as an IntPtr.
        /// </summary>
        bool Connect(string userName, string encryptedPassword, string workstationName, bool isEditor, IntPtr winHandle, out string errorMsg);
        bool SignIn(string credentials, string facilityUID);
        bool SignOut();
        void SetSecurityConfiguration(bool skipRestoreConnection = false);
        IDictionary<string, string> GetSystemDefaults();

        IAsset SelectAsset();
        IAsset GetAsset(string number, bool alwaysShowIntervalDialog = false);
        /// <summary>
        /// The string overload takes the uid as text, the form IAsset.Mtag holds, and the Guid
        /// overload takes it parsed. Both default to false for their two options.
        /// </summary>
        IAsset GetAssetByUid(string uid, bool setDefaultProcedure = false, bool ifOneAndOnlyOne = false);
        IAsset GetAssetByUid(Guid uid, bool setDefaultProcedure = false, bool ifOneAndOnlyOne = false);
        IAsset GetAssetByCallsheetUID(string uid);
        string GetSerialNumber(string number);
        bool AssetInCal(string number);
        /// <summary>
        /// There are two ways to name a field: by a number, or by one string that names the table
        /// and the field together.
        /// </summary>
        string GetAssetFieldAsString(IAsset asset, int field);
        string GetAssetFieldAsString(IAsset asset, string tableAndField);

        string GetProcedureForType(string typeUid);
        string GetLegacyProcName(string tpdUid);
        List<string> GetProceduresToUpdate();
        void CheckAndUpdateVellaVanProcedure(string instrumentLine, string pxeFilePath, string pxeVersion, ref StringBuilder sbLog);

        string GetWorkOrderUid(IAsset asset);
        string GetPartialCalInfo(string uid);
        string GetnCallSheetUIDStrFromAssetcBarcode(int recordNumber, string cBarcode);
        string GetCallSheetFieldAsString(string cCallSheetUID, int field);
        string GetCallSheetFieldAsString(string cCallSheetUID, string tableAndField);
        int GetCalibrationCount(string cBarcode);
        /// <summary>
        /// Pairs with GetResultData, which reads one field of one row of the results of the same
        /// call sheet uid.
        /// </summary>
        int GetResultRowCountForCal(string cCallSheetUID);
        string GetResultData(string cCallSheetUID, string field, int rowNum);

        void SaveStandards(ICalibration calibration, IList<IAsset> standards);
        void SaveResults(ICalibration calibration, IList<Result> results);
        void SaveResultsRaw(ICalibration calibration, IList<ResultsRaw> results);
        void SaveCalResults(ICalibration calibration, IList<CalResults> results);
        void SaveServiceAndDueDates(ICalibration calibration, ushort status, DateTime startDateTime);
        void SaveCalibration(ICalibration calibration, ushort status);
        void CleanupAfterTerminatedCalibration(string number);

        /// <summary>
        /// The answers map a string key to a pair of strings. Cancellation is reported apart from
        /// that dictionary in wasCancelled, so check it before using the answers.
        /// </summary>
        IDictionary<string, KeyValuePair<string, string>> Prompt(ICalibration calibration, IAsset asset, string promptFile, string vars, bool isPrePrompt, bool showModal, out bool wasCancelled);

        IDictionary<string, ConfigFileItem> GetWorkstationConfigFileList(bool includeDefault = true);
        bool UploadConfigFile(string sourcePath, string computerName, string friendlyName, string notes);
        bool DeleteConfigFiles(string computerName, string workstationFriendlyName);
        bool DownloadLogFileArchive(string zipDir);

        // The results viewer of the runtime (results tab and readings dialog); a back end without
        // saved results returns empty lists and false.
        List<Selmetra.Calibration.Metcal.WorkOrderSummary> GetWorkOrderSummary(string assetNumber, string workOrderNumber);
        List<Selmetra.Calibration.Metcal.WorkOrderFullResults> GetWorkOrderFullResults(Guid workOrderResultUid);
        bool UpdateWorkOrderFullResults(List<Selmetra.Calibration.Metcal.WorkOrderFullResults> records);
        List<Selmetra.Calibration.Metcal.WorkOrderResultPointReading> GetWorkOrderResultPointReading(Guid pointUid);
        bool UpdateWorkOrderResultPointReadings(List<Selmetra.Calibration.Metcal.WorkOrderResultPointReading> records);

        /// <summary>
        /// Both return nullable values, so a caller must handle null rather than assume every
        /// string converts.
        /// </summary>
        decimal? ConvertToDecimal(string number);
        double? ConvertToDouble(string number);
        void LogException(Exception ex, string context);
    }
}
