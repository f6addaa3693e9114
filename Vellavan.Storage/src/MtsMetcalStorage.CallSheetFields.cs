/*
 * Reads one field of a call sheet as a string, given the call sheet's identifier as text and a
 * field number. GetTable(field) names the table that holds the field, and the method then branches
 * on that name. Fields stored on the CallSheets or CallSheetEx row are read directly. Name fields
 * (users, facility, procedure, job number) are found by loading the CallSheets row and following
 * one of its UID columns into another table. A missing row, a null column, an unsupported field or
 * any exception all produce an empty string, so callers cannot tell "no value" from "error" by the
 * result alone.
 */
using System;
using System.Linq;
using System.Diagnostics;


using Selmetra.Calibration.Metcal.Helpers;

using Metcal.Storage;

using Vellavan.Client;

namespace Vellavan.Storage
{
    public partial class MtsMetcalStorage : IMetcalStorage, IPromptStorage, IDisposable
    {
        /// <summary>
        /// Returns string.Empty rather than null in every path shown below, so callers can
        /// concatenate or compare the result without a null check. Date, time and date-time fields
        /// are formatted through DateTimeHelper. Numbers go through Convert.ToString, and flag
        /// columns go through ConvertFlagToYN.
        /// </summary>
        public string GetCallSheetFieldAsString(string cCallSheetUID, int field)
        {
            // The method name is logged at Info and its inputs only at Debug, so the work order
            // and field number appear only when verbose logging is on.
            StorageLogger.Log("GetCallSheetFieldAsString", LogVerbosity.Info);
            StorageLogger.Log("  Work Order: " + cCallSheetUID, LogVerbosity.Debug);
            StorageLogger.Log(string.Format("  Field: {0}", field), LogVerbosity.Debug);

            try
            {
                // The returned table name decides everything that follows, so a field number must
                // be mapped by GetTable before any switch below can serve it. A name matching none
                // of the branches falls through to the "Field not supported!" path at the end.
                string tableToUse = GetTable(field);

                StorageLogger.Log("Table: " + tableToUse, LogVerbosity.Debug);

                // A malformed identifier makes Guid.Parse throw here, before any query runs. The
                // catch block logs it and the caller still receives an empty string.
                Guid nCallSheetUID = Guid.Parse(cCallSheetUID);

                if (tableToUse == "CallSheets")
                {
                    // Only a row that is not deleted (lDeleted == 0) and is active (lActive != 0)
                    // counts. If several rows match, FirstOrDefault takes whichever the query
                    // yields first.
                    var cs = dataContext.CallSheets
                        .Where(css => (css.nCallSheetUID == nCallSheetUID && css.lDeleted == 0 && css.lActive != 0))
                        .FirstOrDefault();

                    // A missing or inactive call sheet returns immediately, so this path does not
                    // log "Field not supported!".
                    if (cs == null) return string.Empty;

                    switch (field)
                    {
                        // MaintDate and MaintTime both read tMaintDate and differ only in the
                        // helper used. GetDateAsString returns the date part and GetTimeAsString
                        // the time part, and the same pairing applies to tMaintNextDate.
                        case (int)CallSheetField.MaintDate: return DateTimeHelper.GetDateAsString(cs.tMaintDate);
                        case (int)CallSheetField.Interval: return (cs.cInterval == null) ? string.Empty : cs.cInterval;
                        case (int)CallSheetField.NextMaintDate: return DateTimeHelper.GetDateAsString(cs.tMaintNextDate);
                        case (int)CallSheetField.Number: return (cs.cCallSheetNumber == null) ? string.Empty : cs.cCallSheetNumber;
                        case (int)CallSheetField.InitialCondition: return (cs.cInitialCondition == null) ? string.Empty : cs.cInitialCondition;
                        // Each nullable column is checked before conversion, so an unset value
                        // always yields an empty string instead of the converted text of a null.
                        case (int)CallSheetField.Cost: return (cs.nCost == null) ? string.Empty : Convert.ToString(cs.nCost);
                        case (int)CallSheetField.Temperature: return (cs.cTemperature == null) ? string.Empty : cs.cTemperature;
                        case (int)CallSheetField.Humidity: return (cs.cHumidity == null) ? string.Empty : cs.cHumidity;
                        case (int)CallSheetField.OpenDate: return DateTimeHelper.GetDateAsString(cs.tOpenDate);
                        case (int)CallSheetField.OOTNotes: return (cs.mOOTNotes == null) ? string.Empty : cs.mOOTNotes;
                        case (int)CallSheetField.IntervalUOM: return (cs.cIntervalUOM == null) ? string.Empty : cs.cIntervalUOM;
                        case (int)CallSheetField.MaintTime: return DateTimeHelper.GetTimeAsString(cs.tMaintDate);
                        case (int)CallSheetField.NextMaintTime: return DateTimeHelper.GetTimeAsString(cs.tMaintNextDate);
                        // AddTime and UpdateTime use the combined date-time formatter, unlike the
                        // split date and time fields above.
                        case (int)CallSheetField.AddTime: return DateTimeHelper.GetDateTimeAsString(cs.tAddTime);
                        case (int)CallSheetField.UpdateTime: return DateTimeHelper.GetDateTimeAsString(cs.tUpdateTime);
                        case (int)CallSheetField.Comment: return (cs.mCallSheetNotes == null) ? string.Empty : cs.mCallSheetNotes;
                        // Cancelled is a flag column, so a non-null value is passed through
                        // ConvertFlagToYN rather than converted as a number.
                        case (int)CallSheetField.Cancelled: return (cs.lCancelled == null) ? string.Empty : ConvertFlagToYN(cs.lCancelled);
                        case (int)CallSheetField.Certification: return (cs.cCertificationNumber == null) ? string.Empty : cs.cCertificationNumber;

                        // A field that GetTable assigns to CallSheets but that has no case here
                        // returns empty at once, without the "Field not supported!" log.
                        default: return string.Empty;
                    }
                }
                else if (tableToUse == "CallSheetEx")
                {
                    // CallSheetEx is keyed by the same nCallSheetUID and uses the same deleted and
                    // active filter. It holds the extended fields in generic columns: cFieldN for
                    // text, nFieldN for numbers, lFieldN for flags, tFieldN for dates and mFieldN
                    // for memo text.
                    var csx = dataContext.CallSheetEx
                        .Where(cse => (cse.nCallSheetUID == nCallSheetUID && cse.lDeleted == 0 && cse.lActive != 0))
                        .FirstOrDefault();

                    if (csx == null) return string.Empty;

                    switch(field)
                    {
                        // The mapping from field to column is not positional. For example,
                        // Humidity2 reads nField1, Barometer reads cField2, and
                        // MaintenanceFacility reads nField29. Changing a case therefore needs the
                        // exact column, not an index rule.
                        case (int)CallSheetField.Reference1: return csx.cField1 ?? string.Empty;
                        case (int)CallSheetField.Humidity2: return (csx.nField1 == null) ? string.Empty : Convert.ToString(csx.nField1);
                        case (int)CallSheetField.Barometer: return (csx.cField2 == null) ? string.Empty : csx.cField2;
                        case (int)CallSheetField.Altitude: return (csx.nField3 == null) ? string.Empty : Convert.ToString(csx.nField3);
                        case (int)CallSheetField.MaintenanceFacility: return (csx.nField29 == null) ? string.Empty : Convert.ToString(csx.nField29);
                        case (int)CallSheetField.RepairTag: return (csx.cField4 == null) ? string.Empty : csx.cField4;
                        case (int)CallSheetField.WarrentyCallback: return (csx.lField3 == null) ? string.Empty : ConvertFlagToYN(csx.lField3);
                        case (int)CallSheetField.Package: return (csx.cField5 == null) ? string.Empty : csx.cField5;
                        case (int)CallSheetField.TemperatureTech: return (csx.lField4 == null) ? string.Empty : ConvertFlagToYN(csx.lField4);
                        case (int)CallSheetField.FacilityType: return (csx.cField15 == null) ? string.Empty : csx.cField15;
                        case (int)CallSheetField.RepairCost: return (csx.nField4 == null) ? string.Empty : Convert.ToString(csx.nField4);
                        case (int)CallSheetField.Restricted: return (csx.lField6 == null) ? string.Empty : ConvertFlagToYN(csx.lField6);
                        case (int)CallSheetField.PoNumber: return (csx.nField5 == null) ? string.Empty : Convert.ToString(csx.nField5);
                        case (int)CallSheetField.Source: return (csx.cField6 == null) ? string.Empty : csx.cField6;
                        case (int)CallSheetField.Status: return (csx.cField7 == null) ? string.Empty : csx.cField7;
                        case (int)CallSheetField.WarrentyAuthorization: return (csx.nField30 == null) ? string.Empty : Convert.ToString(csx.nField30);
                        case (int)CallSheetField.OfflineCertificateNum: return (csx.nField6 == null) ? string.Empty : Convert.ToString(csx.nField6);
                        // Date columns are passed to DateTimeHelper without a null check here, so
                        // handling of an unset date is left to the helper.
                        case (int)CallSheetField.FollowUpReminderDate: return DateTimeHelper.GetDateAsString(csx.tField6);
                        case (int)CallSheetField.ShippingCost: return (csx.nField7 == null) ? string.Empty : Convert.ToString(csx.nField7);
                        case (int)CallSheetField.VerificationWikaRetryLimit: return (csx.nField8 == null) ? string.Empty : Convert.ToString(csx.nField8);
                        case (int)CallSheetField.VerificationWikaLastRetryTime: return (csx.nField9 == null) ? string.Empty : Convert.ToString(csx.nField9);
                        case (int)CallSheetField.VerificationDataCaptureCount: return (csx.nField10 == null) ? string.Empty : Convert.ToString(csx.nField10);
                        case (int)CallSheetField.VerificationRoundTrip: return (csx.nField11 == null) ? string.Empty : Convert.ToString(csx.nField11);
                        case (int)CallSheetField.VerificationNoiseCompensation: return (csx.nField12 == null) ? string.Empty : Convert.ToString(csx.nField12);
                        case (int)CallSheetField.VerificationStartAsFound: return (csx.nField13 == null) ? string.Empty : Convert.ToString(csx.nField13);
                        case (int)CallSheetField.VerificationStartAsLeft: return (csx.nField14 == null) ? string.Empty : Convert.ToString(csx.nField14);
                        case (int)CallSheetField.SiteToWhichShipped: return (csx.cField17 == null) ? string.Empty : csx.cField17;
                        case (int)CallSheetField.TempVarianceLimit: return (csx.cField18 == null) ? string.Empty : csx.cField18;
                        case (int)CallSheetField.ResultTraceabilityNum: return (csx.cField19 == null) ? string.Empty : csx.cField19;
                        case (int)CallSheetField.RecordsOnly: return (csx.cField20 == null) ? string.Empty : csx.cField20;
                        case (int)CallSheetField.BlankFailureCode: return (csx.cField21 == null) ? string.Empty : csx.cField21;
                        case (int)CallSheetField.SendReminder: return (csx.cField22 == null) ? string.Empty : csx.cField22;
                        case (int)CallSheetField.IsWorkingFacObsolete: return (csx.cField23 == null) ? string.Empty : csx.cField23;
                        case (int)CallSheetField.Assets: return (csx.cField24 == null) ? string.Empty : csx.cField24;
                        case (int)CallSheetField.CertificateNumOverride: return (csx.nField15 == null) ? string.Empty : Convert.ToString(csx.nField15);
                        case (int)CallSheetField.UnitsCount: return (csx.cField8 == null) ? string.Empty : csx.cField8;
                        case (int)CallSheetField.ServiceItemCode: return (csx.cField9 == null) ? string.Empty : csx.cField9;
                        case (int)CallSheetField.ToolType: return (csx.cField10 == null) ? string.Empty : csx.cField10;
                        case (int)CallSheetField.Condition: return (csx.cField11 == null) ? string.Empty : csx.cField11;
                        case (int)CallSheetField.ReceivedBy: return (csx.cField12 == null) ? string.Empty : csx.cField12;
                        case (int)CallSheetField.LaserClass: return (csx.cField13 == null) ? string.Empty : csx.cField13;
                        case (int)CallSheetField.UnitType: return (csx.cField14 == null) ? string.Empty : csx.cField14;
                        case (int)CallSheetField.CertificateRevisionDate: return DateTimeHelper.GetDateAsString(csx.tField1);
                        case (int)CallSheetField.CertificateAccurateDate: return DateTimeHelper.GetDateAsString(csx.tField2);
                        case (int)CallSheetField.CalibrationStandardTraceability: return DateTimeHelper.GetDateAsString(csx.tField3);
                        case (int)CallSheetField.ATCSpecificationsDueDate: return DateTimeHelper.GetDateAsString(csx.tField4);
                        case (int)CallSheetField.CallbackCallsheetUid: return (csx.nField16 == null) ? string.Empty : Convert.ToString(csx.nField16);
                        case (int)CallSheetField.DatasheetServiceUid1: return (csx.nField17 == null) ? string.Empty : Convert.ToString(csx.nField17);
                        case (int)CallSheetField.DatasheetServiceUid2: return (csx.nField18 == null) ? string.Empty : Convert.ToString(csx.nField18);
                        case (int)CallSheetField.DatasheetServiceUid3: return (csx.nField19 == null) ? string.Empty : Convert.ToString(csx.nField19);
                        case (int)CallSheetField.DatasheetServiceUid4: return (csx.nField20 == null) ? string.Empty : Convert.ToString(csx.nField20);
                        // tField5 feeds two fields: DatasheetRequestDatetime gets only its date
                        // part, and DatasheetRequestTimestamp on the next line gets only its time
                        // part.
                        case (int)CallSheetField.DatasheetRequestDatetime: return DateTimeHelper.GetDateAsString(csx.tField5);
                        case (int)CallSheetField.DatasheetRequestTimestamp: return DateTimeHelper.GetTimeAsString(csx.tField5);
                        case (int)CallSheetField.DatasheetWebSync: return (csx.lField7 == null) ? string.Empty : ConvertFlagToYN(csx.lField7);
                        case (int)CallSheetField.DatasheetResultType: return (csx.nField21 == null) ? string.Empty : Convert.ToString(csx.nField21);
                        case (int)CallSheetField.DatasheetUrl: return (csx.mField1 == null) ? string.Empty : csx.mField1;
                        case (int)CallSheetField.PickupAndMailIn: return (csx.cField26 == null) ? string.Empty : csx.cField26;
                        case (int)CallSheetField.FieldRequestUid1: return (csx.nField22 == null) ? string.Empty : Convert.ToString(csx.nField22);
                        case (int)CallSheetField.FieldRequestUid2: return (csx.nField23 == null) ? string.Empty : Convert.ToString(csx.nField23);
                        case (int)CallSheetField.FieldRequestUid3: return (csx.nField24 == null) ? string.Empty : Convert.ToString(csx.nField24);
                        case (int)CallSheetField.FieldRequestUid4: return (csx.nField25 == null) ? string.Empty : Convert.ToString(csx.nField25);
                        case (int)CallSheetField.FieldSource: return (csx.nField26 == null) ? string.Empty : Convert.ToString(csx.nField26);
                        case (int)CallSheetField.WarExtCallSheetUid: return (csx.nField27 == null) ? string.Empty : Convert.ToString(csx.nField27);
                        case (int)CallSheetField.WarExtServiceUid: return (csx.nField28 == null) ? string.Empty : Convert.ToString(csx.nField28);
                        case (int)CallSheetField.ExtWarrantyClaimed: return (csx.lField8 == null) ? string.Empty : ConvertFlagToYN(csx.lField8);
                        case (int)CallSheetField.UseRebateService: return (csx.lField9 == null) ? string.Empty : ConvertFlagToYN(csx.lField9);

                        // As with the CallSheets branch, an unmapped CallSheetEx field returns
                        // empty here without reaching the final log.
                        default: return string.Empty;
                    }
                }
                else
                {
                    // Every lookup table below is reached through a UID column on the call sheet,
                    // so the row is loaded first under the same deleted and active filter. This
                    // happens before the table name is checked, so an unrecognised table name
                    // still runs this query.
                    var cs = dataContext.CallSheets
                        .Where(css => (css.nCallSheetUID == nCallSheetUID && css.lDeleted == 0 && css.lActive != 0))
                        .FirstOrDefault();

                    // Without an active call sheet there is no foreign key to follow, so every
                    // lookup field is empty.
                    if (cs == null) return string.Empty;

                    // Four fields resolve to user names. Each reads a different UID column from
                    // the call sheet (assigned tech, technician, adding user, updating user) and
                    // returns that user's cUsername.
                    if (tableToUse == "Users")
                    {
                        switch (field)
                        {
                            case (int)CallSheetField.AssignedName:
                                {
                                    // A null assigned-tech UID returns empty without querying
                                    // Users at all.
                                    if (cs.nAssignedTechUID == null) return string.Empty;

                                    // The user must also be not deleted and active. A deactivated
                                    // technician therefore yields an empty name, even though the
                                    // call sheet still references them.
                                    var user = dataContext.Users
                                                   .Where(u => u.nUserUID == cs.nAssignedTechUID && u.lDeleted == 0 && u.lActive != 0)
                                                   .FirstOrDefault();

                                    if (user == null) return string.Empty;

                                    // cUsername is returned as stored, with no null coalescing,
                                    // unlike the facility, procedure and job number lookups.
                                    return user.cUsername;
                                }

                            case (int)CallSheetField.TechnicianName:
                                {
                                    if (cs.nTechnicianUID == null) return string.Empty;

                                    var user = dataContext.Users
                                                   .Where(u => u.nUserUID == cs.nTechnicianUID && u.lDeleted == 0 && u.lActive != 0)
                                                   .FirstOrDefault();

                                    if (user == null) return string.Empty;

                                    return user.cUsername;
                                }

                            // The add operator is looked up directly from nAddUserUID, with no
                            // separate null test before the query.
                            case (int)CallSheetField.AddOperatorName:
                                {
                                    var user = dataContext.Users
                                                    .Where(u => (u.nUserUID == cs.nAddUserUID && u.lDeleted == 0 && u.lActive != 0))
                                                    .FirstOrDefault();

                                    if (user == null) return string.Empty;

                                    return user.cUsername;
                                }

                            // Mirrors the add operator lookup, using nUpdateUserUID.
                            case (int)CallSheetField.UpdateOperatorName:
                                {
                                    var user = dataContext.Users
                                                    .Where(u => (u.nUserUID == cs.nUpdateUserUID && u.lDeleted == 0 && u.lActive != 0))
                                                    .FirstOrDefault();

                                    if (user == null) return string.Empty;

                                    return user.cUsername;
                                }

                            // break leaves the whole if chain and the try block, so control
                            // reaches the "Field not supported!" log. For example, a field mapped
                            // to "Users" but not listed above logs that message and returns an
                            // empty string.
                            default: break;
                        }
                    }
                    else if (tableToUse == "Facilities")
                    {
                        switch (field)
                        {
                            // Only the working facility name is served from Facilities. It follows
                            // nWorkingFacilityUID from the call sheet.
                            case (int)CallSheetField.WorkingFacilityName:
                                {
                                    if (cs.nWorkingFacilityUID == null) return string.Empty;

                                    var facility = dataContext.Facilities
                                                       .Where(f => (f.nFacilityUID == cs.nWorkingFacilityUID && f.lDeleted == 0 && f.lActive != 0))
                                                       .FirstOrDefault();

                                    // An inactive or deleted facility is treated the same as a
                                    // missing one.
                                    if (facility == null) return string.Empty;

                                    // Coalesces a null facility name so the empty-string contract
                                    // holds.
                                    return facility.cFacilityName ?? string.Empty;
                                }

                            default: break;
                        }
                    }
                    else if (tableToUse == "Procedures")
                    {
                        switch (field)
                        {
                            // The procedure name follows nProcedureUID, with the same null,
                            // inactive and deleted handling as the facility lookup.
                            case (int)CallSheetField.ProcedureName:
                                {
                                    if (cs.nProcedureUID == null) return string.Empty;

                                    var procedure = dataContext.Procedures
                                                        .Where(p => (p.nProcedureUID == cs.nProcedureUID && p.lDeleted == 0 && p.lActive != 0))
                                                        .FirstOrDefault();

                                    if (procedure == null) return string.Empty;

                                    return procedure.cProcedureName ?? string.Empty;
                                }

                            // As with the Users and Facilities branches, an unlisted field here
                            // ends at the final log and the empty result.
                            default: break;
                        }
                    }
                    else if (tableToUse == "JobNumbers" && (int)CallSheetField.CallSheetJobNumber == field)
                    {
                        // This branch is entered only when the table is "JobNumbers" and the field
                        // is CallSheetJobNumber. Any other field mapped to "JobNumbers" skips it
                        // and ends at the final log.
                        if (cs.nJobNumberUID == null) return string.Empty;

                        var jobNumber = dataContext.JobNumbers
                                            .Where(j => (j.nJobNumberUID == cs.nJobNumberUID && j.lDeleted == 0 && j.lActive != 0))
                                            .FirstOrDefault();

                        if (jobNumber == null) return string.Empty;

                        // The job order number is returned, not the UID, and null is coalesced to
                        // empty.
                        return jobNumber.cJobOrderNumber ?? string.Empty;
                    }
                }
            }
            catch (Exception excp)
            {
                // Any failure in parsing, in GetTable or in a query is logged under this method's
                // name and swallowed. Execution then continues to the final log and the empty
                // return rather than propagating the exception.
                LogException(excp, "GetCallSheetFieldAsString");
            }

            // This message is logged after unhandled lookup fields and unknown table names, and
            // also after a caught exception. Branches that returned earlier never reach it.
            StorageLogger.Log("Field not supported!", LogVerbosity.Debug);

            // Returns empty for every path that did not return a value above, including the error
            // path.
            return string.Empty;
        }
    }
}
