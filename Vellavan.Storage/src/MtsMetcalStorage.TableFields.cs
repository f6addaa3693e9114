/*
 * Turns a "table.field" reference plus a call-sheet GUID string into display text, and picks call
 * sheets for a barcode by date order. GetCallSheetFieldAsString loads the active, non-deleted call
 * sheet first. It then returns the field as text: strings unchanged, flags as Y/N, numbers via
 * Convert.ToString and dates via DateTimeHelper. GUID columns are resolved through a second query
 * to a user, facility, procedure or job-number name. GetnCallSheetUIDStrFromAssetcBarcode returns
 * a call sheet's GUID as text, a form that Guid.TryParse in the field lookup accepts.
 * ConvertFlagToYN serves the flag cases, and GetTable maps numeric field ids to table names.
 */
using System;
using System.Data.Services.Client;
using System.Linq;
using Selmetra.Calibration.Metcal.Helpers;
using Metcal.Storage;
using Vellavan.Client;


namespace Vellavan.Storage
{
	public partial class MtsMetcalStorage : IMetcalStorage, IPromptStorage, IDisposable
	{
		/// <summary>
		/// Matching ignores case because the whole reference is lowercased before splitting, so
		/// every field case label below must stay lowercase or it can never match. Every path that
		/// finds no value returns string.Empty, and so does every exception. Callers can tell "no
		/// value" from "error" only through the log.
		/// </summary>
		public string GetCallSheetFieldAsString(string cCallSheetUID, string tableAndField)
		{
			StorageLogger.Log("GetCallSheetFieldAsString", LogVerbosity.Debug);
			StorageLogger.Log("  Work Order: " + cCallSheetUID, LogVerbosity.Verbose);
			StorageLogger.Log("  Table/Field: " + tableAndField, LogVerbosity.Verbose);
			// Break it apart into the table and the field
			string[] parts = tableAndField.ToLower().Split('.');
			// Check we've got 2 things (assuming we have table.field)
			if (parts.Length != 2)
			{
				// Split on '.' gives "a.b.c" three parts and "CallSheets" one part, and both are
				// rejected here. "CallSheets." gives two parts with an empty field, which passes
				// this check and later reaches the field switch's default.
				StorageLogger.Log("Invalid table/field reference - expected <table>.<field>", LogVerbosity.Debug);
				return string.Empty;
			}
			// Everything after the format check runs inside this try, so a failed query or
			// conversion is logged by LogException and ends in the shared string.Empty return
			// instead of propagating.
			try
			{
				// Now work on getting the fields
				bool lookForUserInfo = false;
				// These flags let CallSheets foreign-key fields defer their work: the case only
				// records which lookup is needed and breaks. The matching block after both table
				// branches switches on field again to pick the GUID and run the second query. Only
				// the CallSheets branch sets them.
				bool lookForFacilityInfo = false;
				bool lookForProcedureInfo = false;
				bool lookForJobNumberInfo = false;
				string table = parts[0];
				string field = parts[1];
				StorageLogger.Log("Table: " + table + "  Field: " + field, LogVerbosity.Verbose);

				// The parsed GUID is reused for the CallSheets query and the CallSheetEx query;
				// unparseable text returns before any query runs.
				Guid nCallSheetUID;
				if (!Guid.TryParse(cCallSheetUID, out nCallSheetUID))
				{
					StorageLogger.Log("Invalid CallSheetUID!", LogVerbosity.Debug);
					return string.Empty;
				}

				// The call sheet is loaded before the table is checked, even for CallSheetEx
				// references. The lookup blocks read their GUIDs from it, and an extended value is
				// returned only when an active (any non-zero lActive), non-deleted call sheet with
				// this id exists.
				var callSheetQuery = (from css in dataContext.CallSheets
									  where css.nCallSheetUID == nCallSheetUID && css.lDeleted == 0 && css.lActive != 0
									  select css);

				// FirstOrDefault runs the query and takes the first matching row; no ordering is
				// applied.
				Vellavan.Client.CallSheet currentCalSheet = callSheetQuery.FirstOrDefault();

				if (currentCalSheet == null)
				{
					return string.Empty;
				}

				// table is already lowercase, so the case-insensitive comparison is what lets it
				// match the mixed-case literal; the same holds for "CallSheetEx" below.
				if (table.Equals("CallSheets", StringComparison.OrdinalIgnoreCase))
				{
					// Handle CallSheet table
					switch (field)
					{
						// Text fields first we don't do anything fancy
						case "ccallsheetnumber": return currentCalSheet.cCallSheetNumber ?? string.Empty;
						case "ccallsheetstatus": return currentCalSheet.cCallSheetStatus ?? string.Empty;
						case "ccallsheettype": return currentCalSheet.cCallSheetType ?? string.Empty;
						case "carea": return currentCalSheet.cArea ?? string.Empty;
						case "ccertformat": return currentCalSheet.cCertFormat ?? string.Empty;
						case "ccertificationnumber": return currentCalSheet.cCertificationNumber ?? string.Empty;
						case "ccontactinfo": return currentCalSheet.cContactInfo ?? string.Empty;
						case "chumidity": return currentCalSheet.cHumidity ?? string.Empty;
						case "chumidityuom": return currentCalSheet.cHumidityUOM ?? string.Empty;
						case "cinitialcondition": return currentCalSheet.cInitialCondition ?? string.Empty;
						case "cinterval": return currentCalSheet.cInterval ?? string.Empty;
						case "cintervaluom": return currentCalSheet.cIntervalUOM ?? string.Empty;
						case "clocation": return currentCalSheet.cLocation ?? string.Empty;
						case "cpressure": return currentCalSheet.cPressure ?? string.Empty;
						case "cpressureuom": return currentCalSheet.cPressureUOM ?? string.Empty;
						case "creturnedto": return currentCalSheet.cReturnedTo ?? string.Empty;
						case "cservicereason": return currentCalSheet.cServiceReason ?? string.Empty;
						case "cstickertype": return currentCalSheet.cStickerType ?? string.Empty;
						case "ctemperature": return currentCalSheet.cTemperature ?? string.Empty;
						case "ctemperatureuom": return currentCalSheet.cTemperatureUOM ?? string.Empty;
						case "cworkorderresults": return currentCalSheet.cWorkOrderResults ?? string.Empty;
						// Flags, we stick in as Y/N (i.e. 1 = Y, 0 = N, <null> = N)
						case "lcancelled": return currentCalSheet.lCancelled == null ? "N" : ConvertFlagToYN(currentCalSheet.lCancelled);
						// Null flags become "N" here, and ConvertFlagToYN also maps null to "N"
						// for the two optional flags that skip the check. So every CallSheets flag
						// yields "Y" or "N", never empty; e.g. lClosed = 1 gives "Y", and 0 or
						// null gives "N".
						case "lclosed": return currentCalSheet.lClosed == null ? "N" : ConvertFlagToYN(currentCalSheet.lClosed);
						case "ldelayed": return currentCalSheet.lDelayed == null ? "N" : ConvertFlagToYN(currentCalSheet.lDelayed);
						case "lexpedite": return currentCalSheet.lExpedite == null ? "N" : ConvertFlagToYN(currentCalSheet.lExpedite);
						case "lisocert": return currentCalSheet.lISOCert == null ? "N" : ConvertFlagToYN(currentCalSheet.lISOCert);
						case "lonsite": return currentCalSheet.lOnSite == null ? "N" : ConvertFlagToYN(currentCalSheet.lOnSite);
						case "loot": return currentCalSheet.lOOT == null ? "N" : ConvertFlagToYN(currentCalSheet.lOOT);
						case "loptional1": return ConvertFlagToYN(currentCalSheet.lOptional1);
						case "loptional2": return ConvertFlagToYN(currentCalSheet.lOptional2);
						case "lreturnnomaint": return currentCalSheet.lReturnNoMaint == null ? "N" : ConvertFlagToYN(currentCalSheet.lReturnNoMaint);
						case "lsubcontracted": return currentCalSheet.lSubContracted == null ? "N" : ConvertFlagToYN(currentCalSheet.lSubContracted);
						// Some special cases that need additional lookups
						case "naddfacilityuid":
						// These seven facility fields and the six user fields after them return
						// nothing yet: they set a flag and break, and the name is fetched once the
						// switch ends.
						case "ndepartmentuid":
						case "nfacilityuid":
						case "nowninglabuid":
						case "nsubcontractoruid":
						case "nupdatefacilityuid":
						case "nworkingfacilityuid":
							lookForFacilityInfo = true;
							break;
						case "nadduseruid":
						case "nassignedtechuid":
						case "nqcapprovedbyuid":
						case "nreturnedbyuid":
						case "ntechnicianuid":
						case "nupdateuseruid":
							lookForUserInfo = true;
							break;
						// Numbers just get cast to strings - make sure Guids are handled differently
						case "nallocated": return currentCalSheet.nAllocated == null ? string.Empty : Convert.ToString(currentCalSheet.nAllocated);
						// Numbers go through Convert.ToString, which formats with the current
						// culture, so a fractional value can show a comma or a point depending on
						// the thread's culture. A null gives string.Empty rather than "0".
						case "nallocatedparts": return currentCalSheet.nAllocatedParts == null ? string.Empty : Convert.ToString(currentCalSheet.nAllocatedParts);
						case "ncost": return currentCalSheet.nCost == null ? string.Empty : Convert.ToString(currentCalSheet.nCost);
						// Like nprocedureuid below, the job-number GUID is not returned directly;
						// the lookup block after the switch turns it into the job order number.
						case "njobnumberuid":
							lookForJobNumberInfo = true;
							break;
						case "npriority": return currentCalSheet.nPriority == null ? string.Empty : Convert.ToString(currentCalSheet.nPriority);
						case "nprocedureuid":
							lookForProcedureInfo = true;
						
							break;
						case "nquantity": return currentCalSheet.nQuantity == null ? string.Empty : Convert.ToString(currentCalSheet.nQuantity);
						case "nrevision": return currentCalSheet.nRevision == null ? string.Empty : Convert.ToString(currentCalSheet.nRevision);
						case "nsubcontcost": return currentCalSheet.nSubContCost == null ? string.Empty : Convert.ToString(currentCalSheet.nSubContCost);
						case "nsubconthours": return currentCalSheet.nSubContHours == null ? string.Empty : Convert.ToString(currentCalSheet.nSubContHours);
						case "nsubcontlabcost": return currentCalSheet.nSubContLabCost == null ? string.Empty : Convert.ToString(currentCalSheet.nSubContLabCost);
						case "ntechnicianpriority": return currentCalSheet.nTechnicianPriority == null ? string.Empty : Convert.ToString(currentCalSheet.nTechnicianPriority);
						// Dates need to consistently formatted Note: we don't log the value since it bloats the log
						case "tqcapproveddate": return DateTimeHelper.GetDateAsString(currentCalSheet.tQCApprovedDate);
						// The first six dates use GetDateAsString and the last four use
						// GetDateTimeAsString; moving a field between the two changes its output
						// format.
						case "tcloseddate": return DateTimeHelper.GetDateAsString(currentCalSheet.tClosedDate);
						case "treturneddate": return DateTimeHelper.GetDateAsString(currentCalSheet.tReturnedDate);
						case "topendate": return DateTimeHelper.GetDateAsString(currentCalSheet.tOpenDate);
						case "trequireddate": return DateTimeHelper.GetDateAsString(currentCalSheet.tRequiredDate);
						case "tdelaydate": return DateTimeHelper.GetDateAsString(currentCalSheet.tDelayDate);
						case "tmaintdate": return DateTimeHelper.GetDateTimeAsString(currentCalSheet.tMaintDate);
						case "tmaintnextdate": return DateTimeHelper.GetDateTimeAsString(currentCalSheet.tMaintNextDate);
						// tAddTime is cast to DateTime? so it is passed to the same helper call as
						// the nullable dates.
						case "taddtime": return DateTimeHelper.GetDateTimeAsString((DateTime?)currentCalSheet.tAddTime);
						case "tupdatetime": return DateTimeHelper.GetDateTimeAsString(currentCalSheet.tUpdateTime);
						// Blowout
						default:
							// An unknown field sets no lookup flag, so control skips every lookup
							// block and reaches the final string.Empty return.
							StorageLogger.Log("Field not supported!", LogVerbosity.Debug);
							break;
					}
				}
				else if (table.Equals("CallSheetEx", StringComparison.OrdinalIgnoreCase))
				{
					// Handle CallSheet Extended fields
					Vellavan.Client.CallSheetEx currentCalSheetEx = (from cex in dataContext.CallSheetEx
																 where cex.nCallSheetUID == nCallSheetUID
																	   && cex.lDeleted == 0
																	   && cex.lActive != 0
																 select cex).FirstOrDefault();
					// A call sheet that exists but has no active, non-deleted CallSheetEx row
					// gives string.Empty for every extended field.
					if (currentCalSheetEx == null)
					{
						return string.Empty;
					}
					// Handle all the fields
					switch (field)
					{
						// Text fields, returned as is
						case "cfield1": return currentCalSheetEx.cField1 ?? string.Empty;
						case "cfield2": return currentCalSheetEx.cField2 ?? string.Empty;
						case "cfield3": return currentCalSheetEx.cField3 ?? string.Empty;
						case "cfield4": return currentCalSheetEx.cField4 ?? string.Empty;
						case "cfield5": return currentCalSheetEx.cField5 ?? string.Empty;
						case "cfield6": return currentCalSheetEx.cField6 ?? string.Empty;
						case "cfield7": return currentCalSheetEx.cField7 ?? string.Empty;
						case "cfield8": return currentCalSheetEx.cField8 ?? string.Empty;
						case "cfield9": return currentCalSheetEx.cField9 ?? string.Empty;
						case "cfield10": return currentCalSheetEx.cField10 ?? string.Empty;
						case "cfield11": return currentCalSheetEx.cField11 ?? string.Empty;
						case "cfield12": return currentCalSheetEx.cField12 ?? string.Empty;
						case "cfield13": return currentCalSheetEx.cField13 ?? string.Empty;
						case "cfield14": return currentCalSheetEx.cField14 ?? string.Empty;
						case "cfield15": return currentCalSheetEx.cField15 ?? string.Empty;
						case "cfield16": return currentCalSheetEx.cField16 ?? string.Empty;
						case "cfield17": return currentCalSheetEx.cField17 ?? string.Empty;
						case "cfield18": return currentCalSheetEx.cField18 ?? string.Empty;
						case "cfield19": return currentCalSheetEx.cField19 ?? string.Empty;
						case "cfield20": return currentCalSheetEx.cField20 ?? string.Empty;
						case "cfield21": return currentCalSheetEx.cField21 ?? string.Empty;
						case "cfield22": return currentCalSheetEx.cField22 ?? string.Empty;
						case "cfield23": return currentCalSheetEx.cField23 ?? string.Empty;
						case "cfield24": return currentCalSheetEx.cField24 ?? string.Empty;
						case "cfield25": return currentCalSheetEx.cField25 ?? string.Empty;
						case "cfield26": return currentCalSheetEx.cField26 ?? string.Empty;
						// Dates returned in a standard format
						case "tfield1": return DateTimeHelper.GetDateAsString(currentCalSheetEx.tField1);
						// Extended dates all use the date-only helper, so any time part stored
						// there is not returned.
						case "tfield2": return DateTimeHelper.GetDateAsString(currentCalSheetEx.tField2);
						case "tfield3": return DateTimeHelper.GetDateAsString(currentCalSheetEx.tField3);
						case "tfield4": return DateTimeHelper.GetDateAsString(currentCalSheetEx.tField4);
						case "tfield5": return DateTimeHelper.GetDateAsString(currentCalSheetEx.tField5);
						case "tfield6": return DateTimeHelper.GetDateAsString(currentCalSheetEx.tField6);
						case "tfield7": return DateTimeHelper.GetDateAsString(currentCalSheetEx.tField7);
						case "tfield8": return DateTimeHelper.GetDateAsString(currentCalSheetEx.tField8);
						case "tfield9": return DateTimeHelper.GetDateAsString(currentCalSheetEx.tField9);
						case "tfield10": return DateTimeHelper.GetDateAsString(currentCalSheetEx.tField10);
						// Flags - cast to Y/N
						case "lfield1": return currentCalSheetEx.lField1 == null ? string.Empty : ConvertFlagToYN(currentCalSheetEx.lField1);
						// Unlike the CallSheets flags, a null extended flag gives string.Empty,
						// not "N", so an unset flag can be told apart from a false one. A value of
						// 0 gives "N", and any other value gives "Y".
						case "lfield2": return currentCalSheetEx.lField2 == null ? string.Empty : ConvertFlagToYN(currentCalSheetEx.lField2);
						case "lfield3": return currentCalSheetEx.lField3 == null ? string.Empty : ConvertFlagToYN(currentCalSheetEx.lField3);
						case "lfield4": return currentCalSheetEx.lField4 == null ? string.Empty : ConvertFlagToYN(currentCalSheetEx.lField4);
						case "lfield5": return currentCalSheetEx.lField5 == null ? string.Empty : ConvertFlagToYN(currentCalSheetEx.lField5);
						case "lfield6": return currentCalSheetEx.lField6 == null ? string.Empty : ConvertFlagToYN(currentCalSheetEx.lField6);
						case "lfield7": return currentCalSheetEx.lField7 == null ? string.Empty : ConvertFlagToYN(currentCalSheetEx.lField7);
						case "lfield8": return currentCalSheetEx.lField8 == null ? string.Empty : ConvertFlagToYN(currentCalSheetEx.lField8);
						case "lfield9": return currentCalSheetEx.lField9 == null ? string.Empty : ConvertFlagToYN(currentCalSheetEx.lField9);
						case "lfield10": return currentCalSheetEx.lField10 == null ? string.Empty : ConvertFlagToYN(currentCalSheetEx.lField10);
						// Numeric fields - currently only integers!
						case "nfield1": return currentCalSheetEx.nField1 == null ? string.Empty : Convert.ToString(currentCalSheetEx.nField1);
						// Numeric extended fields use the same Convert.ToString path as the
						// CallSheets numbers: null gives empty, and other values use
						// current-culture text.
						case "nfield2": return currentCalSheetEx.nField2 == null ? string.Empty : Convert.ToString(currentCalSheetEx.nField2);
						case "nfield3": return currentCalSheetEx.nField3 == null ? string.Empty : Convert.ToString(currentCalSheetEx.nField3);
						case "nfield4": return currentCalSheetEx.nField4 == null ? string.Empty : Convert.ToString(currentCalSheetEx.nField4);
						case "nfield5": return currentCalSheetEx.nField5 == null ? string.Empty : Convert.ToString(currentCalSheetEx.nField5);
						case "nfield6": return currentCalSheetEx.nField6 == null ? string.Empty : Convert.ToString(currentCalSheetEx.nField6);
						case "nfield7": return currentCalSheetEx.nField7 == null ? string.Empty : Convert.ToString(currentCalSheetEx.nField7);
						case "nfield8": return currentCalSheetEx.nField8 == null ? string.Empty : Convert.ToString(currentCalSheetEx.nField8);
						case "nfield9": return currentCalSheetEx.nField9 == null ? string.Empty : Convert.ToString(currentCalSheetEx.nField9);
						case "nfield10": return currentCalSheetEx.nField10 == null ? string.Empty : Convert.ToString(currentCalSheetEx.nField10);
						case "nfield11": return currentCalSheetEx.nField11 == null ? string.Empty : Convert.ToString(currentCalSheetEx.nField11);
						case "nfield12": return currentCalSheetEx.nField12 == null ? string.Empty : Convert.ToString(currentCalSheetEx.nField12);
						case "nfield13": return currentCalSheetEx.nField13 == null ? string.Empty : Convert.ToString(currentCalSheetEx.nField13);
						case "nfield14": return currentCalSheetEx.nField14 == null ? string.Empty : Convert.ToString(currentCalSheetEx.nField14);
						case "nfield15": return currentCalSheetEx.nField15 == null ? string.Empty : Convert.ToString(currentCalSheetEx.nField15);
						case "nfield16": return currentCalSheetEx.nField16 == null ? string.Empty : Convert.ToString(currentCalSheetEx.nField16);
						case "nfield17": return currentCalSheetEx.nField17 == null ? string.Empty : Convert.ToString(currentCalSheetEx.nField17);
						case "nfield18": return currentCalSheetEx.nField18 == null ? string.Empty : Convert.ToString(currentCalSheetEx.nField18);
						case "nfield19": return currentCalSheetEx.nField19 == null ? string.Empty : Convert.ToString(currentCalSheetEx.nField19);
						case "nfield20": return currentCalSheetEx.nField20 == null ? string.Empty : Convert.ToString(currentCalSheetEx.nField20);
						case "nfield21": return currentCalSheetEx.nField21 == null ? string.Empty : Convert.ToString(currentCalSheetEx.nField21);
						case "nfield22": return currentCalSheetEx.nField22 == null ? string.Empty : Convert.ToString(currentCalSheetEx.nField22);
						case "nfield23": return currentCalSheetEx.nField23 == null ? string.Empty : Convert.ToString(currentCalSheetEx.nField23);
						case "nfield24": return currentCalSheetEx.nField24 == null ? string.Empty : Convert.ToString(currentCalSheetEx.nField24);
						case "nfield25": return currentCalSheetEx.nField25 == null ? string.Empty : Convert.ToString(currentCalSheetEx.nField25);
						case "nfield26": return currentCalSheetEx.nField26 == null ? string.Empty : Convert.ToString(currentCalSheetEx.nField26);
						case "nfield27": return currentCalSheetEx.nField27 == null ? string.Empty : Convert.ToString(currentCalSheetEx.nField27);
						case "nfield28": return currentCalSheetEx.nField28 == null ? string.Empty : Convert.ToString(currentCalSheetEx.nField28);
						case "nfield29": return currentCalSheetEx.nField29 == null ? string.Empty : Convert.ToString(currentCalSheetEx.nField29);
						case "nfield30": return currentCalSheetEx.nField30 == null ? string.Empty : Convert.ToString(currentCalSheetEx.nField30);
						case "nfield31": return currentCalSheetEx.nField31 == null ? string.Empty : Convert.ToString(currentCalSheetEx.nField31);
						case "nfield32": return currentCalSheetEx.nField32 == null ? string.Empty : Convert.ToString(currentCalSheetEx.nField32);
						case "nfield33": return currentCalSheetEx.nField33 == null ? string.Empty : Convert.ToString(currentCalSheetEx.nField33);
						case "nfield34": return currentCalSheetEx.nField34 == null ? string.Empty : Convert.ToString(currentCalSheetEx.nField34);
						case "nfield35": return currentCalSheetEx.nField35 == null ? string.Empty : Convert.ToString(currentCalSheetEx.nField35);
						default:
							// An unsupported extended field also leaves every lookup flag false
							// and ends in the final empty return.
							StorageLogger.Log("Field not supported!", LogVerbosity.Debug);
							break;
					}
				}
				else
				{
					// Blowout
					StorageLogger.Log("Table not supported!", LogVerbosity.Debug);
				}
				// Only the CallSheets lookup cases reach these blocks, and each case sets exactly
				// one flag, so at most one of the four blocks runs and returns.
				if (lookForUserInfo)
				{
					// Handle user lookups
					Guid? userUid = null;
					// Every field that sets lookForUserInfo has a case here, so userUid is null
					// only when the call sheet has no user recorded in that column.
					switch (field)
					{
						case "nadduseruid": userUid = currentCalSheet.nAddUserUID; break;
						case "ntechnicianuid": userUid = currentCalSheet.nTechnicianUID; break;
						case "nupdateuseruid": userUid = currentCalSheet.nUpdateUserUID; break;
						case "nreturnedbyuid": userUid = currentCalSheet.nReturnedByUID; break;
						case "nqcapprovedbyuid": userUid = currentCalSheet.nQCApprovedByUID; break;
						case "nassignedtechuid": userUid = currentCalSheet.nAssignedTechUID; break;
					}
					if (userUid == null)
					{
						StorageLogger.Log("User field not supported!", LogVerbosity.Debug);
						return string.Empty;
					}
					// The user must also be active and not deleted; a user who is inactive or
					// deleted gives string.Empty, as if the field were unset.
					var userQuery = (from u in dataContext.Users where u.nUserUID == userUid && u.lDeleted == 0 && u.lActive != 0 select u);
					Vellavan.Client.User u1 = userQuery.FirstOrDefault();
					// Concatenating a null name part gives an empty string, so cFirstName "Ann"
					// with a null cLastName becomes "Ann " and then "Ann" after Trim. Both parts
					// null gives "".
					return u1 == null ? string.Empty : (u1.cFirstName + " " + u1.cLastName).Trim();
				}
				if (lookForFacilityInfo)
				{
					// Handle facility lookups
					Guid? facilityUid = null;
					// Department, subcontractor and owning-lab fields all resolve through the
					// Facilities table, the same as the plain facility fields.
					switch (field)
					{
						case "naddfacilityuid": facilityUid = currentCalSheet.nAddFacilityUID; break;
						case "nworkingfacilityuid": facilityUid = currentCalSheet.nWorkingFacilityUID; break;
						case "nsubcontractoruid": facilityUid = currentCalSheet.nSubContractorUID; break;
						case "ndepartmentuid": facilityUid = currentCalSheet.nDepartmentUID; break;
						case "nfacilityuid": facilityUid = currentCalSheet.nFacilityUID; break;
						case "nowninglabuid": facilityUid = currentCalSheet.nOwningLabUID; break;
						case "nupdatefacilityuid": facilityUid = currentCalSheet.nUpdateFacilityUID; break;
					}
					if (facilityUid == null)
					{
						StorageLogger.Log("Facility field not supported!", LogVerbosity.Debug);
						return string.Empty;
					}
					// The facility must be active and not deleted, the same filter used for the
					// call sheet and the user.
					var facilityQuery = (from f in dataContext.Facilities where f.nFacilityUID == facilityUid && f.lDeleted == 0 && f.lActive != 0 select f);
					Vellavan.Client.Facility f1 = facilityQuery.FirstOrDefault();
					// ?? binds tighter than ?:, so this reads f1 == null ? "" : (f1.cFacilityName
					// ?? ""), and a found facility with a null name also gives empty.
					return f1 == null ? string.Empty : f1.cFacilityName ?? string.Empty;
				}
				if (lookForProcedureInfo)
				{
					// Handle procedure lookups
					Guid? procedureUid = null;
					// nprocedureuid is the only case that sets lookForProcedureInfo, so this
					// switch has one case; a new procedure field needs a case both here and in the
					// CallSheets switch.
					switch (field)
					{
						case "nprocedureuid": procedureUid = currentCalSheet.nProcedureUID; break;
					}
					if (procedureUid == null)
					{
						StorageLogger.Log("Procedure field not supported!", LogVerbosity.Debug);
						return string.Empty;
					}
					var procedureQuery = (from p in dataContext.Procedures where p.nProcedureUID == procedureUid && p.lDeleted == 0 && p.lActive != 0 select p);

					Vellavan.Client.Procedure p1 = procedureQuery.FirstOrDefault();
					// The procedure's cProcedureName is returned, or empty when the procedure is
					// missing, inactive, deleted or unnamed.
					return p1 == null ? string.Empty : p1.cProcedureName ?? string.Empty;
				}
				if (lookForJobNumberInfo)
				{
					// Handle job number lookups
					Guid? jobNumberUid = null;
					// Like the procedure block, this covers one field; the text returned is the
					// job number's cJobOrderNumber, not its GUID.
					switch (field)
					{
						case "njobnumberuid": jobNumberUid = currentCalSheet.nJobNumberUID; break;
					}
					if (jobNumberUid == null)
					{
						StorageLogger.Log("Job Number field not supported!", LogVerbosity.Debug);
						return string.Empty;
					}
					var jobNumberQuery = (from j in dataContext.JobNumbers where j.nJobNumberUID == jobNumberUid && j.lDeleted == 0 && j.lActive != 0 select j);

					Vellavan.Client.JobNumber j1 = jobNumberQuery.FirstOrDefault();
					return j1 == null ? string.Empty : j1.cJobOrderNumber ?? string.Empty;
				}
			}
			catch (Exception ex)
			{
				// The exception is logged and swallowed; control then falls to the string.Empty
				// return below.
				this.LogException(ex, "GetCallSheetFieldAsString");
			}
			// Also reached when the table or field is unsupported, since those paths only log and
			// break.
			return string.Empty;
		}

