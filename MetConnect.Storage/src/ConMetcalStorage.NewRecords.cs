using System;
using System.Data.Services.Client;
using System.IO;
using System.Linq;
using Selmetra.Calibration.Metcal.Dialogs;
using Selmetra.Calibration.Metcal.Helpers;
using Metcal.i18n;
using Metcal.Storage;
using RaldeNor;
using Newtonsoft.Json.Linq;

namespace MetConnect.Storage
{
    public partial class ConMetcalStorage : IMetcalStorage, IDisposable, IMobileStorage, IExportStorage, ICalStudioStorage
    {
        /// <summary>
        /// Display dialog to select a specific asset
        /// </summary>
        /// <returns>The selected asset</returns>
        public IAsset SelectAsset()
        {
            StorageLogger.Log("SelectAsset", LogVerbosity.Medium);

			try
			{
				// The prompt returns an empty string on cancel. Whitespace-only input is treated
				// the same way, and no lookup is made.
				var barcode = PromptForAsset();

				// return if the barcode is empty
				if (string.IsNullOrWhiteSpace(barcode))
				{
					return null;
				}

				// Any failure in prompting or lookup is logged and reported as no selection (null)
				// rather than thrown to the caller.
				return GetAsset(barcode, false);
			}
			catch (Exception exc)
			{
                LogException(exc, "SelectAsset");
                return null;
			}
        }

        /// <summary>
        /// Prompt for asset identifier
        /// </summary>
        /// <returns>A string for the asset identifier.  Blank if the user doesn't enter anything</returns>
        private string PromptForAsset()
        {
            StorageLogger.Log("PromptForAsset", LogVerbosity.Medium);

            // Exceptions are logged here and rethrown. SelectAsset turns them into a null result.
            try
            {
                // create the dialog,
                var assetDialog = new GenericDialog
                {
                    ItemLabelText = L.Instance.__("M_U_ASSET"),
                    MaxLength = MAX_ASSET_LEN,
                    Owner = WindowHelper.MainWindow,
                };

                // show the dialog to ask for the asset ID
                bool? result = assetDialog.ShowDialog();

                // return blank if the user hit cancel
                return (result.HasValue && result.Value
                            ? assetDialog.ItemValue
                            : string.Empty);
            }
            catch (Exception exc)
            {
                LogException(exc, "PromptForAsset");
                throw;
            }
        }

