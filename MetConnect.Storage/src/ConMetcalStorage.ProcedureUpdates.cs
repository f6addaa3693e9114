/*
 * Answers procedure questions from the shared dataContext and keeps the config-file operations as
 * logging stubs that return fixed results. GetLegacyProcName follows a type-procedure-default UID
 * to its procedure and returns the name only when no ATT template is linked. GetProceduresToUpdate
 * pulls the live procedures of one fixed category through GetMetCalProceduresToUpdate, which
 * follows server paging continuations, and then drops those whose ATT template points at a live
 * Procedure file with content. CheckAndUpdateVellaVanProcedure applies the same filter to one
 * instrument line, then registers the PXE file through EnsurePxeProcedureFile, writing progress
 * lines into the caller's StringBuilder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Dialogs;
using Metcal.i18n;
using System.IO;
using System.Security.Cryptography;
using Metcal.Storage;
using GuidHelper;
using RaldeNor;
using System.Data.Services.Client;
using Zaltevik.Prompts;
using Selmetra.Calibration.Metcal.Helpers;
using File = System.IO.File;

namespace MetConnect.Storage
{
    public partial class ConMetcalStorage : IMetcalStorage
    {
        /// <summary>
        /// Returns null in several cases: an unparsable UID (after an error dialog), a missing or
        /// inactive default or procedure, a procedure with an ATT template, or any exception, which
        /// is logged here and not rethrown.
        /// </summary>
        public string GetLegacyProcName(string tpdUid)
        {
            StorageLogger.Log("GetLegacyProcName");
            StorageLogger.Log("  ID: " + tpdUid, LogVerbosity.Debug);
            try
            {
                Guid tpdid;
                if (!Guid.TryParse(tpdUid, out tpdid))
                {
                    MCMessageBox.ShowErrorDialog(string.Format(L.Instance.__("FAILED_PARSING_VALUE"), "GetLegacyProcName", "Type Procedure Default UID", tpdUid), null);
                    return null;
                }

                // Both this lookup and the procedure lookup skip soft-deleted and inactive rows,
                // so a default that points at a deleted procedure also yields null.
                var tpd = dataContext.TypeProcedureDefaults.Where(t => t.nTypeProcedureDefaultUID == tpdid && t.lDeleted == 0 && t.lActive != 0).FirstOrDefault();
                if (tpd == null)
                {
                    return null;
                }

                // Get the Procedure object
                var procedure = dataContext.Procedures.Where(p => p.nProcedureUID == tpd.nProcedureUID && p.lDeleted == 0 && p.lActive != 0).FirstOrDefault();
                if (procedure == null)
                {
                    return null;
                }

                if (procedure.nAttTemplateUID == null)
                {
                    return procedure.cProcedureName;
                }

                // It's an ATT; return null
                return null;
            }
            catch (Exception ex)
            {
                LogException(ex, "GetLegacyProcName");
            }

            return null;
        }

        /// <summary>
        /// Only logs its arguments. Nothing is uploaded, and true is returned whatever the input.
        /// </summary>
        public bool UploadConfigFile(string sourcePath, string computerName, string friendlyName, string notes)
        {
            StorageLogger.Log("UploadConfigFile");
            StorageLogger.Log("  Path: " + sourcePath, LogVerbosity.Debug);
            StorageLogger.Log("  Computer: " + computerName, LogVerbosity.Debug);
            StorageLogger.Log("  Workstation: " + friendlyName, LogVerbosity.Debug);
            StorageLogger.Log("  Notes: " + notes, LogVerbosity.Info);
            return true; // Not support
        }

        public bool DeleteConfigFiles(string computerName, string workstationFriendlyName)
        {
            StorageLogger.Log("DeleteConfigFiles");
            StorageLogger.Log("  Computer: " + computerName, LogVerbosity.Debug);
            StorageLogger.Log("  Workstation: " + workstationFriendlyName, LogVerbosity.Debug);
            return true; // Not supported
        }

        /// <summary>
        /// Returns null without touching destPath, including when notesOnly is set.
        /// </summary>
        public object DownloadConfigFile(string destPath, string computerName, string friendlyName, bool notesOnly)
        {
            StorageLogger.Log("DownloadConfigFile");
            StorageLogger.Log("  Path: " + destPath, LogVerbosity.Debug);
            StorageLogger.Log("  Computer: " + computerName, LogVerbosity.Debug);
            StorageLogger.Log("  Workstation: " + friendlyName, LogVerbosity.Debug);
            StorageLogger.Log(string.Format("  notesOnly: {0}", notesOnly), LogVerbosity.Debug);
            return null; // Not supported
        }

        /// <summary>
        /// An empty dictionary is returned whatever the value of includeDefault.
        /// </summary>
        public IDictionary<string, ConfigFileItem> GetWorkstationConfigFileList(bool includeDefault=true)
        {
            StorageLogger.Log("GetWorkstationConfigFileList");
            return new Dictionary<string, ConfigFileItem>();
        }

        /// <summary>
        /// Throws FileNotFoundException when the PXE path does not exist, and rethrows any other
        /// exception after logging it. The early returns write a reason line to sbLog instead of
        /// throwing.
        /// </summary>
        public void CheckAndUpdateVellaVanProcedure(string instrumentLine, string pxeFilePath, string pxeVersion, ref StringBuilder sbLog)
        {
            StorageLogger.Log("CheckAndUpdateVellaVanProcedure");
            StorageLogger.Log("  Line: " + instrumentLine, LogVerbosity.Debug);
            StorageLogger.Log("  Path: " + pxeFilePath, LogVerbosity.Debug);
            StorageLogger.Log("  Version: " + pxeVersion, LogVerbosity.Debug);

            try
            {
                if (!File.Exists(pxeFilePath))
                {
                    throw new FileNotFoundException(pxeFilePath);
                }

                sbLog.AppendLine(string.Format("{0}\t\tProcessing instrument line: {1}, for PXE: {2}.", DateTimeHelper.GetTimeStampLocal(), instrumentLine, pxeFilePath));
                var pxeFileName = Path.GetFileName(pxeFilePath);

                // The name match ignores case because ToUpper is applied to both sides. Only live
                // procedures in the fixed category UID qualify. The query is deferred, so Count,
                // the list copy and the foreach each evaluate it against the service.
                var result = from x in dataContext.Procedures
                             where (x.cProcedureName.ToUpper() == instrumentLine.ToUpper()
                                    && x.nCategoryUID != null && x.nCategoryUID == Guid.Parse("03D30256-B643-4735-A42A-E65601DCF9CF")
                                    && x.lDeleted == 0
                                    && x.lActive != 0)
                             select x;

                if (result.Count() == 0)
                {
                    sbLog.AppendLine(string.Format("{0}\t\tNo active procedures to update for instrument line: {1}.", DateTimeHelper.GetTimeStampLocal(), instrumentLine));
                    return;
                }

                // procList starts as a copy of all matches and shrinks in the loop, while the loop
                // itself enumerates result, so removals do not disturb the enumeration.
                var procList = new List<Procedure>(result);
                foreach (var x in result)
                {
                    // For example, a procedure whose nAttTemplateUID points to a live file of type
                    // Procedure with a nonempty iFile is dropped. A procedure with no template, or
                    // whose template file is missing, inactive or empty, stays as a candidate for
                    // update.
                    if (x.nAttTemplateUID != null)
                    {
                        var file = (from f in dataContext.Files
                                   where (f.nFileUID == x.nAttTemplateUID.Value
                                            && f.lDeleted == 0
                                            && f.lActive != 0
                                            && f.cFileType == "Procedure")
                                   select f).FirstOrDefault();

                        if (file != null && file.iFile != null && file.iFile.Length > 0)
                        {
                            // Removal matches on nProcedureUID. If no element matches, Remove
                            // receives null and the list is unchanged.
                            procList.Remove(procList.Where(proc => proc.nProcedureUID == x.nProcedureUID).FirstOrDefault());
                            sbLog.AppendLine(string.Format("{0}\t\tProcedure: {1} already has a valid file link, to {2}.", DateTimeHelper.GetTimeStampLocal(), x.cProcedureName, file.cFileName));
                        }
                    }
                }

                if (procList.Count() == 0)
                {
                    sbLog.AppendLine(string.Format("{0}\t\tNo active procedures to update for instrument line: {1}.", DateTimeHelper.GetTimeStampLocal(), instrumentLine));
                    return;
                }


                // Add or update PXE reference in file table, but first; check if an existing file has the same name.
                var fileId = EnsurePxeProcedureFile(pxeFilePath, pxeFileName, ref sbLog);
                // GuidNewRecord coming back from EnsurePxeProcedureFile is treated as a failure to
                // add or update the file record, so processing stops after a log line.
                if (fileId == GuidHelper.KnownGuids.GuidNewRecord)
                {
                    sbLog.AppendLine(string.Format("{0}\t\tNew file could not be added or existing file(s) could not be updated, for PXE: {1}.", DateTimeHelper.GetTimeStampLocal(), pxeFilePath));
                    return;
                }

                GetFileObject(fileId);

                if (procList.Count == 0)
                {
                    return;
                }

                procList.OrderByDescending(x => x.tRevisionDate ?? DateTime.MinValue)
                    .OrderByDescending(x => x.tProcedureDate ?? DateTime.MinValue)
                    .OrderByDescending(x => x.tUpdateTime)
                    .OrderByDescending(x => x.tAddTime).FirstOrDefault();
            }
            catch (Exception ex)
            {
                // The exception is logged and then rethrown unchanged, so the caller also receives
                // the FileNotFoundException raised above.
                LogException(ex, "CheckAndUpdateVellaVanProcedure");
                throw;
            }
        }

        /// <summary>
        /// Collects the live procedures in the fixed category. The query runs once, and each
        /// QueryOperationResponse page is appended until GetContinuation returns null. Exceptions
        /// are logged and rethrown.
        /// </summary>
        private IList<Procedure> GetMetCalProceduresToUpdate()
        {
            StorageLogger.Log("GetMetCalProceduresToUpdate");
            try
            {
                List<Procedure> procList = new List<Procedure>();
                // The casts give access to Execute and to the continuation API of
                // QueryOperationResponse. They hold because a where/select over
                // dataContext.Procedures produces a DataServiceQuery.
                var result = (QueryOperationResponse<Procedure>)((DataServiceQuery<Procedure>)from x in dataContext.Procedures
                                                                                              where (x.nCategoryUID != null && x.nCategoryUID == Guid.Parse("03D30256-B643-4735-A42A-E65601DCF9CF")
                                                                                                     && x.lDeleted == 0
                                                                                                     && x.lActive != 0)
                                                                                              select x).Execute();

                // result is select statement shown above.
                while (result != null)
                {
                    foreach (Procedure p in result)
                        procList.Add(p);

                    // Use the continuation object to iteratively retrieve remaining results, if any. For example the results  exceed the service’s paging limits.
                    DataServiceQueryContinuation<Procedure> continuation = result.GetContinuation();

                    // If QueryOperationResponse returns null, then there are no more pages to retrieve and all results are retrieved.
                    if (continuation == null)
                    {
                        break;
                    }

                    // Executing the continuation fetches the next page. For example, with a
                    // 100-row page limit and 250 matching rows, the loop runs three times: 100,
                    // 100, then 50 rows with a null continuation.
                    result = dataContext.Execute<Procedure>(continuation);
                }
                return procList;
            }
            catch (Exception ex)
            {
                LogException(ex, "GetMetCalProceduresToUpdate");
                throw;
            }
        }

        /// <summary>
        /// Returns the names of category procedures that still lack a usable procedure file, or an
        /// empty list when none remain. Exceptions are logged and rethrown.
        /// </summary>
        public List<string> GetProceduresToUpdate()
        {
            StorageLogger.Log("GetProceduresToUpdate");
            try
            {
                IList<Procedure> procList = GetMetCalProceduresToUpdate();

                if (procList.Count == 0)
                {
                    return new List<string>();
                }

                // outList is the copy that shrinks, so procList stays intact while the foreach
                // enumerates it.
                List<Procedure> outList = new List<Procedure>(procList);

                foreach (var x in procList)
                {
                    if (x.nAttTemplateUID != null)
                    {
                        var file = (from f in dataContext.Files
                                    where (f.nFileUID == x.nAttTemplateUID.Value
                                             && f.lDeleted == 0
                                             && f.lActive != 0
                                             && f.cFileType == "Procedure")
                                    select f).FirstOrDefault();

                        // Same rule as CheckAndUpdateVellaVanProcedure: an empty or missing iFile
                        // leaves the procedure in the list.
                        if (file != null && file.iFile != null && file.iFile.Length > 0)
                        {
                            outList.Remove(outList.Where(proc => proc.nProcedureUID == x.nProcedureUID).FirstOrDefault());
                        }
                    }
                }

                if (outList.Count == 0)
                {
                    return new List<string>();
                }

                // Names keep the order in which the service delivered the procedures, and
                // duplicates are not removed.
                return outList.Select(x => x.cProcedureName).ToList();
            }
            catch (Exception ex)
            {
                LogException(ex, "GetProceduresToUpdate");
                throw;
            }
        }
    }
}
