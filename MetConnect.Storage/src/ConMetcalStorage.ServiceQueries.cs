using System;
using System.Collections.Generic;
using System.Data.Services.Client;
using System.Linq;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using Metcal.Storage;
using Selmetra.Calibration.Flukium;
using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Helpers;
using RaldeNor;

namespace MetConnect.Storage
{
    // Work order result queries, user and password lookups, licence counts and sign-in handling
    // of ConMetcalStorage.
    public partial class ConMetcalStorage
    {
        /// <summary>Stops the licence ping; the storage is not used afterwards.</summary>
        public void Dispose()
        {
            if (_disposed)
                return;
            _licenseDetailPing.Stop();
            _licenseDetailPing.Dispose();
            _disposed = true;
        }

        /// <summary>The result runs of an asset's work order, from the service's GetWorkOrderSummary function.</summary>
        public List<WorkOrderSummary> GetWorkOrderSummary(string assetNumber, string workOrderNumber)
        {
            StorageLogger.Log("GetWorkOrderSummary", LogVerbosity.Debug);
            var uri = new Uri($"{dataContext.BaseUri}/GetWorkOrderSummary");
            return dataContext.Execute<GetWorkOrderSummary_Result>(uri, "GET", false,
                    new UriOperationParameter("assetNumber", assetNumber ?? string.Empty),
                    new UriOperationParameter("workOrderNumber", workOrderNumber ?? string.Empty))
                .ToList().ToWorkOrderSummaryList();
        }

        /// <summary>The full point data of one result, from the service's udf_GetMETCAL_Results_FullData function.</summary>
        public List<WorkOrderFullResults> GetWorkOrderFullResults(Guid workOrderResultUid)
        {
            StorageLogger.Log("GetWorkOrderFullResults", LogVerbosity.Debug);
            var uri = new Uri($"{dataContext.BaseUri}/udf_GetMETCAL_Results_FullData");
            return dataContext.Execute<udf_GetMETCAL_Results_FullData_Result>(uri, "GET", false,
                    new UriOperationParameter("callSheetResultUID", workOrderResultUid))
                .ToList().ToWorkOrderFullResults(workOrderResultUid);
        }

        /// <summary>The readings of one point, from the service's udf_GetPointReadings function.</summary>
        public List<WorkOrderResultPointReading> GetWorkOrderResultPointReading(Guid pointUid)
        {
            StorageLogger.Log("GetWorkOrderResultPointReading", LogVerbosity.Debug);
            var uri = new Uri($"{dataContext.BaseUri}/udf_GetPointReadings");
            return dataContext.Execute<udf_GetPointReadings_Result>(uri, "GET", false,
                    new UriOperationParameter("pointUID", pointUid))
                .ToList().ToWorkOrderResultPointReadings(pointUid);
        }
    

        /// <summary>
        /// Asks the service whether the hash is the user's password hash (the service compares,
        /// the password itself is never sent). The answer is "valid|forceChange", e.g. "true|false".
        /// </summary>
        private bool ValidatePasswordHash(Guid userId, string passwordHash, out bool forcePasswordChange)
        {
            StorageLogger.Log("ValidatePasswordHash", LogVerbosity.Debug);
            forcePasswordChange = false;
            var uri = new Uri($"{dataContext.BaseUri}/ValidatePasswordHash");
            var answer = dataContext.Execute<string>(uri, "GET", true,
                new UriOperationParameter("userUID", userId),
                new UriOperationParameter("passwordHash", passwordHash)).FirstOrDefault();
            var parts = (answer ?? string.Empty).Split('|');
            if (parts.Length > 1 && bool.TryParse(parts[1], out bool force))
                forcePasswordChange = force;
            return bool.TryParse(parts[0], out bool valid) && valid;
        }

        /// <summary>The user's account, or null if there is no such active user.</summary>
        public Selmetra.Calibration.Metcal.UserAccount GetUserAccount(Guid userId)
        {
            StorageLogger.Log("GetUserAccount", LogVerbosity.Debug);
            return dataContext.Users.Where(u => u.nUserUID == userId && u.lDeleted == 0).FirstOrDefault().ToUserAccount();
        }

        /// <summary>The procedure and file uids (as text) of a type procedure default; (null, null) if there is none.</summary>
        private Tuple<string, string> GetProcedureAndFileUids(string tpdUid)
        {
            StorageLogger.Log("GetProcedureAndFileUids", LogVerbosity.Debug);
            if (!Guid.TryParse(tpdUid, out Guid tpdId))
                return Tuple.Create<string, string>(null, null);
            var tpd = dataContext.TypeProcedureDefaults.Where(t => t.nTypeProcedureDefaultUID == tpdId && t.lDeleted == 0 && t.lActive != 0).FirstOrDefault();
            if (tpd?.nProcedureUID == null)
                return Tuple.Create<string, string>(null, null);
            var procedure = dataContext.Procedures.Where(p => p.nProcedureUID == tpd.nProcedureUID && p.lDeleted == 0 && p.lActive != 0).FirstOrDefault();
            return Tuple.Create(tpd.nProcedureUID?.ToString(), procedure?.nFileUID?.ToString());
        }

        /// <summary>The software serial number of the service at serviceUri (this storage's own service for null).</summary>
        private string GetLocalSoftwareSerialNumber(string serviceUri)
        {
            StorageLogger.Log("GetLocalSoftwareSerialNumber", LogVerbosity.Debug);
            string resource = "api/Mobile/GetSoftwareSerialNumber";
            resource = string.IsNullOrWhiteSpace(serviceUri) ? $"{_metconnectUri}{resource}" : serviceUri + resource;
            var request = CreateMobileRequest(resource);
            using (var response = (HttpWebResponse)request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>The licences not in use: the users the installed licences allow less the licences held now.</summary>
        public int GetAvailableLicenseCount()
        {
            StorageLogger.Log("GetAvailableLicenseCount", LogVerbosity.Debug);
            int allowed = GetInstalledLicenses().Sum(l => l.MaxUsers);
            int inUse = dataContext.LicenseDetails.Where(ld => ld.lActive != 0 && ld.lDeleted == 0).Count();
            return allowed - inUse;
        }

        /// <summary>
        /// Whether this storage's service is a mobile workstation's local service: its Servers
        /// record then names (cExportAction) the serial number of the server it was checked out from.
        /// </summary>
        private bool CheckMobileState()
        {
            StorageLogger.Log("CheckMobileState", LogVerbosity.Debug);
            var server = dataContext.Servers.FirstOrDefault();
            return !string.IsNullOrWhiteSpace(server?.cExportAction);
        }

        /// <summary>
        /// Follows the SAML sign-in browser: when the service redirects to its sign-in result page,
        /// the page's query names the signed-in user (userid, username, token).
        /// </summary>
        private void BrowserNavigationHandler(object sender, Selmetra.Calibration.Flukium.Events.BrowserNavigationEventArgs e)
        {
            if (e?.Uri == null || !e.Uri.AbsolutePath.EndsWith("/saml2/Authentication/SignInResult", StringComparison.OrdinalIgnoreCase))
                return;
            var query = HttpUtility.ParseQueryString(e.Uri.Query);
            UserId = query["userid"];
            UserName = query["username"];
            AccessToken = query["token"];
            _embeddedBrowser.CloseBrowser(e.BrowserId);
        }
    }
}