        /// <summary>
        /// Add a calibration to the system and return the newly created one.  The returned
        /// calibration won't have an activity, operation, or standards.  This function should
        /// only be used during run routines.
        ///
        /// </summary>
        /// <param name="assetUid">
        /// Guid of the asset being calibrated
        /// </param>
        /// <param name="workOrderNumber">
        /// String work order number stamped on artifacts and exporters
        /// </param>
        /// <returns>
        /// The new calibration
        /// </returns>
        private CallSheet CreateCallSheet(Guid assetUid, string workOrderNumber)
        {
            StorageLogger.Log("CreateCallSheet", LogVerbosity.Medium);
            StorageLogger.Log(string.Format("  Asset ID: {0}", assetUid), LogVerbosity.Low);
            StorageLogger.Log("  Work Order: " + workOrderNumber, LogVerbosity.Low);

            try
            {
                // The category is looked up by its description. If no "MET/CAL" category exists,
                // nCategoryUID is left null and the call sheet is still created.
                var calCategory = dataContext.Categories.Where(x => x.cDescription == "MET/CAL")
                    .FirstOrDefault();

                // This stays null when the category lookup returns nothing.
                Guid? calCategoryID = calCategory?.nCategoryUID;

                // One timestamp is shared by the open, maintenance, add, update and mobile times,
                // so they match exactly. All of them are in UTC.
                var now = DateTime.UtcNow;

				// make a new callsheet with some default values
				var callsheet = new CallSheet
				{
					nCallSheetUID		= Guid.NewGuid(),
					nGroupUID			= null,
					nAssetUID			= assetUid,
					nTypeUID			= DefaultRecords.GetDefaultTypeUID(),
					nFacilityUID		= DefaultRecords.GetDefaultFacilityUID(),
					nDepartmentUID		= DefaultRecords.GetDefaultFacilityUID(),
					nWorkingFacilityUID	= DefaultRecords.GetDefaultFacilityUID(),
					nOwningLabUID		= DefaultRecords.GetDefaultFacilityUID(),
                    nCategoryUID        = calCategoryID,
					nSubCategoryUID		= null,
					nProcedureUID		= null,
					nTypeProcedureDefaultUID		= null,
					
					//Assigned to the currently logged in user
					nAssignedTechUID	= DefaultRecords.GetDefaultUserUID(),
					nTechnicianUID		= String.IsNullOrEmpty(UserId) ? DefaultRecords.GetDefaultUserUID() : Guid.Parse(UserId),	
					nQCApprovedByUID	= DefaultRecords.GetDefaultUserUID(),
					nReturnedByUID		= DefaultRecords.GetDefaultUserUID(),

					nSubContractorUID			= DefaultRecords.GetDefaultFacilityUID(),
					nJobNumberUID				= null,
					nCalendarUID				= null,
					nInvoiceUID					= null,
					nCallSheetAttributeUID		= null,
					nSubContHours				= 0m,
					nSubContCost				= 0m,
					nSubContLabCost				= 0m,
					nCost						= 0m,
					nAllocated					= 0m,
					nAllocatedParts				= 0m,
					cContactInfo				= null,
					cInitialCondition			= null,
					cServiceReason				= null,
					cCallSheetType				= "Calibration",
					cStickerType				= null,
					cCallSheetStatus			= null,
					cCallSheetNumber			= workOrderNumber,
					cCertificationNumber		= null,
					cInterval					= "0",
					cIntervalUOM				= "None",
					cTemperature				= null,
					cTemperatureUOM				= null,
					cHumidity					= null,
					cHumidityUOM				= null,
					cPressure					= null,
					cPressureUOM				= null,
					cLocation					= null,
					cArea						= null,
					cCertFormat					= null,
					cWorkOrderResults			= null,
					tOpenDate					= now,
					tRequiredDate				= null,
					tDelayDate					= null,
					tMaintDate					= now,
					tMaintNextDate				= now,
					tQCApprovedDate				= null,
					tClosedDate					= null,
					tReturnedDate				= null,
					nQuantity					= 0,
					nPriority					= 0,
					nTechnicianPriority			= 0,
					nRevision					= 0,
					lExpedite					= 0,
					lISOCert					= 0,
					lOnSite						= 0,
					lReturnNoMaint				= 0,
					lSubContracted				= 0,
					lOOT						= 0,
					lClosed						= 0,
					lDelayed					= 0,
					lCancelled					= 0,
					mCallSheetNotes				= null,
					mAccuracyNotes				= null,
					mUncertaintyNotes			= null,
					mSubContractorNotes			= null,
					mOOTNotes					= null,
					mStickerNotes				= null,
					lActive						= -1,
					lDeleted					= 0,
					lApproved					= 0,
					lAdded						= 0,
					nAddFacilityUID				= DefaultRecords.GetDefaultFacilityUID(),
					nAddUserUID					= DefaultRecords.GetDefaultUserUID(),
					tAddTime					= now,
					nUpdateFacilityUID			= DefaultRecords.GetDefaultFacilityUID(),
					nUpdateUserUID				= DefaultRecords.GetDefaultUserUID(),
					tUpdateTime					= now,
					tMobileTime					= now,
					tSystemUpdateTime			= null,
					nImportUID					= null,
				};

                // add it to the strong dataset
                dataContext.AddToCallSheets(callsheet);

                // return it
                return callsheet;
            }
            catch (Exception exc)
            {
                LogException(exc, "CreateCallSheet");
                throw;
            }
        }

