/*
 * Persists a finished calibration through the shared dataContext and sends related requests to the
 * remote server. SaveCalibration runs four save stages in a fixed order: procedure, call sheet,
 * standards, then results. SaveCallSheetData reloads the stored call sheet records, resolves the
 * procedure UID and clears approval signatures. It then converts the calibration onto those
 * records, optionally uploads a tag map, writes labor rows in 24-hour chunks, converts the results
 * and saves. SaveServiceAndDueDates sets the maintenance dates separately. The remote helpers call
 * RestoreConnection, build a query-string URI on _vellavanUri and send their payload through
 * PostData; the upload helpers rethrow failures, while the procedure-editor helpers report them
 * through the log builder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using File = System.IO.File;
using System.Linq;
using System.Text;
using System.Web;
using Selmetra.Calibration.DataTransfer;
using Selmetra.Calibration.Encryption;
using Selmetra.Calibration.Logger;
using Selmetra.Calibration.Metcal.Configuration;
using Selmetra.Calibration.Metcal.Dialogs;
using Selmetra.Calibration.Metcal.Helpers;
using Selmetra.Calibration.Metcal.Instruments;
using Metcal.i18n;
using Metcal.Storage;
using MetConnect.Storage;
using Vellavan.Client;
using Newtonsoft.Json;
using L = Metcal.i18n.L;

namespace Vellavan.Storage
{
	/// <summary>
	///     Class that implements methods from IMetcalStorage
	/// </summary>
	public partial class MtsMetcalStorage : IMetcalStorage, IPromptStorage , IDisposable
	{
		#region Private Fields

		#endregion

		
        #region Public Methods
        /// <summary>
        /// Sets the service date and the next due date on the stored call sheet. Both dates start
        /// as the calibration start time in UTC, and only a passing status replaces the next date
        /// with a computed due date.
        /// </summary>
        public void SaveServiceAndDueDates(ICalibration calibration, ushort status, DateTime startDateTime)
		{
			StorageLogger.Log("SaveServiceAndDueDates");
			var objectDumper = new ObjectDumper();
			var calibrationMTS = calibration as MtsCalibration;
			// A null argument, or any ICalibration that is not an MtsCalibration, is rejected here
			// before anything is read or saved.
			if (calibrationMTS == null)
			{
				throw new NullReferenceException();
			}

			try
			{
				// Loads the call sheet from the data context instead of using
				// calibrationMTS.CallSheet, so the updates below apply to the entity the context
				// tracks.
				var callSheet = GetCallSheet(calibrationMTS.CallSheet.nCallSheetUID);

				// The fallback runs when either the interval or its unit is blank. If the asset
				// has no latest calibration, the interval stays blank and nothing is saved at this
				// point.
				if (string.IsNullOrWhiteSpace(callSheet.cInterval) ||
					string.IsNullOrWhiteSpace(callSheet.cIntervalUOM))
				{
					StorageLogger.Log($"No interval defined on Work Order - Getting latest calibration to determine interval...");
					var assetService = GetLatestCalibration(callSheet.nAssetUID);
					if (assetService != null)
					{
						callSheet.cInterval = assetService.cInterval;
						callSheet.cIntervalUOM = assetService.cIntervalUOM;
						StorageLogger.Log(
							$"Latest calibration Interval: {assetService.cInterval} UOM: {assetService.cIntervalUOM} from AssetServiceUID: {assetService.nAssetServiceUID}");
						// The borrowed interval is saved now, before the due-date lookup, which
						// receives only the call sheet UID, the offset and the service date.
						dataContext.UpdateObject(callSheet);
						SaveChanges("Interval");
					}
				}

				StorageLogger.Log(
					$" Database CallSheet MaintDate: {callSheet.tMaintDate} MaintNextDate: {callSheet.tMaintNextDate} Interval: {callSheet.cInterval} IntervalUOM: {callSheet.cIntervalUOM}");

				StorageLogger.Log(
					$"Defaulting MaintDate and MaintNextDate to calibration start date/time: {startDateTime} (previous: MaintDate: {callSheet.tMaintDate} MaintNextDate: {callSheet.tMaintNextDate})");
				// Both dates get the same UTC instant. A failing calibration, or a pass with no
				// computed due date, therefore leaves the next date equal to the service date.
				callSheet.tMaintDate = callSheet.tMaintNextDate = startDateTime.ToUniversalTime();
				StorageLogger.Log($"Service date in UTC: {callSheet.tMaintDate}");

				// Any pass/fail text containing "pass" in any letter case counts as a pass.
				if (DeterminePassFail(status).ToLower().Contains("pass"))
				{
					StorageLogger.Log("Calibration passed - calculating new MaintNextDate...");
					var tz = TimeZone.CurrentTimeZone;
					// Offset in minutes of the local time zone at the service date, which accounts
					// for daylight saving on that day. For example, a zone at UTC-5 gives -300.
					var total = tz.GetUtcOffset(callSheet.tMaintDate.GetValueOrDefault().ToLocalTime()).TotalMinutes;
					var maintNextDate = GetCalDueDate(callSheet.nCallSheetUID, total, callSheet.tMaintDate);
					// A null due date keeps the next date equal to the service date set above.
					if (maintNextDate != null)
					{
						callSheet.tMaintNextDate = maintNextDate;
					}

					StorageLogger.Log($"MaintNextDate: {callSheet.tMaintNextDate}");
				}

				dataContext.UpdateObject(callSheet);
				SaveChanges("service and due dates");
			}
			catch (Exception ex)
			{
				LogException(ex, nameof(SaveServiceAndDueDates));
				objectDumper.DumpData(ex, true);
				// Recycling the context after a failure drops the pending tracked changes before
				// the exception is rethrown to the caller.
				RecycleDataContext();
				throw;
			}
		}
		/// <summary>
		/// The stages run in sequence. A failure in any stage is logged under that stage's name,
		/// dumped, cleared by recycling the context and rethrown, so the later stages never run.
		/// The finally block recycles the context again even after a successful save.
		/// </summary>
		public void SaveCalibration(ICalibration calibration, ushort status)
		{
			StorageLogger.Log("SaveCalibration");
			var objectDumper = new ObjectDumper();
			var calibrationMTS = calibration as MtsCalibration;
			if (calibrationMTS == null)
			{
				throw new NullReferenceException();
			}
			try
			{
				try { SaveProcedureData(calibrationMTS, objectDumper); }
				catch (Exception ex)
				{
					LogException(ex, nameof(SaveProcedureData));
					objectDumper.DumpData(ex, true);
					RecycleDataContext();
					throw;
				}
				try { SaveCallSheetData(calibrationMTS, objectDumper); }
				catch (Exception ex)
				{
					LogException(ex, nameof(SaveCallSheetData));
					objectDumper.DumpData(ex, true);
					RecycleDataContext();
					throw;
				}
				try { SaveStandardData(calibrationMTS, objectDumper); }
				catch (Exception ex)
				{
					LogException(ex, nameof(SaveStandardData));
					objectDumper.DumpData(ex, true);
					RecycleDataContext();
					throw;
				}
				try { SaveResultData(calibrationMTS, status, objectDumper); }
				catch (Exception ex)
				{
					LogException(ex, nameof(SaveResultData));
					objectDumper.DumpData(ex, true);
					RecycleDataContext();
					throw;
				}
			}
			finally
			{
				RecycleDataContext();
				StorageLogger.Log("SaveCalibration complete");
				// swSaveResults is stopped here on success and on failure. The logged time is
				// whatever the stopwatch accumulated since it was last started.
				swSaveResults.Stop();
				StorageLogger.Log($"Elapsed time to save calibration data: {swSaveResults.ElapsedMilliseconds}ms");
			}
		}
		/// <summary>
		/// Fetches the user's control security settings once. A non-blank SecurityConfig returns at
		/// once, and any error is logged and swallowed, leaving SecurityConfig unchanged.
		/// </summary>
		public void SetSecurityConfiguration(bool skipRestoreConnection = false)
		{
			StorageLogger.Log("SetSecurityConfiguration");
			if (!string.IsNullOrWhiteSpace(SecurityConfig)) return;
			try
			{
				var securityConfig = string.Empty;
				// With no UserId, the empty string is stored, so the whitespace check above lets a
				// later call try again.
				if (!string.IsNullOrWhiteSpace(UserId))
				{
					var strData = string.Empty;
					if(!skipRestoreConnection)
					RestoreConnection();
					var tempUri =
						$"{_vellavanUri}Remote/GetControlSecurity/?nUserUID={UserId}";
					// The request body is empty, and the response text is stored as the
					// configuration exactly as returned.
					securityConfig = PostData(tempUri, strData, "application/json");
				}
				SecurityConfig = securityConfig;
			}
			catch (Exception ex)
			{
				LogException(ex, nameof(SetSecurityConfiguration));
			}
		}
		#endregion
		/// <summary>
		/// Asks the server to clean up after an aborted calibration for the given asset UID. A
		/// blank value does nothing, and a reconnect failure is logged and ends the call quietly.
		/// </summary>
		public void CleanupAfterTerminatedCalibration(string number)
		{
			StorageLogger.Log("CleanupAfterTerminatedCalibration");
			StorageLogger.Log("  Asset ID: " + number);

			if (!string.IsNullOrWhiteSpace(number))
			{
				try
				{
					RestoreConnection();
				}
				catch (Exception ex)
				{
					LogException(ex, nameof(CleanupAfterTerminatedCalibration));
					return;
				}

				var tempUri =
					$"{_vellavanUri}Remote/CleanupAfterTerminatedCalibration/?nAssetUID={number}";
				// PostData is outside any try block, so a failure of the request itself propagates
				// to the caller.
				PostData(tempUri, string.Empty, null);
			}
		}

		/// <summary>
		///     Called by the MTS Cloner to see if the Procedure exists in MET/TEAM. If Not, ask the server to copy the Original PXE
		///     file to the file location on MET/TEAM. If unable to reach the MET/TEAM Server, this method quietly exits and clones
		///     as normal.
		/// </summary>
		/// <param name="pxeFilePath">Path to the PXE File.</param>
		/// <param name="cFileName">Name of the PXE file, including the extension.</param>
		/// <param name="sbLog">A reference to the log message.</param>
		/// <returns>The Guid returned by the server, or the new-record Guid if the request failed.</returns>
		private Guid EnsurePxeProcedureFile(string pxeFilePath, string cFileName, ref StringBuilder sbLog)
		{
			StorageLogger.Log("EnsurePxeProcedureFile");
			StorageLogger.Log("  Path: " + pxeFilePath);
			StorageLogger.Log("  File: " + cFileName);
			// On success the server's Guid replaces this value. Any failure returns GuidNewRecord
			// from the catch block instead.
			var returnVal = new Guid();
			try
			{
				RestoreConnection();

				var localDateTime = DateTimeHelper.GetTimeStampLocal();
				// The whole file is read into memory and sent as a Base64 string in the request
				// body.
				var pxeData = File.ReadAllBytes(pxeFilePath);

				var tempUri =
					$"{_vellavanUri}Remote/EnsurePxeProcedureFile/?cFileName={cFileName}&nUserUID={UserId}&localTimeStamp={localDateTime}";
				var strResult = PostData(tempUri, Convert.ToBase64String(pxeData), "application/json");

				// The response must be a JSON-serialized Tuple<Guid, string>: the Guid is returned
				// and the message is appended to the caller's log.
				var serverResult = JsonConvert.DeserializeObject<Tuple<Guid, string>>(strResult);

				sbLog.Append(serverResult.Item2);
				returnVal = serverResult.Item1;
			}
			catch (Exception ex)
			{
				LogException(ex, nameof(EnsurePxeProcedureFile));
				sbLog.Append(ex.Message);
				// A failure to read the file, reach the server or parse the reply all end here.
				// Each returns GuidNewRecord and adds the exception message to the log.
				return GuidHelper.KnownGuids.GuidNewRecord;
			}

			return returnVal;
		}

		/// <summary>
		///     Called by the MTS Cloner to copy a procedure from the Task Pane.
		/// </summary>
		/// <param name="nProcedureUID">The existing Procedure UID on the MET/TEAM Server.</param>
		/// <param name="nFileUID">The associated File UID on the MET/TEAM Server.</param>
		/// <param name="pxeVersion">The current Engine Version used to generate the PXE.</param>
		/// <param name="sbLog">A reference to the log message.</param>
		/// <returns>True/False if the Procedure was successfully copied - used to determine if the Cloner should open the resulting Procedure or delete it.</returns>
		private bool CloneProcedure(Guid nProcedureUID, Guid nFileUID, string pxeVersion, ref StringBuilder sbLog)
		{
			StorageLogger.Log("CloneProcedure");
			StorageLogger.Log($"  Procedure ID: {nProcedureUID}");
			StorageLogger.Log($"  File ID: {nFileUID}");
			StorageLogger.Log("  PXE Version: " + pxeVersion);
			bool blnResult;
			try
			{
				RestoreConnection();

				var localDateTime = DateTimeHelper.GetTimeStampLocal();

				var tempUri =
					$"{_vellavanUri}Remote/CloneProcedureForEditor/?nProcedureUID={nProcedureUID}&nFileUID={nFileUID}&pxeVersion={HttpUtility.UrlEncode(pxeVersion)}&nUserUID={UserId}&localTimeStamp={localDateTime}";
				var strResult = PostData(tempUri, string.Empty, "application/json");

				// The reply is a JSON Tuple<bool, string>. The flag is returned and the message is
				// appended to sbLog.
				var serverResult = JsonConvert.DeserializeObject<Tuple<bool, string>>(strResult);

				sbLog.Append(serverResult.Item2);
				blnResult = serverResult.Item1;
			}
			catch (Exception ex)
			{
				LogException(ex, nameof(CloneProcedure));
				sbLog.Append(ex.Message);
				// Any failure of the reconnect, the request or the parsing reports false rather
				// than throwing.
				return false;
			}

			return blnResult;
		}

		/// <summary>
		///     Called by the MTS Cloner to deactivate a procedure from the Task Pane.
		/// </summary>
		/// <param name="nProcedureUID">The existing Procedure UID on the MET/TEAM Server.</param>
		/// <param name="sbLog">A reference to the log message.</param>
		/// <returns>True/False if the Procedure was successfully deactivated - used to determine if the Cloner should save the Procedure file or delete it.</returns>
		private bool DeactivateProcedure(Guid nProcedureUID, ref StringBuilder sbLog)
		{
			StorageLogger.Log("DeactivateProcedure");
			StorageLogger.Log($"  Procedure ID: {nProcedureUID}");
			bool blnResult;
			try
			{
				RestoreConnection();

				var localDateTime = DateTimeHelper.GetTimeStampLocal();

				var tempUri =
					$"{_vellavanUri}Remote/DeactivateProcedureForEditor/?nProcedureUID={nProcedureUID}&nUserUID={UserId}&localTimeStamp={localDateTime}";
				// Uses the same request and reply pattern as CloneProcedure: the server's bool and
				// message are returned on success, and false on any exception.
				var strResult = PostData(tempUri, string.Empty, "application/json");

				var serverResult = JsonConvert.DeserializeObject<Tuple<bool, string>>(strResult);

				sbLog.Append(serverResult.Item2);
				blnResult = serverResult.Item1;
			}
			catch (Exception ex)
			{
				LogException(ex, nameof(DeactivateProcedure));
				sbLog.Append(ex.Message);
				return false;
			}

			return blnResult;
		}

		/// <summary>
		/// Uploads text as a file record and returns the new file UID from the server. The text is
		/// UTF-8 encoded, Base64 wrapped and posted as text/plain.
		/// </summary>
		private Guid UploadFile(string stringData, string cFileType, string cFileName, string cFilePath = null,
			byte nAccessLevel = 0, string cMd5 = null, int lCheckedOut = 0)
		{
			StorageLogger.Log("UploadFile");
			StorageLogger.Log("  Type: " + cFileType);
			StorageLogger.Log("  Name: " + cFileName);
			StorageLogger.Log("  Path: " + cFilePath);
			try
			{
				RestoreConnection();

				var convertString = Encoding.UTF8.GetBytes(stringData);
				var tempUri =
					$"{_vellavanUri}Remote/UploadFile/?cFileType={cFileType}&cFileName={cFileName}&cFilePath={cFilePath}&nAccessLevel={nAccessLevel}&cMd5={cMd5}&lCheckedOut={lCheckedOut}";
				var strData = Convert.ToBase64String(convertString);
				var strResult = PostData(tempUri, strData, "text/plain");

				// The response body must be a Guid string in a format the Guid constructor
				// accepts. Any other text throws, and the exception is logged and rethrown.
				return new Guid(strResult);
			}
			catch (Exception ex)
			{
				LogException(ex, nameof(UploadFile));
				throw;
			}
		}

		/// <summary>
		/// Adds a calibration default linking a procedure to a type and saves it immediately. The
		/// UID is read after SaveChanges, so it reflects whatever value the save populated.
		/// </summary>
		private Guid CreateTypeProcedureDefault(Guid procUid, Guid typeUid)
		{
			StorageLogger.Log("CreateTypeProcedureDefault");
			StorageLogger.Log($"  procUid: {procUid}");
			try
			{
				StorageLogger.Log("Creating new TypeProcedureDefault...");
				var newTypeProcedureDefault = new TypeProcedureDefault
				{
					nProcedureUID = procUid,
					nTypeUID = typeUid,
					cMaintenanceType = CALIBRATION
				};

				StorageLogger.Log("Adding new TypeProcedureDefault to database...");
				dataContext.AddToTypeProcedureDefaults(newTypeProcedureDefault);

				SaveChanges(nameof(CreateTypeProcedureDefault));

				return newTypeProcedureDefault.nTypeProcedureDefaultUID;
			}
			catch (Exception ex)
			{
				LogException(ex, nameof(CreateTypeProcedureDefault));
				throw;
			}
		}
		/// <summary>
		/// Works like UploadFile, but sends the raw file bytes from disk with the type fixed to
		/// "Procedure", access level 0 and the checked-out flag 0. No file path is sent.
		/// </summary>
		private Guid UploadPxe(string pxeFilePath, string cFileName, string cMd5)
		{
			StorageLogger.Log("UploadPxe");
			StorageLogger.Log("  Path: " + pxeFilePath);
			StorageLogger.Log("  Name: " + cFileName);
			StorageLogger.Log("  MD5: " + cMd5);
			try
			{
				RestoreConnection();

				var pxeData = File.ReadAllBytes(pxeFilePath);
				var tempUri =
					$"{_vellavanUri}Remote/UploadFile/?cFileType={"Procedure"}&cFileName={cFileName}&nAccessLevel={0}&cMd5={cMd5}&lCheckedOut={0}";
				var strData = Convert.ToBase64String(pxeData);
				var strResult = PostData(tempUri, strData, "text/plain");
				return new Guid(strResult);
			}
			catch (Exception ex)
			{
				LogException(ex, nameof(UploadPxe));
				throw;
			}
		}
		/// <summary>
		/// Uploads configuration text tied to a computer. Only the friendly name, sent as
		/// cWorkstationName, and the notes are URL-encoded, because they are free text.
		/// </summary>
		private Guid UploadConfigFileToDB(string stringData, string cMd5, string cFileType, string cFileName,
			string cComputerName, string cFriendlyName, string mNotes)
		{
			StorageLogger.Log("UploadConfigFileToDB");
			StorageLogger.Log("  Type: " + cFileType);
			StorageLogger.Log("  Name: " + cFileName);
			StorageLogger.Log("  Computer: " + cComputerName);
			StorageLogger.Log("  Workstation: " + cFriendlyName);
			StorageLogger.Log("  Notes: " + mNotes);
			try
			{
				RestoreConnection();

				var convertString = Encoding.UTF8.GetBytes(stringData);
				var tempUri =
					$"{_vellavanUri}Remote/UploadConfigFile/?cMd5={cMd5}&cFileType={cFileType}&cFileName={cFileName}&cComputerName={cComputerName}&cWorkstationName={HttpUtility.UrlEncode(cFriendlyName)}&mNotes={HttpUtility.UrlEncode(mNotes)}";
				var strData = Convert.ToBase64String(convertString);
				var strResult = PostData(tempUri, strData, "text/plain");

				return new Guid(strResult);
			}
			catch (Exception ex)
			{
				LogException(ex, nameof(UploadConfigFileToDB));
				throw;
			}
		}

		void SaveCallSheetData(MtsCalibration calibration, ObjectDumper objectDumper)
		{
			// Duration in hours of each full-day labor row written by the loop below.
			var hr = 24;
			StorageLogger.Log("SaveCallSheetData");
			try
			{
				// The dumper collects snapshots of the incoming data before anything changes. The
				// catch blocks write them out with DumpData.
				objectDumper.AddHeader("Raw Data");
				objectDumper.AddObject(calibration);
				objectDumper.AddHeader("callsheet, callsheetex");
				objectDumper.AddObject(calibration.CallSheet);
				objectDumper.AddObject(calibration.CallSheetEx);
				if (!string.IsNullOrWhiteSpace(calibration.ProcedureSplitterTagMap))
				{
					objectDumper.AddHeader("TagMapFiles");
					objectDumper.AddObject(calibration.ProcedureSplitterTagMapFiles);
					objectDumper.AddHeader("CallSheetFiles");
					objectDumper.AddObject(calibration.CallSheetFiles);
				}

				StorageLogger.Log("Setting up CallSheet...");
				// Replaces the calibration's call sheet objects with the stored, tracked records,
				// so the conversion below writes onto entities the context will save.
				var callSheet = calibration.CallSheet = GetCallSheet(calibration.CallSheet.nCallSheetUID);
				var callSheetEx = calibration.CallSheetEx = GetCallSheetEx(calibration.CallSheetEx.nCallSheetExUID);

				var procFileMd5 = string.Empty;
				// Without a procedure path, an empty hash is passed to the name and revision
				// lookup.
				if (!string.IsNullOrWhiteSpace(calibration.ProcPath))
				{
					procFileMd5 = Encryption.ComputeMD5ForFile(calibration.ProcPath);
				}

				StorageLogger.Log("Getting procedure info...");
				Guid? procedureUid;
				// The UID from the TPDUid lookup is used only when TPDUid is a Guid and the
				// lookup's first item also parses. Every other case falls back to the lookup by
				// procedure name, revision and file hash.
				if (Guid.TryParse(calibration.TPDUid, out _))
				{
					if (Guid.TryParse(GetProcedureAndFileUids(calibration.TPDUid)?.Item1, out Guid processUid))
					{
						procedureUid = processUid;
					}
					else
					{
						procedureUid = GetProcedureUid(calibration.ProcedureUsed, calibration.Rev, procFileMd5);
					}
				}
				else
				{
					procedureUid = GetProcedureUid(calibration.ProcedureUsed, calibration.Rev, procFileMd5);
				}

				// With promptOnly set to false, existing approvals are cleared without asking
				// whenever the clearing system default is active.
				CheckOrClearSignatures(callSheet, false);

				StorageLogger.Log("Converting CallSheet...");
				ToMtsCalibration.ToCallSheet(calibration, procedureUid);

				StorageLogger.Log("Updating CallSheet...");
				dataContext.UpdateObject(calibration.CallSheet);
				dataContext.UpdateObject(calibration.CallSheetEx);

				StorageLogger.Log("Getting User and Facility info...");
				var userUid = GuidHelper.KnownGuids.GuidUsersAdmin;
				Guid.TryParse(UserId, out userUid);
				var facilityUid = GuidHelper.KnownGuids.GuidFacilitiesDefault;
				// A blank or unparsable ActiveFacility falls back to the default facility.
				if (!Guid.TryParse(ActiveFacility, out facilityUid)) facilityUid = GuidHelper.KnownGuids.GuidFacilitiesDefault;
				calibration.CallSheet.nUpdateUserUID = userUid;
				calibration.CallSheet.nUpdateFacilityUID = facilityUid;

				// Runs only when the calibration carries tag map text, and uploads it only if no
				// call sheet file for this procedure name already exists.
				if (!string.IsNullOrWhiteSpace(calibration.ProcedureSplitterTagMap))
				{
					StorageLogger.Log("Setting up Tag Map info...");
					calibration.CallSheetFiles = GetCallSheetFiles(calibration.CallSheet.nCallSheetUID);
					calibration.ProcedureSplitterTagMapFiles = GetTagMapFiles(calibration.CallSheetFiles);
					if (GetCallSheetFileForTagMap(calibration.CallSheet.nCallSheetUID, calibration.ProcedureUsed) == null)
					{
						// The tag map file is uploaded with lCheckedOut set to -1 and then fetched
						// back as a file object, so it can be linked.
						var tagFileUID = UploadFile(calibration.ProcedureSplitterTagMap, "TagMap",
						calibration.ProcedureUsed, lCheckedOut: -1);
						var tagMapNewFile = GetFileObject(tagFileUID);

						if (calibration.ProcedureSplitterTagMapFiles == null)
						{
							calibration.ProcedureSplitterTagMapFiles = new List<Vellavan.Client.File>();
						}
						calibration.ProcedureSplitterTagMapFiles.Add(tagMapNewFile);

						//Add callsheet link to Tagmapfile
						var TagMapCallSheetFile = CreateCallSheetFile();
						TagMapCallSheetFile.nFileUID = tagMapNewFile.nFileUID;
						if (calibration.CallSheetFiles == null)
						{
							calibration.CallSheetFiles = new List<CallSheetFile>();
						}
						calibration.CallSheetFiles.Add(TagMapCallSheetFile);

						dataContext.AddToCallSheetFiles(TagMapCallSheetFile);
						// The new CallSheetFile is linked to both the call sheet and the uploaded
						// file before the save.
						dataContext.SetLink(TagMapCallSheetFile, "CallSheet", calibration.CallSheet);
						dataContext.SetLink(TagMapCallSheetFile, nameof(Vellavan.Client.File), tagMapNewFile);
						dataContext.UpdateObject(TagMapCallSheetFile);
						try
						{
							StorageLogger.Log("Saving calibration tag map and file...");
							SaveChanges("calibration tagmap, file");
						}
						catch (Exception ex)
						{
							LogException(ex, $"{nameof(SaveCallSheetData)} (TagMap)");
							// A failed tag map save is shown as a warning and dumped, but it is
							// not rethrown, so the rest of the call sheet save continues.
							MCMessageBox.ShowDialog($"{L.Instance.__("ERROR_PERSISTING_TAGMAP")} {L.Instance.__("CONTINUE_SAVING_DATA")}", MBImage.Warning);
							objectDumper.DumpData(ex, false);
						}
					}
				}

				// Storing labor of actuall calibrator time used during procedure. 
				if (
					 GetSystemDefaults().ContainsKey("Labor - MET/CAL")
					&& calibration.StopDateTime != null
					&& calibration.StartDateTime != null
					&& calibration.StopDateTime != null
					&& calibration.StartDateTime != null
				   )
				{
					// Labor is recorded only when the "Labor - MET/CAL" default exists and both
					// the start and stop times are set.
					StorageLogger.Log("Updating Labor info...");
					// Worked example: a run from 08:00 on day 1 to 10:30 on day 3 is 50.5 hours.
					// The loop writes 24-hour rows at day 1 08:00 and day 2 08:00, leaving 2.5
					// hours, which the remainder row records at day 3 08:00.
					var TotalHours = (((DateTime)calibration.StopDateTime) - ((DateTime)calibration.StartDateTime)).TotalHours;
					var dtLabor = calibration.StartDateTime;
					var laborCatUid = GetLaborCategory();
					var callSheetRate = GetCallSheetRate(calibration.CallSheet);
					// The rate and cost are filled in only when the default's value, after
					// trimming, is exactly "2".
					var isLaborRateEnabled = _sysDefaults["Labor - MET/CAL"].Trim() == "2";

					while (TotalHours > 24)
					{
						var dtlabor = new Labor
						{
							tStartTime = dtLabor,
							nDuration = hr,
							nUserUID = Guid.Parse(UserId)
						};

						if (laborCatUid != null)
						{
							dtlabor.nCategoryUID = laborCatUid;
						}

						//Determine if the labor rate is enabled
						if (isLaborRateEnabled)
						{
							dtlabor.nRate = callSheetRate;
							// The cost of a full-day row is the call sheet rate times 24, rounded
							// to two decimals.
							dtlabor.nCost = Math.Round((callSheetRate * 24), 2);
						}

						TotalHours = TotalHours - 24;
						dtLabor = ((DateTime)dtLabor).AddDays(1);
						dataContext.AddToLabor(dtlabor);
						dataContext.SetLink(dtlabor, "CallSheet", calibration.CallSheet);

						objectDumper.AddObject(dtlabor);
					}

					//add the remainder of the labor
					if (TotalHours < .01)
					{
						TotalHours = .01;
					}
					else
					{
						TotalHours = Math.Round(TotalHours, 2);
					}

					var newLabor = new Labor
					{
						tStartTime = dtLabor,
						nDuration = (decimal)TotalHours,
						nUserUID = Guid.Parse(UserId)
					};

					if (laborCatUid != null)
					{
						newLabor.nCategoryUID = laborCatUid;
					}
					//Determine if the labor rate is enabled
					if (isLaborRateEnabled)
					{
						newLabor.nRate = callSheetRate;
						var nlCost = callSheetRate * (decimal)TotalHours;
						newLabor.nCost = Math.Round(nlCost, 2);
					}

					dataContext.AddToLabor(newLabor);

					objectDumper.AddObject(newLabor);

					dataContext.SetLink(newLabor, "CallSheet", calibration.CallSheet);
					try
					{
						StorageLogger.Log("Saving calibration time and labor...");
						SaveChanges("calibration time, labor");
					}
					catch (Exception ex)
					{
						LogException(ex, $"{nameof(SaveCallSheetData)} (labor duration)");
						// A failed labor save also warns, dumps and continues, like the tag map
						// save above.
						MCMessageBox.ShowDialog($"{L.Instance.__("ERROR_PERSISTING_LABOR")} {L.Instance.__("CONTINUE_SAVING_DATA")}", MBImage.Warning);
						objectDumper.DumpData(ex, false);
					}
				}

				StorageLogger.Log("Saving calibration interval and dates...");
				// Commits the converted call sheet, the update user and facility, and any other
				// pending changes before the technician and results are set.
				SaveChanges("calibation interval, dates");

				// Marked for update again because the technician and results are changed after the
				// previous save.
				dataContext.UpdateObject(calibration.CallSheet);
				dataContext.UpdateObject(calibration.CallSheetEx);

				StorageLogger.Log("Setting up technician info...");
				// Guid.Parse throws on an invalid UserId. That exception reaches the outer catch,
				// which logs and rethrows it.
				calibration.CallSheet.nTechnicianUID = Guid.Parse(UserId);

				StorageLogger.Log("Converting CallSheetResults...");
				ToMtsCalibration.ToCallSheetResults(calibration);

				StorageLogger.Log("Marking data as dirty...");
				objectDumper.AddHeader("callsheetresults");
				// Each result is marked for update. The mapper then receives that result's
				// description together with its nCallSheetResultUID.
				for (int i = 0; i < calibration.CallSheetResults.Count; i++)
				{
					objectDumper.AddObject(calibration.CallSheetResults[i]);
					dataContext.UpdateObject(calibration.CallSheetResults[i]);

					// Update the ProcedureSectionStandardMapper with the newly created
					// CallSheetResult's DB UID to be the CallSheetResultUid.  
					ProcedureSectionStandardMapper.Instance.UpdateCallSheetResultUid(
								calibration.CallSheetResults[i].cDescription, calibration.CallSheetResults[i].nCallSheetResultUID);
				}

				StorageLogger.Log("Saving calibration callsheet data...");
				SaveChanges("calibration callsheet, ex, maint dates, tech");
			}
			catch (Exception ex)
			{
				LogException(ex, nameof(SaveCallSheetData));
				throw;
			}
		}

		/// <summary>
		/// Acts only when the call sheet has a technician or QC approval and an active, non-deleted
		/// "Work Order - Clear QC Approval" system default exists; otherwise it returns true.
		/// </summary>
		bool CheckOrClearSignatures(CallSheet cs, bool promptOnly = true)
		{
			if (cs.nTechnicianApprovedByUID != null || cs.nQCApprovedByUID != null)
			{
				var sd = (from e in dataContext.SystemDefaults
						 where 
							e.cProperty == "Work Order - Clear QC Approval"
							&& e.lActive != 0
							&& e.lDeleted == 0
						 select e).FirstOrDefault<SystemDefault>(); 
				if (sd != null)
				{
					if (promptOnly)
					{
						// Answering Yes returns false, and any other button falls through to
						// return true.
						var r = MCMessageBox.ShowDialog("CLEAR_SIGNATURES_MSG", "WARNING", MBImage.Warning, MBButton.CancelNo, MBButton.Yes);
						if (r == MBButton.Yes)
						{
							return false;
						}
					}
					else
					{
						// Clears both approvals and their dates on the passed object only. The
						// caller must mark the object for update and save it.
						cs.nQCApprovedByUID = null;
						cs.tQCApprovedDate = null;
						cs.nTechnicianApprovedByUID = null;
						cs.tTechnicianApprovedDate = null;
					}
				}
			}
			return true;
		}
	}
}
