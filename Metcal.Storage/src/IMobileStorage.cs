using System;
using System.Collections.Generic;

namespace Metcal.Storage
{
    /// <summary>
    /// The calls a mobile (offline) workstation makes to check a package of records out of the
    /// central service into its local service and back in. A null serviceUri means the storage's
    /// own service.
    /// </summary>
    public interface IMobileStorage
    {
        /// <summary>The workstation works on a checked-out (mobile) copy of the database.</summary>
        bool IsMobileWorkstation { get; }
        int GetServiceVersion(string serviceUri);
        bool ResetMobileDatabaseForCheckOut(string serviceUri, List<string> tables);
        bool ComparePreviousCheckOutServerSerialNumber(string serviceUri);
        bool CompareCurrentCheckOutServerSerialNumber(string serviceUri);
        bool GetWorkstationCheckOutState(string serviceUri, string workstationName);
        int GetWorkstationLicenseUseCount(string workstationName);
        DateTime GetWorkstationCheckOutDateUTC(string serviceUri, string workstationName);
        DateTime GetServiceDateTimeUtc(string serviceUri);
        string GetUpdatedRecords(string entity, DateTime startDate, int batchSize, out DateTime continuationDate);
        void PostUpdatedRecords(string serviceUri, string entity, string json);
        bool RemoveLiceses();
        bool ResetServersRecord();
        void UpdateServersRecord(string serviceUri, DateTime installDate);
        bool UpdatePackageHistoryRecord(string serviceUri, Guid packageHistoryUid, DateTime checkInDateUtc);
        void CreatePackageHistoryRecord(string serviceUri, string workstationName, DateTime checkOutDateUtc, Guid packageHistoryUid);
        void DeletePackageHistoryRecord(string serviceUri, Guid packageHistoryUid);
        Tuple<Guid, string, DateTime, Guid> GetPackageHistoryInfo(string workstationName);
        bool IsLicenseReserved(string serviceUri, Guid licenseDetailUid);
        Guid ReserveCurrentLicense();
        void UnreserveLicense(string serviceUri, Guid licenseUid);
        void StoreLicenseUid(string serviceUri, Guid packageHistoryUid, Guid licenseUid);
        string GetSqlServerVersionAndEdition(string serviceUri);
        int GetDatabaseSizeMB(string serviceUri);
        bool DownloadPDFSupportFiles(string styleSheetFilename, string logoFilename);
        bool CopyExportSettings(string serviceUri, out string styleSheetFilename, out string logoFilename);
    }
}