        /// <summary>
        /// Create extra fields for the call sheet
        /// </summary>
        /// <param name="nCallSheetUID"></param>
        /// <returns></returns>
        private CallSheetEx CreateCallSheetEx(Guid nCallSheetUID)
        {
            StorageLogger.Log("CreateCallSheetEx", LogVerbosity.Medium);
            StorageLogger.Log(string.Format("  Work Order: {0}", nCallSheetUID), LogVerbosity.Low);

            try
            {
                var now = DateTime.UtcNow;

                var callSheetEx = new CallSheetEx
                {
                    nCallSheetExUID		= Guid.NewGuid(),
                    nCallSheetUID		= nCallSheetUID,

                    lActive				= -1,
					lDeleted			= 0,
					lApproved			= 0,
					lAdded				= 0,
					nAddFacilityUID		= DefaultRecords.GetDefaultFacilityUID(),
					nAddUserUID			= DefaultRecords.GetDefaultUserUID(),
					tAddTime			= now,
					nUpdateFacilityUID	= DefaultRecords.GetDefaultFacilityUID(),
					nUpdateUserUID		= DefaultRecords.GetDefaultUserUID(),
					tUpdateTime			= now,
					tMobileTime			= now,
					tSystemUpdateTime	= null,
					nImportUID			= null,
                };

                // add it
                dataContext.AddToCallSheetExes(callSheetEx);

                // return it
                return callSheetEx;
            }
            catch (Exception exc)
            {
                LogException(exc, "CreateCallSheetEx");
                throw;
            }
        }

        private CallSheetResult CreateCallSheetResult(Guid nCallSheetUID)
        {
            StorageLogger.Log("CreateCallSheetResult", LogVerbosity.Medium);
            StorageLogger.Log(string.Format("  Work Order: {0}", nCallSheetUID), LogVerbosity.Low);

            try
			{
				var now = DateTime.UtcNow;

				// tStartTime reads the clock separately, so it can differ slightly from the add
				// and update times taken from now.
				var callSheetResult = new CallSheetResult
				{
					nCallSheetResultUID		= Guid.NewGuid(),
					nCallSheetUID			= nCallSheetUID,
					cDescription			= "MET/CAL Results",
					cCallSheetResultType	= "pending",
					tStartTime				= DateTime.UtcNow,

					lActive					= -1,
					lDeleted				= 0,
					lApproved				= 0,
					lAdded					= 0,
					nAddFacilityUID			= DefaultRecords.GetDefaultFacilityUID(),
					nAddUserUID				= DefaultRecords.GetDefaultUserUID(),
					tAddTime				= now,
					nUpdateFacilityUID		= DefaultRecords.GetDefaultFacilityUID(),
					nUpdateUserUID			= DefaultRecords.GetDefaultUserUID(),
					tUpdateTime				= now,
					tMobileTime				= now,
					tSystemUpdateTime		= null,
					nImportUID				= null,
				};

                // add it
                dataContext.AddToCallSheetResults(callSheetResult);

                // return it
                return callSheetResult;
            }
            catch (Exception exc)
            {
                LogException(exc, "CreateCallSheetResult");
                throw;
            }
        }


        private CallSheetResultEx CreateCallSheetResultEx(Guid nCallSheetResultUID)
        {
            StorageLogger.Log("CreateCallSheetResultEx", LogVerbosity.Medium);
            StorageLogger.Log(string.Format("  Result: {0}", nCallSheetResultUID), LogVerbosity.Low);

            try
			{
				var now = DateTime.UtcNow;

				// When no group run is set, cField050 is stored as an empty string, never null.
				var result = new CallSheetResultEx
				{
					nCallSheetResultExUID	= Guid.NewGuid(),
					nCallSheetResultUID		= nCallSheetResultUID,
					cField050				= _groupRunUID ?? "",

					lActive					= -1,
					lDeleted				= 0,
					lApproved				= 0,
					lAdded					= 0,
					nAddFacilityUID			= DefaultRecords.GetDefaultFacilityUID(),
					nAddUserUID				= DefaultRecords.GetDefaultUserUID(),
					tAddTime				= now,
					nUpdateFacilityUID		= DefaultRecords.GetDefaultFacilityUID(),
					nUpdateUserUID			= DefaultRecords.GetDefaultUserUID(),
					tUpdateTime				= now,
					tMobileTime				= now,
					tSystemUpdateTime		= null,
					nImportUID				= null,
				};

                // add it
                dataContext.AddToCallSheetResultExes(result);

                // return it
                return result;
            }
            catch (Exception exc)
            {
                LogException(exc, "CreateCallSheetResultEx");
                throw;
            }
        }


