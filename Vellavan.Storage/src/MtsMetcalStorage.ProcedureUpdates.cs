using System;
using System.Collections.Generic;
using System.Text;
using System.Net.NetworkInformation;
using System.Linq;
using System.Web;

using Metcal.i18n;
using Metcal.Storage;
using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Helpers;
using System.Data.Services.Client;

using Vellavan.Client;
using Selmetra.Calibration.DataTransfer;

using Selmetra.Calibration.Flukium;

using Procedure = Vellavan.Client.Procedure;

namespace Vellavan.Storage
{
    public partial class MtsMetcalStorage : IMetcalStorage, IPromptStorage, IDisposable
    {
        public IDictionary<string, ConfigFileItem> GetWorkstationConfigFileList(bool includeDefault = true)
        {
            StorageLogger.Log("GetWorkstationConfigFileList", LogVerbosity.Full);
            var list = new Dictionary<string, ConfigFileItem>();

            try
            {
                var files = dataContext.ConfigFiles
                    .Where(cf => cf.lDeleted == 0 && cf.lActive != 0)
                    .Execute();

                while (files != null)
                {
                    foreach (var configFile in files)
                    {
                        // Entries are keyed by workstation and computer name. The first record for
                        // a key wins, across all pages, and later duplicates are ignored.
                        string key = configFile.cWorkstationName + "_" + configFile.cComputerName;

                        if (!list.ContainsKey(key))
                        {
                            ConfigFileItem li = new ConfigFileItem()
                            {
                                ComputerName = configFile.cComputerName,
                                WorkstationName = configFile.cWorkstationName,
                                LastUpdated = DateTimeHelper.ConvertUTCDatetoLocalDate(configFile.tUpdateTime)
                            };

                            list.Add(key, li);
                        }
                    }

                    // The server may page the results. Each continuation fetches the next page
                    // until none is left.
                    var continuation = files.GetContinuation();
                    if (continuation == null)
                    {
                        break;
                    }
                    else
                    {
                        files = dataContext.Execute(continuation);
                    }
                }

                return (list);
            }
            catch (Exception Ex)
            {
                LogException(Ex, "GetWorkstationConfigFileList");
                // On any error an empty dictionary comes back, so callers cannot tell a failure
                // from having no config files.
                return (new Dictionary<string, ConfigFileItem>());
            }
        }    