		/// <summary>
		/// Picks one call sheet for the barcode from the list GetCalibrations returns, by position
		/// in date order, and returns its nCallSheetUID as text or string.Empty. Positive numbers
		/// count from the oldest, and zero or negative numbers count from the newest.
		/// </summary>
		public string GetnCallSheetUIDStrFromAssetcBarcode(int recordNumber, string cBarcode)
		{
			StorageLogger.Log("GetnCallSheetUIDStrFromAssetcBarcode", LogVerbosity.Debug);
			StorageLogger.Log(string.Format("  Record: {0}", recordNumber), LogVerbosity.Verbose);
			StorageLogger.Log("  Barcode: " + cBarcode, LogVerbosity.Verbose);
			Vellavan.Client.CallSheet callsheet;
			// If we are trying to retrieve the first call the 1 based counting system will 
			// send us 1 but we need a 0 based counting system so we need to 
			// sub 1 from the record number.
			if (recordNumber > 0)
			{

					// We are trying to get the first call
					//      1 = first

				try
				{
					// Ascending by tOpenDate, ties broken by the earlier tMaintDate; e.g.
					// recordNumber 3 gives Skip(2), the third oldest. With fewer than three
					// sheets, First throws InvalidOperationException, which the catch turns into
					// an empty result.
					callsheet = GetCalibrations(cBarcode)
								.OrderBy(cs => cs.tOpenDate)
								.ThenBy(cs => cs.tMaintDate)
								.Skip(recordNumber - 1).First();
				}
				catch(Exception ex)
				{
					// Any failure, including an empty list, leaves callsheet null so the method
					// returns string.Empty.
					this.LogException(ex, "GetnCallSheetUIDStrFromAssetcBarcode");
					callsheet = null;
				}
			}
			else
			{

					// We are trying to get the most recent call
					//      0 = most recent
					//     -1 = most recent

				try
				{
					// Newest tOpenDate first, with ties still taking the earlier tMaintDate first.
					// For 0, Math.Abs(0) - 1 is -1 and Skip of a negative count skips nothing, so
					// 0 and -1 both pick the newest and -2 picks the second newest. int.MinValue
					// makes Math.Abs throw OverflowException, which is caught.
					var calSheets = GetCalibrations(cBarcode);
					int count = calSheets.Count;
					callsheet = calSheets
								.OrderByDescending(cs => cs.tOpenDate)
								.ThenBy(cs => cs.tMaintDate)
								.Skip(Math.Abs(recordNumber) - 1).First();
				}
				catch(Exception ex)
				{
					// As in the positive branch, an exception here ends in string.Empty.
					this.LogException(ex, "GetnCallSheetUIDStrFromAssetcBarcode");
					callsheet = null;
				}
			}

            // The GUID is written in its hyphenated form, which Guid.TryParse in
            // GetCallSheetFieldAsString accepts as a cCallSheetUID.
            return callsheet == null ? string.Empty : Convert.ToString(callsheet.nCallSheetUID);
		}
		/// <summary>
		/// Converts a nullable flag (i.e. 1/0/<none>) into a Y/N flag
		/// </summary>
		/// <param name="flag"></param>
		/// <returns></returns>
		private static string ConvertFlagToYN(int? flag)
		{
			// Any non-zero value, such as 1, -1 or 2, gives "Y"; only 0 and null give "N".
			if (flag != null)
			{
				return flag == 0 ? "N" : "Y";
			}
			return "N";
		}
		/// <summary>
		/// Looks up the table name corresponding to a given tool/data tag field id
		/// </summary>
		/// <param name="field">Field id</param>
		/// <returns>Table name</returns>
		/// <exception cref="ApplicationException">Thrown if no match</exception>
		private static string GetTable(int field)
		{
			// C# rejects duplicate case labels, so each id maps to exactly one table. Of these
			// names, only "CallSheets" and "CallSheetEx" are handled by GetCallSheetFieldAsString,
			// which compares table names ignoring case.
			switch (field)
			{
				// The 42xx ids that map to the base asset table, including 4299.
				case 4201:
				case 4203:
				case 4204:
				case 4206:
				case 4214:
				case 4219:
				case 4221:
				case 4225:
				case 4228:
				case 4229:
				case 4236:
				case 4238:
				case 4258:
				case 4260:
				case 4299:
					return "Assets";

				// The 42xx ids that map to the extended asset table.
				case 4205:
				case 4207:
				case 4208:
				case 4210:
				case 4211:
				case 4212:
				case 4213:
				case 4215:
				case 4216:
				case 4217:
				case 4220:
				case 4222:
				case 4223:
				case 4224:
				case 4226:
				case 4231:
				case 4232:
				case 4233:
				case 4234:
				case 4235:
				case 4241:
				case 4242:
				case 4243:
				case 4244:
				case 4245:
				case 4246:
				case 4247:
				case 4248:
				case 4249:
				case 4250:
				case 4251:
				case 4252:
				case 4253:
				case 4254:
				case 4255:
				case 4256:
				case 4257:
				case 4261:
				case 4262:
					return "AssetEx";

				// The 23xx ids that map to CallSheets, up to 2395.
				case 2301:
				case 2302:
				case 2303:
				case 2304:
				case 2310:
				case 2311:
				case 2312:
				case 2316:
				case 2326:
				case 2331:
				case 2333:
				case 2334:
				case 2335:
				case 2337:
				case 2341:
				case 2363:
				case 2395:
					return "CallSheets";

				// The 23xx ids that map to CallSheetEx; ids between these runs are not covered by
				// this group.
				case 2306:
				case 2308:
				case 2309:
				case 2314:
				case 2315:
				case 2317:
				case 2318:
				case 2319:
				case 2321:
				case 2322:
				case 2323:
				case 2324:
				case 2325:
				case 2328:
				case 2329:
				case 2330:
				case 2332:
				case 2339:
				case 2342:
				case 2344:
				case 2345:
				case 2346:
				case 2347:
				case 2350:
				case 2351:
				case 2352:
				case 2353:
				case 2354:
				case 2355:
				case 2356:
				case 2357:
				case 2358:
				case 2359:
				case 2360:
				case 2361:
				case 2362:
				case 2364:
				case 2365:
				case 2366:
				case 2367:
				case 2368:
				case 2369:
				case 2370:
				case 2371:
				case 2372:
				case 2373:
				case 2374:
				case 2375:
				case 2376:
				case 2377:
				case 2378:
				case 2379:
				case 2380:
				case 2382:
				case 2383:
				case 2384:
				case 2385:
				case 2386:
				case 2387:
				case 2388:
				case 2389:
				case 2390:
				case 2391:
				case 2392:
				case 2393:
				case 2394:
					return "CallSheetEx";

				// The Users group takes ids from both the 23xx and the 42xx range.
				case 2307:
				case 2327:
				case 2336:
				case 2338:
				case 4237:
				case 4239:
					return "Users";

				// Facilities likewise mixes one 23xx id with three 42xx ids.
				case 2313:
				case 4202:
				case 4218:
				case 4240:
					return "Facilities";

				// Procedures and JobNumbers each have a single id.
				case 2320:
					return "Procedures";
				case 2396:
					return "JobNumbers";

				// Any unlisted id throws, including gaps inside the ranges such as 2305, 2340,
				// 4209 or 4230. Callers must pass only listed ids or catch the
				// ApplicationException, whose message carries the id.
				default:
					throw new System.ApplicationException(string.Format("Field {0} not implemented in GetTable()", field));
			}
		}
	}
}