        private CallSheetStandardLink CreateCallSheetStandardLink(Guid nCallSheetUID, Guid nAssetUID)
        {
            StorageLogger.Log("CreateCallSheetStandardLink", LogVerbosity.Medium);
            StorageLogger.Log(string.Format("  Work Order: {0}", nCallSheetUID), LogVerbosity.Low);
            StorageLogger.Log(string.Format("  Asset: {0}", nAssetUID), LogVerbosity.Low);

            try
            {
                var now = DateTime.UtcNow;

				var link = new CallSheetStandardLink
				{
					nCallSheetStandardLinkUID	= Guid.NewGuid(),
					nAssetUID					= nAssetUID,
					nCallSheetUID				= nCallSheetUID,
					lActive						= -1,
					lDeleted					= 0,
					lApproved					= 0,
					lAdded						= 0,
					nAddFacilityUID				= DefaultRecords.GetDefaultFacilityUID(),
					nAddUserUID					= DefaultRecords.GetDefaultUserUID(),
					tAddTime					= now,
					nUpdateFacilityUID			= DefaultRecords.GetDefaultFacilityUID(),
					nUpdateUserUID				= DefaultRecords.GetDefaultUserUID(),
					tUpdateTime					= now,
					tMobileTime					= now,
					tSystemUpdateTime			= null,
					nImportUID					= null,
				};

                // add it
                dataContext.AddToCallSheetStandardLinks(link);

                // return it
                return link;
            }
            catch (Exception exc)
            {
                LogException(exc, "CreateCallSheetStandardLink");
                throw;
            }
        }


        private CallSheetResultStandardLink CreateCallSheetResultStandardLink(Guid nCallSheetResultUID,
                                                                              Guid nCallSheetStandardLinkUID)
        {
            StorageLogger.Log("CreateCallSheetResultStandardLink", LogVerbosity.Medium);
            StorageLogger.Log(string.Format("  Work Order Result: {0}", nCallSheetResultUID), LogVerbosity.Low);
            StorageLogger.Log(string.Format("  Work Order Standard Link: {0}", nCallSheetStandardLinkUID), LogVerbosity.Low);

            try
            {
                var now = DateTime.UtcNow;

				var resultLink = new CallSheetResultStandardLink
				{
					nCallSheetResultStandardLinkUID	= Guid.NewGuid(),
					nCallSheetResultUID				= nCallSheetResultUID,
					nCallSheetStandardLinkUID		= nCallSheetStandardLinkUID,
					lActive							= -1,
					lDeleted						= 0,
					lApproved						= 0,
					lAdded							= 0,
					nAddFacilityUID					= DefaultRecords.GetDefaultFacilityUID(),
					nAddUserUID						= DefaultRecords.GetDefaultUserUID(),
					tAddTime						= now,
					nUpdateFacilityUID				= DefaultRecords.GetDefaultFacilityUID(),
					nUpdateUserUID					= DefaultRecords.GetDefaultUserUID(),
					tUpdateTime						= now,
					tMobileTime						= now,
					tSystemUpdateTime				= null,
					nImportUID						= null,
				};

                // add it
                dataContext.AddToCallSheetResultStandardLinks(resultLink);

                // return it
                return resultLink;
            }
            catch (Exception exc)
            {
                LogException(exc, "CreateCallSheetResultStandardLink");
                throw;
            }
        }