        public void CheckAndUpdateVellaVanProcedure(string instrumentLine, string pxeFilePath, string pxeVersion, ref StringBuilder sbLog)
        {
            StorageLogger.Log("CheckAndUpdateVellaVanProcedure", LogVerbosity.Full);
            StorageLogger.Log("  Line: " + instrumentLine, LogVerbosity.Quiet);
            StorageLogger.Log("  Path: " + pxeFilePath, LogVerbosity.Quiet);
            StorageLogger.Log("  Version: " + pxeVersion, LogVerbosity.Quiet);

            try
            {
                // The file is checked before any query runs. A missing file is logged and rethrown
                // by the catch below.
                if (!System.IO.File.Exists(pxeFilePath))
                {
                    throw new System.IO.FileNotFoundException(pxeFilePath);
                }

                sbLog.AppendLine(string.Format("{0}\t\tProcessing instrument line: {1}, for PXE: {2}.",
                    DateTimeHelper.GetTimeStampLocal(), instrumentLine, pxeFilePath));

                string fileName = System.IO.Path.GetFileName(pxeFilePath);

                /// Find procedures in the database that:
                ///     1) Have a Procedures.cProcedureName that matches the instrumentLine ANY version (e.g. 5730-A or 5730-A-12)
                ///     2) That procedure has a Procedures.nCategoryUID of Work Order
                ///     
                var list =
                    dataContext.Procedures
                    .Where
                    (
                        /// Category 03D30256-B643-4735-A42A-E65601DCF9CF (WORK ORDER) 
                        /// GuidHelper.KnownGuids.GuidWorkOrderProcedure...doesn't work, not same value
                        x => 
                            x.cProcedureName.ToUpper() == instrumentLine.ToUpper()
                            && x.nCategoryUID != null
                            && (x.nCategoryUID == Guid.Parse("03D30256-B643-4735-A42A-E65601DCF9CF"))
                            && x.lDeleted == 0
                            && x.lActive != 0
                    ).
                    ToList();

                // An empty list here means no active Work Order procedure has this name, compared
                // case-insensitively.
                if (list.Count == 0)
                {
                    sbLog.AppendLine(string.Format("{0}\t\tNo active procedures to update for instrument line: {1}.",
                        DateTimeHelper.GetTimeStampLocal(), instrumentLine));

                    /// This can happen for 1050's, where there is a range FROM 10500a TO 10500A50,
                    /// and lines such as 10510.  Not likely any workstations will be on version 50, or
                    /// that have a stored procedure that is close to the 1050...but there might be one or two,
                    /// and this explains when and why this happens!

                    return;
                }

                // This is a separate copy so the loop below can remove entries while it enumerates
                // list. Removing from list inside its own foreach would throw.
                var procedures = new List<Procedure>(list);

                /// If our procedures target a file that exists, active, and NOT deleted, we are going to remove
                /// that procedure from our list of procedures to re-link with a new version.
                /// 
                foreach (var proc in list)
                {
                    /// File must exist, must be active, and must NOT be deleted
                    if (proc.nAttTemplateUID.HasValue)
                    {
                        var file = dataContext.Files
                            .Where(x => x.nFileUID == proc.nAttTemplateUID.Value && x.lDeleted == 0 && x.lActive != 0 && x.cFileType == "Procedure")
                            .FirstOrDefault();

                        /// If the file exists, is not deleted, and is active...
                        if (file != null && file.iFile != null && file.iFile.Length > 0)
                        {
                            /// ...do not update the procedure to point to a new file - remove it from the list
                            procedures.Remove(procedures.Where(x => x.nProcedureUID == proc.nProcedureUID).FirstOrDefault());
                            sbLog.AppendLine(string.Format("{0}\t\tProcedure: {1} already has a valid file link, to {2}.",
                                            DateTimeHelper.GetTimeStampLocal(), proc.cProcedureName, file.cFileName));
                        };
                    };
                };

                /// The one scenario where we won't have any procedures (excluded anything already valid) but have a PXE
                /// file out-of-date, is we exclude all LC-1050A*.pxe or AC1050-*.pxe files from cleanup, because we
                /// can't control the user applying the 3 part kit procedure linked to the 10x50A entries, and we can't
                /// update business rules that the 1050 kit has to be 10x50A-20 in order for them to work.  Those files
                /// are in a range LC-10500AXX through LC-10500AYY, but are only linked to 10050A only, 10550A only,
                /// 10600A only, 10500k only, or allall.  It could be possible to run into a situation where they ARE
                /// linked to the MET/CAL procedure, but the PXE files auto-clean logic doesn't cover this case,
                /// which is why we have the rule excluded.
                ///         
                if (procedures.Count == 0)
                {
                    sbLog.AppendLine(string.Format("{0}\t\tNo active procedures to update for instrument line: {1}.",
                        DateTimeHelper.GetTimeStampLocal(), instrumentLine));
                    return;
                }

                /// Add (or update) a Files.iFile value as varbinary with the contents of the PXE file, linked to the app
                /// version...
                Guid fileUid = EnsurePxeProcedureFile(pxeFilePath, fileName, ref sbLog);

                /// If we could not add the file...
                if (fileUid == GuidHelper.KnownGuids.GuidNewRecord)
                {
                    sbLog.AppendLine(string.Format("{0}\t\tNew file could not be added or existing file(s) could not be updated, for PXE: {1}.",
                    DateTimeHelper.GetTimeStampLocal(), pxeFilePath));
                    return;
                }

                /// Fetch a Files.* for the new file
                var file2 = GetFileObject(fileUid);

                /// At this point, we have a File handle, so we can link it into our Procedures
                /// for our procedures that are going to be updated

                /// If we were to update a 1050 procedure to include new links but don't have an unlinked procedure
                /// any more, do not update the procedure!
                if (procedures.Count == 0)
                {
                    return;
                }

                /// Find the most up-to-date record, updated date is top priority, decaf prior will be older, and add date will be oldest
                var currProcedure = procedures
                    .OrderByDescending(x => x.tRevisionDate ?? DateTime.MinValue)
                    .ThenByDescending(x => x.tProcedureDate ?? DateTime.MinValue)
                    .ThenByDescending(x => x.tUpdateTime)
                    .ThenByDescending(x => x.tAddTime)
                    .FirstOrDefault();

                if (currProcedure == null)
                {
                    return;
                }
                
                // Only the one selected procedure is cloned to point at the new file, with the new
                // version.
                if (CloneProcedure(currProcedure.nProcedureUID, file2.nFileUID, pxeVersion, ref sbLog))
                {
                    sbLog.AppendLine(string.Format("{0}\t\tProcedure copy operation complete: {1}, file reference set to {2} ({3}).",
                    DateTimeHelper.GetTimeStampLocal(), currProcedure.cProcedureName, file2.nFileUID, file2.cFileName));
                }
                else
                {
                    sbLog.AppendLine(string.Format("{0}\t\tProcedure copy operation failed: {1}!",
                    DateTimeHelper.GetTimeStampLocal(), currProcedure.cProcedureName));

                };

                /// Now, on top of everything else, deactivate the other procedures...
                foreach (var procedure in procedures.Where(x => x.nProcedureUID != currProcedure.nProcedureUID).ToList())
                {
                    DeactivateProcedure(procedure.nProcedureUID, ref sbLog);
                };
            }
            catch (Exception ex)
            {
                LogException(ex, "CheckAndUpdateVellaVanProcedure");
                // The exception is rethrown after logging, so callers see the failure. Log lines
                // already appended to sbLog stay in place.
                throw;
            }
        }

