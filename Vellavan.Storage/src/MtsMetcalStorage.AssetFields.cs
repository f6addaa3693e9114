/*
 * Reads one field of an asset record as display text, addressed either by a numeric field code or
 * by a "table.field" string. Both overloads find the asset row in dataContext.Assets whose
 * cBarcode equals asset.Number and that is neither deleted nor inactive. They then read a column
 * from that row, from its AssetEx row, or by following a UID stored on it to a Users or Facilities
 * row. Missing rows, unmatched fields and caught exceptions all yield an empty string. Flags go
 * through ConvertFlagToYN and dates through DateTimeHelper, and each call logs its inputs and
 * outcome through StorageLogger.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Linq;
using Vellavan.Client;
using Metcal.Storage;
using Selmetra.Calibration.Metcal.Helpers;

namespace Vellavan.Storage
{
    public partial class MtsMetcalStorage : IMetcalStorage, IPromptStorage, IDisposable
    {
        /// <summary>
        /// Resolves a numeric field code in two steps. GetTable turns the code into a table name,
        /// and that name picks one of the branches below, where a switch maps the same code to a
        /// column. A code returns data only when both steps agree: a code that GetTable sends to
        /// "Assets" but that has no case in that switch hits default and returns empty.
        /// </summary>
        public string GetAssetFieldAsString(IAsset asset, int field)
        {
            StorageLogger.Log("GetAssetFieldAsString", LogVerbosity.Debug);
            StorageLogger.Log("  Asset: " + asset?.Model + " " + asset?.SerialNumber + " " + asset?.Manufacturer, LogVerbosity.Normal);
            StorageLogger.Log(string.Format("  Field: {0}", field), LogVerbosity.Normal);

            try
            {
                // The name is compared below against the exact, case-sensitive strings "Assets",
                // "AssetEx", "Users" and "Facilities". Any other value falls into the last branch.
                var table = GetTable(field);
                
                StorageLogger.Log("Table: " + table, LogVerbosity.Normal);

                if (table == "Assets")
                {
                    // The row is matched by barcode (asset.Number), not by the model or serial
                    // written to the log above. FirstOrDefault gives null when no active,
                    // undeleted row has that barcode. When several rows match, it takes whichever
                    // one the query returns first.
                    var a = (from ast in dataContext.Assets where ast.cBarcode == asset.Number && ast.lDeleted == 0 && ast.lActive != 0 select ast).FirstOrDefault();
                    if (a == null) { return string.Empty; }

                    switch (field)
                    {
                        case 4201: return a.cBarcode ?? string.Empty;
                        case 4203: return a.cModelNumber ?? string.Empty;
                        case 4204: return a.cDescription ?? string.Empty;
                        case 4206: return a.cSerialNumber ?? string.Empty;
                        case 4214: return a.cPhysicalLocation ?? string.Empty;
                        // The null check keeps a missing cost as an empty string. A stored value
                        // is turned into text by Convert.ToString.
                        case 4219: return a.nItemCost == null ? string.Empty : Convert.ToString(a.nItemCost);
                        case 4221: return DateTimeHelper.GetDateAsString(a.tPurchaseDate);
                        case 4225: return a.cStatus ?? string.Empty;
                        // The interval unit and interval are not read from the asset row. They
                        // come from the record GetLatestCalibration returns for the asset's
                        // nAssetUID.
                        case 4228: return GetLatestCalibration(a.nAssetUID).cIntervalUOM ?? string.Empty;
                        case 4229: return GetLatestCalibration(a.nAssetUID).cInterval ?? string.Empty;
                        // The add and update timestamps use GetDateTimeAsString, while the
                        // purchase date above uses the date-only GetDateAsString.
                        case 4236: return DateTimeHelper.GetDateTimeAsString(a.tAddTime);
                        case 4238: return DateTimeHelper.GetDateTimeAsString(a.tUpdateTime);
                        // A null abeyance flag is reported as "N" rather than as an empty string.
                        // Any stored value goes through ConvertFlagToYN.
                        case 4258: return a.lInAbeyance == null ? "N" : ConvertFlagToYN(a.lInAbeyance);
                        case 4260: return a.mNotes ?? string.Empty;
                        case 4299: return a.cDisposition ?? string.Empty;
                        // Reached by a code that GetTable mapped to "Assets" but that has no case
                        // here.
                        default: return string.Empty;
                    }
                }
                else if (table == "AssetEx")
                {
                    // The AssetEx row is found through its Asset navigation property by barcode.
                    // The deleted and active filters here test the AssetEx row's own flags, not
                    // those of the parent asset.
                    var a = (from ast in dataContext.AssetEx where ast.Asset.cBarcode == asset.Number && ast.lDeleted == 0 && ast.lActive != 0 select ast).FirstOrDefault();
                    if (a == null) { return string.Empty; }

                    switch (field)
                    {
                        // Code numbers do not follow the cField numbering: 4205 reads cField14 and
                        // 4220 reads cField6. Change a case only together with whatever GetTable
                        // maps to "AssetEx".
                        case 4205: return a.cField14 ?? string.Empty;
                        case 4207: return a.cField15 ?? string.Empty;
                        case 4208: return a.cField16 ?? string.Empty;
                        case 4210: return a.cField17 ?? string.Empty;
                        case 4211: return a.cField18 ?? string.Empty;
                        case 4212: return DateTimeHelper.GetDateAsString(a.tField5);
                        case 4213: return a.cField19 ?? string.Empty;
                        case 4215: return a.cField20 ?? string.Empty;
                        case 4216: return a.cField21 ?? string.Empty;
                        case 4217: return a.cField22 ?? string.Empty;
                        case 4220: return a.cField6 ?? string.Empty;
                        case 4222: return a.cField7 ?? string.Empty;
                        case 4223: return a.cField25 ?? string.Empty;
                        case 4224: return DateTimeHelper.GetDateAsString(a.tField6);
                        // This code converts lField1 with Convert.ToString, so it returns the raw
                        // stored value as text. The string overload's "lfield1" returns Y/N
                        // instead.
                        case 4226: return a.lField1 == null ? string.Empty : Convert.ToString(a.lField1);
                        case 4231: return a.cField1 ?? string.Empty;
                        case 4232: return a.cField2 ?? string.Empty;
                        case 4233: return a.cField3 ?? string.Empty;
                        case 4234: return a.cField4 ?? string.Empty;
                        case 4235: return a.cField5 ?? string.Empty;
                        case 4241: return a.cField23 ?? string.Empty;
                        case 4242: return a.cField24 ?? string.Empty;
                        case 4243: return a.cField26 ?? string.Empty;
                        case 4244: return a.cField8 ?? string.Empty;
                        case 4245: return a.cField9 ?? string.Empty;
                        case 4246: return a.cField10 ?? string.Empty;
                        case 4247: return a.cField11 ?? string.Empty;
                        case 4248: return a.cField12 ?? string.Empty;
                        case 4249: return a.cField13 ?? string.Empty;
                        case 4250: return DateTimeHelper.GetDateAsString(a.tField1);
                        case 4251: return DateTimeHelper.GetDateAsString(a.tField2);
                        case 4252: return DateTimeHelper.GetDateAsString(a.tField3);
                        case 4253: return DateTimeHelper.GetDateAsString(a.tField4);
                        case 4254: return a.nField1 == null ? string.Empty : Convert.ToString(a.nField1);
                        case 4255: return a.nField2 == null ? string.Empty : Convert.ToString(a.nField2);
                        case 4256: return a.nField3 == null ? string.Empty : Convert.ToString(a.nField3);
                        case 4257: return a.nField4 == null ? string.Empty : Convert.ToString(a.nField4);
                        case 4261: return a.cField27 ?? string.Empty;
                        case 4262: return a.cField28 ?? string.Empty;
                        default: return string.Empty;
                    }
                }
                else
                {
                    // The "Users" and "Facilities" branches, and any table name GetTable returns
                    // outside the four known ones, all reach this point. The asset row is loaded
                    // first because the user and facility names are reached through UIDs stored on
                    // it.
                    var a = (from ast in dataContext.Assets where ast.cBarcode == asset.Number && ast.lDeleted == 0 && ast.lActive != 0 select ast).FirstOrDefault();
                    if (a == null) { return string.Empty; }

                    // A code with no case in the switches below leaves the switch without
                    // returning. Control then falls to the "Field not supported!" log at the end
                    // of the method.
                    if (table == "Users")
                    {
                        switch (field)
                        {
                            case 4237:
                                // Takes the user whose nUserUID equals the asset's nAddUserUID,
                                // among active, undeleted users only, and returns that user's
                                // cUsername. The string overload returns the first and last name
                                // for the same UID instead.
                                var addUser = (from u in dataContext.Users where u.nUserUID == a.nAddUserUID && u.lDeleted == 0 && u.lActive != 0 select u).FirstOrDefault();
                                if (addUser == null) { return string.Empty; }
                                return addUser.cUsername;
                            case 4239:
                                var updateUser = (from u in dataContext.Users where u.nUserUID == a.nUpdateUserUID && u.lDeleted == 0 && u.lActive != 0 select u).FirstOrDefault();
                                if (updateUser == null) { return string.Empty; }
                                return updateUser.cUsername;
                        }
                    }
                    else if (table == "Facilities")
                    {
                        switch (field)
                        {
                            case 4202:
                                // A null manufacturer UID returns empty at once, without querying
                                // Facilities. The department case below does the same.
                                if (a.nManufacturerUID == null) { return string.Empty; }
                                var manufacturer = (from f in dataContext.Facilities where f.nFacilityUID == a.nManufacturerUID && f.lDeleted == 0 && f.lActive != 0 select f).FirstOrDefault();
                                if (manufacturer == null) { return string.Empty; }
                                return manufacturer.cFacilityName ?? string.Empty;
                            case 4218:
                                if (a.nDepartmentUID == null) { return string.Empty; }
                                var department = (from f in dataContext.Facilities where f.nFacilityUID == a.nDepartmentUID && f.lDeleted == 0 && f.lActive != 0 select f).FirstOrDefault();
                                if (department == null) { return string.Empty; }
                                return department.cFacilityName ?? string.Empty;
                            case 4240:
                                // Code 4240 queries with the asset's nFacilityUID directly, with
                                // no separate null test. A facility that is missing, deleted or
                                // inactive still comes back as an empty string.
                                var facility = (from f in dataContext.Facilities where f.nFacilityUID == a.nFacilityUID && f.lDeleted == 0 && f.lActive != 0 select f).FirstOrDefault();
                                if (facility == null) { return string.Empty; }
                                return facility.cFacilityName ?? string.Empty;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // After logging, execution continues past the catch. The "Field not supported!"
                // message below is therefore also written after an exception.
                LogException(ex, "GetAssetFieldAsString");
            }

            // Reached in three cases: after a caught exception, after an unmatched code in the
            // Users or Facilities switch, or when GetTable returned a table name outside the four
            // handled above.
            StorageLogger.Log("Field not supported!", LogVerbosity.Normal);

            return string.Empty;
        }

        /// <summary>
        /// Resolves a field named as "table.field" instead of by code. The names mostly match the
        /// column names on the Assets and AssetEx rows, and UID columns are turned into user or
        /// facility names. Matching of both parts ignores case.
        /// </summary>
        public string GetAssetFieldAsString(IAsset asset, string tableAndField)
        {
            StorageLogger.Log("GetAssetFieldAsString", LogVerbosity.Debug);
            StorageLogger.Log("  Asset: " + asset?.Model + " " + asset?.SerialNumber + " " + asset?.Manufacturer, LogVerbosity.Normal);
            StorageLogger.Log("  Table/Field: " + tableAndField, LogVerbosity.Normal);

            // Lowercases the reference and splits it on dots. For example, "AssetEx.cField3"
            // becomes ["assetex", "cfield3"]. "Assets" with no dot, or "a.b.c", gives a length
            // other than two and is rejected. A null reference throws here, before the try block.
            var strings = tableAndField.ToLower().Split('.');
            if (strings.Length != 2)
            {
                StorageLogger.Log("Invalid table/field reference - expected <table>.<field>", LogVerbosity.Debug);
                return string.Empty;
            }

            try
            {
                // UID columns are not returned from inside the switch. These flags record which
                // kind of lookup a field needs, and the lookup runs after the switch.
                var userUid = false;
                var facilityUid = false;

                var table = strings[0];
                var field = strings[1];

                StorageLogger.Log("Table: " + table + "  Field: " + field, LogVerbosity.Normal);

                // The asset row is fetched before the table name is checked. A reference naming an
                // unknown table for a barcode with no active asset therefore logs "Asset record
                // not found!" rather than "Table not supported!".
                var a = (from ast in dataContext.Assets where ast.cBarcode == asset.Number && ast.lDeleted == 0 && ast.lActive != 0 select ast).FirstOrDefault();

                if (a == null)
                {
                    StorageLogger.Log("Asset record not found!", LogVerbosity.Debug);
                    return string.Empty;
                }

                // The table part was already lowercased above, so a case-insensitive comparison is
                // needed for "assets" to match "Assets".
                if (table.Equals("Assets", StringComparison.OrdinalIgnoreCase))
                {
                    switch (field)
                    {
                        case "cassignedcontact": return a.cAssignedContact ?? string.Empty;
                        case "cassignedgroup": return a.cAssignedGroup ?? string.Empty;
                        case "cclass": return a.cClass ?? string.Empty;
                        case "cdescription": return a.cDescription ?? string.Empty;
                        case "cdimension": return a.cDimension ?? string.Empty;
                        case "cdisposition": return a.cDisposition ?? string.Empty;
                        case "cfamily": return a.cFamily ?? string.Empty;
                        case "cgroup": return a.cGroup ?? string.Empty;
                        case "cid": return a.cID ?? string.Empty;
                        // As in the numeric overload, the interval values come from
                        // GetLatestCalibration for the asset's nAssetUID, not from the asset row.
                        case "cinterval": return GetLatestCalibration(a.nAssetUID).cInterval ?? string.Empty;
                        case "cintervaluom": return GetLatestCalibration(a.nAssetUID).cIntervalUOM ?? string.Empty;
                        case "cmodelnumber": return a.cModelNumber ?? string.Empty;
                        case "coptional1": return a.cOptional1 ?? string.Empty;
                        case "cpartnumber": return a.cPartNumber ?? string.Empty;
                        case "cphysicallocation": return a.cPhysicalLocation ?? string.Empty;
                        case "cserialnumber": return a.cSerialNumber ?? string.Empty;
                        case "cstandardtype": return a.cStandardType ?? string.Empty;
                        case "cstatus": return a.cStatus ?? string.Empty;
                        case "cstocknumber": return a.cStockNumber ?? string.Empty;
                        case "cweight": return a.cWeight ?? string.Empty;
                        case "cweightuom": return a.cWeightUOM ?? string.Empty;
                        // Null flags on the Assets row read as "N". Only loptional below is passed
                        // to ConvertFlagToYN without a null test.
                        case "linabeyance": return a.lInAbeyance == null ? "N" : ConvertFlagToYN(a.lInAbeyance);
                        case "lnontracked": return a.lNonTracked == null ? "N" : ConvertFlagToYN(a.lNonTracked);
                        case "lonsite": return a.lOnSite == null ? "N" : ConvertFlagToYN(a.lOnSite);
                        case "loptional": return ConvertFlagToYN(a.lOptional);
                        case "lrecallmaintenancetype": return a.lRecallMaintenanceType == null ? "N" : ConvertFlagToYN(a.lRecallMaintenanceType);
                        case "lstandard": return a.lStandard == null ? "N" : ConvertFlagToYN(a.lStandard);
                        case "nabeyanceinterval": return a.nAbeyanceInterval == null ? string.Empty : Convert.ToString(a.nAbeyanceInterval);
                        // Each UID field only sets userUid or facilityUid and breaks. The id is
                        // turned into a name after the switch, by a second switch on the same
                        // field name.
                        case "naddfacilityuid": facilityUid = true; break;
                        case "nadduseruid": userUid = true; break;
                        case "nassignedfacuid": facilityUid = true; break;
                        case "nauthorizedfacuid": facilityUid = true; break;
                        case "ndepartmentuid": facilityUid = true; break;
                        case "nfacilityuid": facilityUid = true; break;
                        case "ninventorybyuid": userUid = true; break;
                        case "nitemcost": return a.nItemCost == null ? string.Empty : Convert.ToString(a.nItemCost);
                        case "nmaintenancefacuid": facilityUid = true; break;
                        case "nmanufactureruid": facilityUid = true; break;
                        case "nquantity": return a.nQuantity == null ? string.Empty : Convert.ToString(a.nQuantity);
                        case "nreplacementcost": return a.nReplacementCost == null ? string.Empty : Convert.ToString(a.nReplacementCost);
                        case "nupdateuseruid": userUid = true; break;
                        case "nupdatefacilityuid": facilityUid = true; break;
                        case "nusecount": return a.nUseCount == null ? string.Empty : Convert.ToString(a.nUseCount);
                        case "taddtime": return DateTimeHelper.GetDateTimeAsString(a.tAddTime);
                        case "tassignedgroupdate": return DateTimeHelper.GetDateAsString(a.tAssignedGroupDate);
                        case "tinservicedate": return DateTimeHelper.GetDateAsString(a.tInServiceDate);
                        case "tinventorydate": return DateTimeHelper.GetDateAsString(a.tInventoryDate);
                        case "tpurchasedate": return DateTimeHelper.GetDateAsString(a.tPurchaseDate);
                        case "tstatusdate": return DateTimeHelper.GetDateAsString(a.tStatusDate);
                        case "tupdatetime": return DateTimeHelper.GetDateTimeAsString(a.tUpdateTime);
                        case "twarrantydate": return DateTimeHelper.GetDateAsString(a.tWarrantyDate);
                        // An unknown Assets field leaves both flags false. Neither lookup below
                        // runs, and the method ends at its final empty return.
                        default:
                            StorageLogger.Log("Field not supported!", LogVerbosity.Debug);
                            break;
                    }
                }
                else if (table.Equals("AssetEx", StringComparison.OrdinalIgnoreCase))
                {
                    // The AssetEx row is matched through its Asset navigation by barcode. The
                    // Assets row fetched above has already confirmed an active, undeleted asset
                    // with this barcode.
                    var b = (from ast in dataContext.AssetEx where ast.Asset.cBarcode == asset.Number && ast.lDeleted == 0 && ast.lActive != 0 select ast).FirstOrDefault();
                    if (b == null) { return string.Empty; }

                    switch (field)
                    {
                        case "cfield1": return b.cField1 ?? string.Empty;
                        case "cfield2": return b.cField2 ?? string.Empty;
                        case "cfield3": return b.cField3 ?? string.Empty;
                        case "cfield4": return b.cField4 ?? string.Empty;
                        case "cfield5": return b.cField5 ?? string.Empty;
                        case "cfield6": return b.cField6 ?? string.Empty;
                        case "cfield7": return b.cField7 ?? string.Empty;
                        case "cfield8": return b.cField8 ?? string.Empty;
                        case "cfield9": return b.cField9 ?? string.Empty;
                        case "cfield10": return b.cField10 ?? string.Empty;
                        case "cfield11": return b.cField11 ?? string.Empty;
                        case "cfield12": return b.cField12 ?? string.Empty;
                        case "cfield13": return b.cField13 ?? string.Empty;
                        case "cfield14": return b.cField14 ?? string.Empty;
                        case "cfield15": return b.cField15 ?? string.Empty;
                        case "cfield16": return b.cField16 ?? string.Empty;
                        case "cfield17": return b.cField17 ?? string.Empty;
                        case "cfield18": return b.cField18 ?? string.Empty;
                        case "cfield19": return b.cField19 ?? string.Empty;
                        case "cfield20": return b.cField20 ?? string.Empty;
                        case "cfield21": return b.cField21 ?? string.Empty;
                        case "cfield22": return b.cField22 ?? string.Empty;
                        case "cfield23": return b.cField23 ?? string.Empty;
                        case "cfield24": return b.cField24 ?? string.Empty;
                        case "cfield25": return b.cField25 ?? string.Empty;
                        case "cfield26": return b.cField26 ?? string.Empty;
                        case "cfield27": return b.cField27 ?? string.Empty;
                        case "cfield28": return b.cField28 ?? string.Empty;
                        case "cfield29": return b.cField29 ?? string.Empty;
                        case "cfield30": return b.cField30 ?? string.Empty;
                        case "cfield31": return b.cField31 ?? string.Empty;
                        case "cfield32": return b.cField32 ?? string.Empty;
                        case "cfield33": return b.cField33 ?? string.Empty;
                        case "cfield34": return b.cField34 ?? string.Empty;
                        case "cfield35": return b.cField35 ?? string.Empty;
                        // All ten tfield columns are formatted as dates only, through
                        // GetDateAsString.
                        case "tfield1": return DateTimeHelper.GetDateAsString(b.tField1);
                        case "tfield2": return DateTimeHelper.GetDateAsString(b.tField2);
                        case "tfield3": return DateTimeHelper.GetDateAsString(b.tField3);
                        case "tfield4": return DateTimeHelper.GetDateAsString(b.tField4);
                        case "tfield5": return DateTimeHelper.GetDateAsString(b.tField5);
                        case "tfield6": return DateTimeHelper.GetDateAsString(b.tField6);
                        case "tfield7": return DateTimeHelper.GetDateAsString(b.tField7);
                        case "tfield8": return DateTimeHelper.GetDateAsString(b.tField8);
                        case "tfield9": return DateTimeHelper.GetDateAsString(b.tField9);
                        case "tfield10": return DateTimeHelper.GetDateAsString(b.tField10);
                        // Unlike the Assets flags, a null AssetEx flag gives an empty string
                        // rather than "N". A stored value goes through ConvertFlagToYN.
                        case "lfield1": return  b.lField1 == null ? string.Empty : ConvertFlagToYN(b.lField1);
                        case "lfield2": return b.lField2 == null ? string.Empty : ConvertFlagToYN(b.lField2);
                        case "lfield3": return b.lField3 == null ? string.Empty : ConvertFlagToYN(b.lField3);
                        case "lfield4": return b.lField4 == null ? string.Empty : ConvertFlagToYN(b.lField4);
                        case "lfield5": return b.lField5 == null ? string.Empty : ConvertFlagToYN(b.lField5);
                        case "lfield6": return b.lField6 == null ? string.Empty : ConvertFlagToYN(b.lField6);
                        case "lfield7": return b.lField7 == null ? string.Empty : ConvertFlagToYN(b.lField7);
                        case "lfield8": return b.lField8 == null ? string.Empty : ConvertFlagToYN(b.lField8);
                        case "lfield9": return b.lField9 == null ? string.Empty : ConvertFlagToYN(b.lField9);
                        case "lfield10": return b.lField10 == null ? string.Empty : ConvertFlagToYN(b.lField10);
                        // A null numeric field gives an empty string. Otherwise Convert.ToString
                        // formats the stored value.
                        case "nfield1": return b.nField1 == null ? string.Empty : Convert.ToString(b.nField1);    
                        case "nfield2": return b.nField2 == null ? string.Empty : Convert.ToString(b.nField2);    
                        case "nfield3": return b.nField3 == null ? string.Empty : Convert.ToString(b.nField3);    
                        case "nfield4": return b.nField4 == null ? string.Empty : Convert.ToString(b.nField4);    
                        case "nfield5": return b.nField5 == null ? string.Empty : Convert.ToString(b.nField5);    
                        case "nfield6": return b.nField6 == null ? string.Empty : Convert.ToString(b.nField6);    
                        case "nfield7": return b.nField7 == null ? string.Empty : Convert.ToString(b.nField7);    
                        case "nfield8": return b.nField8 == null ? string.Empty : Convert.ToString(b.nField8);    
                        case "nfield9": return b.nField9 == null ? string.Empty : Convert.ToString(b.nField9);    
                        case "nfield10": return b.nField10 == null ? string.Empty : Convert.ToString(b.nField10);    
                        default:
                            StorageLogger.Log("Field not supported!", LogVerbosity.Debug);
                            break;
                    }
                }
                else
                {
                    // Only "assets" and "assetex" are accepted here. Users and Facilities are
                    // reachable only through the UID fields of the Assets table.
                    StorageLogger.Log("Table not supported!", LogVerbosity.Debug);
                    return string.Empty;
                }

                // At most one flag is set, because each switch case sets a single flag. User
                // lookup is tested first only as a matter of form.
                if (userUid)
                {
                    Guid? uType = null;

                    // This switch must list the same names as the userUid cases above. A name
                    // added to only one of the two switches ends at the null check below.
                    switch (field)
                    {
                        case "nadduseruid": uType = a.nAddUserUID; break;
                        case "ninventorybyuid": uType = a.nInventoryByUID; break;
                        case "nupdateuseruid": uType = a.nUpdateUserUID; break;
                    }

                    // uType is also null when the asset has no user UID stored for a listed field.
                    // That case logs the same "User field not supported!" message and returns
                    // empty.
                    if (uType == null)
                    {
                        StorageLogger.Log("User field not supported!", LogVerbosity.Debug);
                        return string.Empty;
                    }

                    // Only active, undeleted users are matched. A UID pointing to a removed user
                    // therefore gives an empty string.
                    var u = (from i in dataContext.Users where i.nUserUID == uType && i.lDeleted == 0 && i.lActive != 0 select i).FirstOrDefault();
                    // Concatenation treats a null name part as empty, and Trim removes the
                    // leftover space. For example, first name "Ann" with a null last name gives
                    // "Ann " and then "Ann". If both parts are null, " " trims to "".
                    return u == null ? string.Empty : (u.cFirstName + " " + u.cLastName).Trim();
                }
                else if (facilityUid)
                {
                    // Works like the user branch, but for the eight facility UID columns: the
                    // field name picks the column, and a null UID ends the lookup.
                    Guid? fType = null;

                    switch (field)
                    {
                        case "naddfacilityuid": fType = a.nAddFacilityUID; break;
                        case "nassignedfacuid": fType = a.nAssignedFacUID; break;
                        case "nauthorizedfacuid": fType = a.nAuthorizedFacUID; break;
                        case "ndepartmentuid": fType = a.nDepartmentUID; break;
                        case "nfacilityuid": fType = a.nFacilityUID; break;
                        case "nmaintenancefacuid": fType = a.nMaintenanceFacUID; break;
                        case "nmanufactureruid": fType = a.nManufacturerUID; break;
                        case "nupdatefacilityuid": fType = a.nUpdateFacilityUID; break;
                    }

                    // A null fType covers both a name missing from the switch above and an asset
                    // with no facility UID stored in that column.
                    if (fType == null)
                    {
                        StorageLogger.Log("Facility field not supported!", LogVerbosity.Debug);
                        return string.Empty;
                    }

                    var f = (from i in dataContext.Facilities where i.nFacilityUID == fType && i.lDeleted == 0 && i.lActive != 0 select i).FirstOrDefault();
                    // The ?? binds tighter than ?:, so this reads f == null ? "" :
                    // (f.cFacilityName ?? ""). A found facility with no name also gives an empty
                    // string.
                    return f == null ? string.Empty : f.cFacilityName ?? string.Empty;
                }
            }
            catch (Exception ex)
            {
                // Any exception from the queries, GetLatestCalibration or the formatting helpers
                // is logged here under the method name. The method then returns empty below.
                LogException(ex, "GetAssetFieldAsString");
            }

            // Reached after an unknown Assets or AssetEx field leaves the switch by break, or
            // after a caught exception.
            return string.Empty;
        }
    }
}