        /// <summary>
        /// Add a AssetService to the DB.  The returned AssetService won't have an activity,
        /// operation, or standards.  This function should only be used during run routines.
        /// </summary>
        /// <param name="nAssetUID">Guid of the asset being service is for</param>
        /// <returns>The new asset service</returns>
        private AssetService CreateAssetService(Guid nAssetUID)
        {
            StorageLogger.Log("CreateAssetService", LogVerbosity.Medium);
            StorageLogger.Log(string.Format("  Asset: {0}", nAssetUID), LogVerbosity.Low);

            try
            {
                var now = DateTime.UtcNow;

                // make a new AssetService with some default values
                var assetservice = new AssetService
                {
                    nAssetServiceUID    = Guid.NewGuid(),
                    nAssetUID           = nAssetUID,
                    // Hard coded DB uid value for Calibration Service Type.
                    nServiceTypeUID     = new Guid("DD793896-F451-4A7A-81F3-49E0791224E1"),
                    cInterval           = null,
                    cIntervalUOM        = null,

                    lActive				= -1,
					lDeleted			= 0,
					lApproved			= 0,
					lAdded				= 0,
					nAddFacilityUID		= DefaultRecords.GetDefaultFacilityUID(),
					nAddUserUID			= DefaultRecords.GetDefaultUserUID(),
					tAddTime			= now,
					nUpdateFacilityUID	= DefaultRecords.GetDefaultFacilityUID(),
					nUpdateUserUID		= DefaultRecords.GetDefaultUserUID(),
					tUpdateTime			= now,
					tMobileTime			= now,
					tSystemUpdateTime	= null,
					nImportUID			= null,
                };

                // add it to the strong dataset
                dataContext.AddToAssetServices(assetservice);

                // return it
                return assetservice;
            }
            catch (Exception exc)
            {
                LogException(exc, "CreateAssetService");
                throw;
            }
        }

        /// <summary>
        /// Barcode and ID are both set to the scanned value. Serial and model start empty, not
        /// null.
        /// </summary>
        private Asset CreateAsset(string barcode)
        {
            StorageLogger.Log("CreateAsset", LogVerbosity.Medium);
            StorageLogger.Log("  Barcode: " + barcode, LogVerbosity.Low);

            try
            {
                var now = DateTime.UtcNow;

                // make a new assets with some default values
                var asset = new Asset
                {
	    			nAssetUID			    = Guid.NewGuid(),
					nFacilityUID		    = DefaultRecords.GetDefaultFacilityUID(),
					nDepartmentUID		    = DefaultRecords.GetDefaultFacilityUID(),
					nTypeUID			    = DefaultRecords.GetDefaultTypeUID(),
					nManufacturerUID		= DefaultRecords.GetDefaultFacilityUID(),
					nMaintenanceFacUID		= DefaultRecords.GetDefaultFacilityUID(),
					nAssignedFacUID		    = DefaultRecords.GetDefaultFacilityUID(),
					nAuthorizedFacUID		= DefaultRecords.GetDefaultFacilityUID(),
					cBarcode			    = barcode,
					cID			            = barcode,
					cSerialNumber			= string.Empty,
					cModelNumber			= string.Empty,
					lActive				    = -1,
					lDeleted			    = 0,
					lApproved			    = 0,
					lAdded				    = 0,
					nAddFacilityUID		    = DefaultRecords.GetDefaultFacilityUID(),
					nAddUserUID			    = DefaultRecords.GetDefaultUserUID(),
					tAddTime			    = now,
					nUpdateFacilityUID		= DefaultRecords.GetDefaultFacilityUID(),
					nUpdateUserUID			= DefaultRecords.GetDefaultUserUID(),
					tUpdateTime			    = now,
					tMobileTime			    = now,
					tSystemUpdateTime		= null,
					nImportUID			    = null,
                };

                // The asset is only queued in the context here, and nothing reaches the server
                // until SaveChanges is called.
                dataContext.AddToAssets(asset);

                return asset;
            }
            catch (Exception exc)
            {
                LogException(exc, "CreateAsset");
                throw;
            }
        }