        IList<Procedure> GetMetCalProceduresToUpdate()
        {
            StorageLogger.Log("GetMetCalProceduresToUpdate", LogVerbosity.Full);

            try
            {
                List<Procedure> prdList = new List<Procedure>();

                /// Fetch all active procedures that are of category Work Order (03D30256-B643-4735-A42A-E65601DCF9CF)

                var procedures = dataContext.Procedures
                    .Where
                    (
                        /// Category 03D30256-B643-4735-A42A-E65601DCF9CF (WORK ORDER) 
                        /// GuidHelper.KnownGuids.GuidWorkOrderProcedure...doesn't work, not same value

                        x =>
                            x.nCategoryUID != null
                            && (x.nCategoryUID == Guid.Parse("03D30256-B643-4735-A42A-E65601DCF9CF"))
                            && x.lDeleted == 0
                            && x.lActive != 0
                    ).
                    Execute();

                // Every page is gathered so the count and list cover all matching procedures, not
                // just the first page.
                while (procedures != null)
                {
                    foreach (Procedure procedure in procedures)
                    {
                        prdList.Add(procedure);
                    }

                    var continuation = procedures.GetContinuation();
                    if (continuation == null)
                    {
                        break;
                    }
                    else
                    {
                        procedures = dataContext.Execute(continuation);
                    }
                }

                StorageLogger.Log(string.Format("Found total of {0} procedures...", prdList.Count), LogVerbosity.Quiet);
                return prdList;
            }
            catch (Exception Ex)
            {
                LogException(Ex, "GetMetCalProceduresToUpdate");
                throw;
            }
        }

        public List<string> GetProceduresToUpdate()
        {
            StorageLogger.Log("GetProceduresToUpdate", LogVerbosity.Full);

            try
            {
                /// Get all procedures that need to be updated...
                IList<Procedure> list = GetMetCalProceduresToUpdate();

                if (list.Count == 0)
                {
                    return new List<string>();
                }

                // This is a copy, so entries can be removed while the original list is enumerated.
                var procedures = new List<Procedure>(list);

                /// If the linked files the procedure links to are valid, we are going to remove
                /// that procedure from our list of procedures to re-link...
                foreach (var procedure in list)
                {
                    StorageLogger.Log("Checking procedure file for " + procedure.cProcedureName  + "...", LogVerbosity.Quiet);

                    if (procedure.nAttTemplateUID.HasValue)
                    {
                        var file = dataContext.Files
                            .Where(x => x.nFileUID == procedure.nAttTemplateUID.Value && x.lDeleted == 0 && x.lActive != 0 && x.cFileType == "Procedure")
                            .FirstOrDefault();

                        if (file != null && file.iFile != null && file.iFile.Length > 0)
                        {
                            /// ...do not update the procedure to point to a new file - remove it from the list
                            StorageLogger.Log("Procedure file is invalid, inactive, or deleted - removing procedure " + procedure.cProcedureName + "...", LogVerbosity.Quiet);
                            // Procedures whose linked file is valid are dropped. The names that
                            // are left still need a new file.
                            procedures.Remove(procedures.Where(x => x.nProcedureUID == procedure.nProcedureUID).FirstOrDefault());
                        };
                    };
                };

                if (procedures.Count == 0)
                {
                    return new List<string>();
                }

                StorageLogger.Log(string.Format("Valid procedures found: {0}", procedures.Count), LogVerbosity.Quiet);

                // Names are returned as stored, so duplicates can appear if several active
                // procedures share a name.
                return procedures.Select(x => x.cProcedureName).ToList();
            }
            catch (Exception Ex)
            {
                LogException(Ex, "GetProceduresToUpdate");
                throw;
            }
        }