        private string GetPromptBlob()
        {
            StorageLogger.Log("GetPromptBlob", LogVerbosity.Medium);

            try
            {
                // The result is a JSON array holding the prompts that are present, in
                // pre-then-post order. For example, if only postPromptJson is set, the array has
                // one element; if both are set, it has two with pre first. When neither is
                // present, null is returned instead of an empty array.
                if (prePromptJson == null && postPromptJson == null)
                {
                    return null;
                }
                else if (prePromptJson == null)
                {
                    JArray arr = new JArray();
                    arr.Add(postPromptJson);

                    return arr.ToString();
                }
                else if (postPromptJson != null)
                {
                    JArray arr = new JArray();
                    arr.Add(prePromptJson);
                    arr.Add(postPromptJson);

                    return arr.ToString();
                }
                else
                {
                    JArray arr = new JArray();
                    arr.Add(prePromptJson);

                    return arr.ToString();
                }
            }
            catch (Exception exc)
            {
                LogException(exc, "GetPromptBlob");
                throw;
            }
        }

        private Labor CreateLabor(Guid nCallSheetUID)
        {
            StorageLogger.Log("CreateLabor", LogVerbosity.Medium);
            StorageLogger.Log(string.Format("  Work Order: {0}", nCallSheetUID), LogVerbosity.Low);

            try
            {
                var now = DateTime.UtcNow;

                var labor = new Labor
                {
					nLaborUID					= Guid.NewGuid(),
					nCallSheetUID				= nCallSheetUID,
					lActive						= -1,
					lDeleted					= 0,
					lApproved					= 0,
					lAdded						= 0,
					nAddFacilityUID				= DefaultRecords.GetDefaultFacilityUID(),
					nAddUserUID					= DefaultRecords.GetDefaultUserUID(),
					tAddTime					= now,
					nUpdateFacilityUID			= DefaultRecords.GetDefaultFacilityUID(),
					nUpdateUserUID				= DefaultRecords.GetDefaultUserUID(),
					tUpdateTime					= now,
					tMobileTime					= now,
					tSystemUpdateTime			= null,
					nImportUID					= null,
                };
                // add it
                dataContext.AddToLabors(labor);

                // return it
                return labor;
            }
            catch (Exception exc)
            {
                LogException(exc, "CreateLabor");
                throw;
            }
        }

        private static string CleanFileName(string fileName)
        {
            // Each character the file system disallows is replaced with "-". For example, "A/B:C"
            // becomes "A-B-C" on Windows. A null fileName throws.
            return Path.GetInvalidFileNameChars().Aggregate(fileName, (current, c) => current
                                                                    .Replace(c.ToString(), "-"));
        }

        /// <summary>
        /// Get the calibration asset service of an asset
        /// </summary>
        /// <param name="uid">The uid of the asset to get the asset service for</param>
        /// <returns>The asset service.  Returns null if none is found</returns>
        internal AssetService GetLatestCalibration(Guid uid)
        {
            StorageLogger.Log("GetLatestCalibration", LogVerbosity.Medium);
            StorageLogger.Log(string.Format("  ID: {0}", uid), LogVerbosity.Low);

            try
            {
				// FirstOrDefault is taken with no ordering, so when several active calibration
				// services exist for the asset, which one is returned depends on the server. Any
				// query failure is logged and reported as "none found" (null), so a caller cannot
				// tell an outage from a missing record.
				return dataContext.AssetServices
						.Where(ass => ass.ServiceType.cServiceType == CALIBRATION &&
									  ass.ServiceType.lDeleted == 0 &&
									  ass.ServiceType.lActive != 0 &&
									  ass.lDeleted == 0 &&
									  ass.lActive != 0 &&
									  ass.nAssetUID == uid)
						.FirstOrDefault();
            }
            catch (Exception exc)
            {
                LogException(exc, "GetLatestCalibration");
                return null;
            }
        }


        /// <summary>
        /// This always reports true whatever number is passed. It logs under the
        /// GetLatestCalibration name.
        /// </summary>
        public bool AssetInCal(string number)
        {
            StorageLogger.Log("GetLatestCalibration", LogVerbosity.Medium);
            StorageLogger.Log("  Asset: " + number, LogVerbosity.Low);

            return true;
        }


        /// <summary>
        /// Set calibration interval and unit of measurement
        /// </summary>
        /// <param name="asset">The ConAsset with calibration to update</param>
        /// <param name="showDialog">True to show the UI, false to use the given interval and unit.
        /// If the dialog is suppressed and no interval/unit is provided then the function will return
        /// without doing anything</param>
        /// <param name="alwaysShowDialog">True to always show the dialog.
        /// Ignored if showDialog is false</param>
        /// <param name="newInterval">Number of iterations before calibration needed if not showing
        /// dialog.  Ignored if showDiaglog is true</param>
        /// <param name="newUnit">Days, weeks, months, or uses
        /// if not showing dialog.  Ignored if showDialog is true</param>
        /// <returns>True if the calibration was made.  False otherwise</returns>
        private bool SetCalInterval(ConAsset asset, bool showDialog, bool alwaysShowDialog = false,
                string newInterval = null, string newUnit = null)
        {
            StorageLogger.Log("SetcalInterval", LogVerbosity.Medium);
            StorageLogger.Log("  Asset: " + asset.Model + " " + asset.SerialNumber + " " + asset.Manufacturer,
                                LogVerbosity.Low);
            StorageLogger.Log(string.Format("  showDialog: {0}", showDialog), LogVerbosity.Low);
            StorageLogger.Log(string.Format("  alwaysShowDialog: {0}", alwaysShowDialog), LogVerbosity.Low);
            StorageLogger.Log("  newInterval: " + newInterval, LogVerbosity.Low);
            StorageLogger.Log("  newUnit: " + newUnit, LogVerbosity.Low);

			try
			{
				// get it's current values from the database
				var mtcAsset = GetLatestCalibration(asset.MtcAsset.nAssetUID);

				// quit if we're not showing the dialog and we don't have the needed info
				if (!showDialog)
				{
					// Without the dialog, both an interval and a unit must be supplied. Otherwise
					// there is nothing to create or update the record from.
					if (String.IsNullOrWhiteSpace(newInterval) ||
						String.IsNullOrWhiteSpace(newUnit))
					{
						return false;
					}
				}

				// we'll track if changes wheer made
				bool didChange = false;

				// if the dialog is suppressed
				if (!showDialog)
				{
					// and there's no asset
					if (mtcAsset == null)
					{
						// make one
						mtcAsset = CreateAssetService(asset.MtcAsset.nAssetUID);

						// link it
						dataContext.SetLink(mtcAsset, "Asset", asset.MtcAsset);
					}

					// update it
					mtcAsset.cInterval = newInterval;
					// Blank values never reach here, because the earlier check returns first.
					mtcAsset.cIntervalUOM = newUnit;

					didChange = true;
				}
				// otherwise the dialog is shown and we're not forcing it to only be shown when needed
				else if (alwaysShowDialog || mtcAsset == null ||
					String.IsNullOrWhiteSpace(mtcAsset.cInterval) ||
					String.IsNullOrWhiteSpace(mtcAsset.cIntervalUOM))
				{
					// make the dialog
					var dialog = new AssetInfoDialog
					{
						AssetNumber = asset.MtcAsset.cBarcode
					};

					// if there's a current interval and unit, default them; each is prefilled when it is set
					if (mtcAsset != null && !String.IsNullOrWhiteSpace(mtcAsset.cIntervalUOM))
					{
						dialog.IntervalUnit = mtcAsset.cIntervalUOM;
					}
					if (mtcAsset != null && !String.IsNullOrWhiteSpace(mtcAsset.cInterval))
					{
						dialog.IntervalValue = mtcAsset.cInterval;
					}

					var dialogResult = dialog.ShowDialog();

					// A null result is not treated as a cancel. Only an explicit false aborts, and
					// in that case nothing is created or saved.
					if (dialogResult.HasValue && (dialogResult == false))
					{
						return false;
					}

					if (mtcAsset == null)
					{
						// make one
						mtcAsset = CreateAssetService(asset.MtcAsset.nAssetUID);

						// link it
						dataContext.SetLink(mtcAsset, "Asset", asset.MtcAsset);
					}

					// update it
					mtcAsset.cInterval = dialog.IntervalValue;
					// The stored unit comes from the Tag of the selected dialog item. It can be
					// the one-letter or long form, and the switch below accepts either.
					mtcAsset.cIntervalUOM = dialog.Selection.Tag.ToString();

					didChange = true;
				}

				// save
				if (didChange)
				{
					// Only this timestamp is refreshed on update. tMobileTime and the update user
					// keep their creation values.
					mtcAsset.tUpdateTime = DateTime.UtcNow;
					dataContext.UpdateObject(mtcAsset);
					// UpdateObject is called on newly added records too, and a single SaveChanges
					// sends both the insert and the link to the server.
					SaveChanges("AssetService Updated");
				}

                // The interval unit is either stored as its one letter form ('d', 'w', 'm', 'u', 'n')
                // or in its long form ('Days', 'Weeks', 'Months', 'Uses', 'None'); map both to the one letter form.
                string dumIntervalId;
                // mtcAsset is never null here when showDialog is false, because that path either
                // returns early or creates one. When the dialog path is skipped because the stored
                // interval and unit are both filled in, the existing record is used. The unit is
                // lowered before matching, so "Days", "DAYS" and "d" all map to "d". If
                // cIntervalUOM is null, ToLower throws and the catch below logs and rethrows.
                switch (mtcAsset.cIntervalUOM.ToLower())
                {
                    case "d":
                    case "w":
                    case "m":
                    case "u":
                    case "n":
                        dumIntervalId = mtcAsset.cIntervalUOM.ToLower();
                        break;

                    //Long form
                    case "days":    dumIntervalId = "d"; break;
                    case "weeks":   dumIntervalId = "w"; break;
                    case "months":  dumIntervalId = "m"; break;
                    case "uses":    dumIntervalId = "u"; break;
                    case "none":    dumIntervalId = "n"; break;
                    // Any unit outside the ten accepted spellings gives null, and the method then
                    // returns false without touching the ConAsset. The database has already been
                    // saved at this point if didChange was set.
                    default:        dumIntervalId = null; break; //Failure case

                }
                // if we didn't do anything and there isn't a valid value then there's nothing to do
                if (dumIntervalId == null || string.IsNullOrEmpty(mtcAsset.cInterval))
                {
                    return false;
                }

                // set the values in the Con asset
                asset.RecallInterval = Convert.ToInt32(mtcAsset.cInterval);
                // Convert.ToInt32 on a non-numeric interval such as "6.5" or "six" throws a
                // FormatException, and the catch below logs and rethrows it. For example, an
                // interval of "12" with unit "Months" leaves RecallInterval at 12 and
                // RecallIntervalUnits at "m".
                asset.RecallIntervalUnits = dumIntervalId;

                return true;
            }
            catch (Exception exc)
            {
                LogException(exc, "SetCalInterval");
                throw;
            }
        }