        /// <summary>
        /// Get the asset interval info for all assets of a specific instrument type or types
        /// </summary>
        /// <param name="instrumentList">Instrument type to find, delimited by |</param>
        /// <returns>List of asset interval info</returns>
        public List<AssetIntervalInfo> GetAllAssetsIntervalInfo(string instrumentList)
        {
            StorageLogger.Log("GetAllAssetsIntervalInfo", LogVerbosity.Full);
            StorageLogger.Log("  instrumentList: " + instrumentList, LogVerbosity.Quiet);

            try
            {
                /// Escape all single tick to dobule tick, for SQL
                instrumentList = instrumentList.Replace("'", "''");

                /// Build the SQL IN() delimiter...
                string sqlSubstr = "||N'" + instrumentList.Replace("|", "', N'") + "'||";

                string ret = string.Empty;
                int retryMax = 5;

                do
                {   
                    RestoreConnection();

                    using (MtsWebClient wc = new MtsWebClient())
                    {   
                        wc.UseDefaultCredentials = true;
                        wc.Headers.Add("AccessToken", AccessToken);

                        // The built string holds quotes, commas and pipes, so it is URL-encoded as
                        // UTF-8 before it goes into the query string.
                        Uri targetUri = new Uri(_vellavanUri, "/Remote/GetAssetIntervals?instrumentList=" + HttpUtility.UrlEncode(sqlSubstr, Encoding.UTF8));
                        StorageLogger.Log($"URI: {targetUri}", LogVerbosity.Quiet); 

                        byte[] sGetArray = wc.DownloadData(targetUri);
                                                                                        
                        ret = Encoding.UTF8.GetString(sGetArray);
                        retryMax--;
                    };
                }
                while (IsResponseUnexpected(ret) && (retryMax > 0));

                /// Debugging
                StorageLogger.Log("Response: " + ret, LogVerbosity.Quiet);

                /// Convert the JSON to a List<ConfiguredInstrumentsWip> and then use MtsExtensionFunctions
                /// to convert it to the asset interval info.
                return Newtonsoft.Json.JsonConvert.DeserializeObject<List<ConfiguredInstrumentsWip>>(ret).ToAssetIntervalInfo();
            }
            catch (Exception Ex)
            {
                LogException(Ex, "GetAllAssetsIntervalInfo");

                /// Return null so we know we did not successfully update the asset interval states
                return null;
            }
        }

        decimal GetCallSheetRate(CallSheet callsheet)
        {
            // A missing call sheet gives a rate of 0 rather than an exception.
            if (callsheet == null)
            {
                return 0.00M;
            }

            Guid nFacilityUID = callsheet.nFacilityUID;
            Guid? nWorkingFacilityUID = callsheet.nWorkingFacilityUID;
            Facility facility = GetFacility(nFacilityUID);

            if (facility != null && facility.nRate1.HasValue && facility.nRate1 > 0)
            {
                return facility.nRate1.GetValueOrDefault();
            }

            // The facility's own rate is used only when it is above zero. Otherwise the working
            // facility's rate is returned as stored, and 0 is returned when there is no working
            // facility, the lookup gives nothing or the rate is null.
            return nWorkingFacilityUID.HasValue ? GetFacility(nWorkingFacilityUID.Value)?.nRate1 ?? 0.00m : 0.00m;
        }