        public Asset GetAssetFromContext(Guid nAssetUID)
        {
            StorageLogger.Log("GetAssetFromContext", LogVerbosity.Medium);
            StorageLogger.Log(string.Format("  ID: {0}", nAssetUID), LogVerbosity.Low);

            try
            {
                // Only active, non-deleted assets are returned. A matching deleted or inactive
                // record yields null.
                return (dataContext.Assets
                                .Where(x => x.nAssetUID == nAssetUID && x.lDeleted == 0 && x.lActive != 0))
                                .FirstOrDefault();
            }
            catch (Exception exc)
            {
                LogException(exc, "GetAssetFromContext");
                throw;
            }
        }


        public CallSheet GetCallSheet(Guid callSheetUID)
        {
            StorageLogger.Log("GetCallSheet", LogVerbosity.Medium);
            StorageLogger.Log(string.Format("  ID: {0}", callSheetUID), LogVerbosity.Low);

            try
            {
                // Inactive or deleted call sheets are filtered out, so a UID that exists only in
                // that state gives null.
                var callsheets = dataContext.CallSheets.Where(c => c.nCallSheetUID == callSheetUID &&
                                                                c.lDeleted == 0 && c.lActive != 0);

                return callsheets.FirstOrDefault();
            }
            catch (Exception exc)
            {
                LogException(exc, "GetCallSheet");
                throw;
            }
        }
    }
}