        Guid? GetLaborCategory()
        {
            StorageLogger.Log("GetFacility", LogVerbosity.Full);

            try
            {
                Category category = dataContext.Category.Where(c => c.cType == "Labor" && c.cDescription == "MET/CAL" && c.lDeleted == 0 && c.lActive != 0).FirstOrDefault();

                // This is null when no active, undeleted Labor category described "MET/CAL"
                // exists, and also after an error.
                return category?.nCategoryUID;
            }
            catch (Exception Ex)
            {
                LogException(Ex, "GetFacilityNameByUid");
            }

            return null;
        }       
          
        #region IPromptStorage Members

        /// <summary>
        /// Retrieves a list of prompts for the given type
        /// </summary>
        /// <param name="promptType">Name of the prompt type</param>
        /// <returns>Prompt name</returns>
        string IPromptStorage.FindPrompt(string promptType)
        {
            StorageLogger.Log("FindPrompt", LogVerbosity.Full);

            try
            {
                StorageLogger.Log("FindPrompt - Checking connection...", LogVerbosity.Quiet);
                // Only a cancelled reconnect is caught here. Any other exception from this call
                // leaves the method.
                RestoreConnection();
            }
            catch (OperationCanceledException oce)
            {
                LogException(oce, "FindPrompt operation canceled");
                return string.Empty;
            }

            try
            {
                string selectedPromptUid = GetUidFromBrowser($"metcal/FindPrompt?PromptType={promptType}&access_token={AccessToken}", L.Instance.__("SELECT_PROMPT"));

                // A null uid from the browser ends with an empty string, and no prompt lookup is
                // made.
                if (selectedPromptUid == null)
                {
                    StorageLogger.Log("FindPrompt returned NULL for the uid", LogVerbosity.Full);
                    return string.Empty;
                }

                string content;
                if (GetPromptJson(selectedPromptUid, out content))
                {
                    // An empty or whitespace body is treated as no prompt rather than passed to
                    // the deserializer.
                    if (string.IsNullOrWhiteSpace(content))
                    {
                        return string.Empty;
                    }

                    PromptDto selectedPromptDto = PromptDto.Deserialize(content);
                    StorageLogger.Log("Prompt selected: " + selectedPromptDto.Name, LogVerbosity.Quiet);
                    return selectedPromptDto.Name;
                }

                StorageLogger.Log("Prompt could not be found: " + selectedPromptUid, LogVerbosity.Quiet);
                // Every failure path returns an empty string, never null.
                return string.Empty;
            }
            catch (Exception Ex)
            {
                LogException(Ex, "FindPrompt");
                return string.Empty;
            }
        }

        #endregion

        /// <summary>
        /// The finalizer passes false, yet the embedded browser is still disposed in that path.
        /// </summary>
        ~MtsMetcalStorage()
        {
            StorageLogger.Log("~MtsMetCalStorage", LogVerbosity.Full);
            // Finalizer calls Dispose(false)
            Dispose(false);
        }

        public void Dispose()
        {
            StorageLogger.Log("Dispose", LogVerbosity.Full);

            try
            {
                /// Dispose our managed objects...
                StorageLogger.Log("Invoking Dispose(true)...", LogVerbosity.Full);
                Dispose(true);
                StorageLogger.Log("Invoking GC.SuppressFinalize(this)...", LogVerbosity.Full);
                // This runs only when Dispose(true) did not throw, so a failing dispose leaves the
                // finalizer registered.
                GC.SuppressFinalize(this);
            }
            catch (Exception ex)
            {
                LogException(ex, "Dispose");
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            StorageLogger.Log("Dispose", LogVerbosity.Full);
            StorageLogger.Log(string.Format("  Disposing: {0}", disposing), LogVerbosity.Quiet);

            // If you need thread safety, use a lock around these  
            // operations, as well as in your methods that use the resource. 
            if (!_disposed)
            {
                // This runs for both disposing values.
                _embeddedBrowser.Dispose();
                
                // Indicate that the instance has been disposed.
                _disposed = true;

                StorageLogger.Log("Dispose complete", LogVerbosity.Quiet);
            }
        }
    }
}
