/*
 * Reads calibration records through the shared OData dataContext and converts raw text into the
 * values those records store. The read methods keep only rows that are not soft-deleted (lDeleted
 * 0) and are active (lActive nonzero), with GetFileObject as the exception. Two of them follow
 * server continuations so that every page is returned. Units are resolved in two steps:
 * GetCachedUnitUID checks the in-memory Units cache, and UpsertUnit writes to the Units table and
 * then updates that cache. The class fields Units, Formats, dataContext, prePromptJson and
 * postPromptJson are shared with the rest of the partial class. The number converters parse with
 * invariant culture. Prompt shows a prompt file, reads the response back from the same file and
 * stores the raw text.
 */
using Selmetra.Calibration.DataTransfer;
using Selmetra.Calibration.Logger;
using Selmetra.Calibration.Metcal.Helpers;
using Zaltevik.Prompts;
using Metcal.Storage;
using RaldeNor;
using Microsoft.Data.OData;
using System;
using System.Collections.Generic;
using System.Data.Services.Client;
using System.Globalization;
using System.Linq;
using System.Text;

namespace MetConnect.Storage
{
    public partial class ConMetcalStorage : IMetcalStorage, IDisposable, IMobileStorage, IExportStorage, ICalStudioStorage
    {
        #region Query Methods
        /// <summary>
        /// Get the callSheetEx or null given the callSheetEx ID
        /// </summary>
        /// <param name="callSheetExUID">CallSheetEx UID</param>
        private CallSheetEx GetCallSheetEx(Guid callSheetExUID)
        {
            // Looks up one call sheet extension by UID and keeps only active, undeleted rows, so
            // an inactive or deleted row yields null just as a missing one does.
            StorageLogger.Log("GetCallSheetEx", LogVerbosity.Complex);
            StorageLogger.Log(String.Format("  ID: {0}", callSheetExUID), LogVerbosity.Simple);
            try
            {
                return (from c in dataContext.CallSheetExes
                        where c.nCallSheetExUID == callSheetExUID && c.lDeleted == 0 && c.lActive != 0
                        select c).FirstOrDefault();
            }
            catch (Exception ex)
            {
                // Failures are logged under this method's name and rethrown unchanged, so callers
                // still see the original exception. Most methods below follow the same
                // log-then-rethrow shape.
                LogException(ex, "GetCallSheetEx");
                throw;
            }
        }

        /// <summary>
        /// Resolves the procedure UID, given a procedure name
        /// </summary>
        /// <param name="procedureName">Name of the procedure.</param>
        /// <returns>procedure nUID</returns>
        private Guid? GetProcedureUid(string procedureName)
        {
            StorageLogger.Log("GetProcedureUid", LogVerbosity.Complex);
            StorageLogger.Log("  Procedure: " + procedureName, LogVerbosity.Simple);
            try
            {
                // Several active rows can share one procedure name, for example one per revision.
                // Ordering by tAddTime descending makes the most recently added row win. Unlike
                // GetProcedure, no revision filter is applied here.
                var strategiesForProcedure = (from p in dataContext.Procedures
                                              where p.cProcedureName == procedureName
                                              && p.lDeleted == 0
                                              && p.lActive != 0
                                              orderby p.tAddTime descending
                                              select p);

                // Get the first element in the enumerable or, if it doesn't contain any, return the default value (it would be null in this case since it is a reference type).
                return strategiesForProcedure.FirstOrDefault<Procedure>()?.nProcedureUID;
            }
            catch (Exception ex)
            {
                LogException(ex, "GetProcedureUid");
                throw;
            }
        }

        /// <summary>
        /// Gets a list of call sheet results for a give calibration
        /// </summary>
        /// <param name="nCallSheetUID">call sheet UID</param>
        /// <returns>list of CallSheetResult objects (this can be empty but will not be null)</returns>
        private IList<CallSheetResult> GetCallSheetResults(Guid nCallSheetUID)
        {
            StorageLogger.Log("GetCallSheetResults", LogVerbosity.Complex);
            StorageLogger.Log(String.Format("  ID: {0}", nCallSheetUID), LogVerbosity.Simple);
            try
            {
                var list = new List<CallSheetResult>();

                // The LINQ query is cast to DataServiceQuery so that Execute can be called
                // directly. This returns a QueryOperationResponse, which exposes the server's
                // continuation token; plain enumeration would not give access to it.
                var results = ((DataServiceQuery<CallSheetResult>)(from w in dataContext.CallSheetResults
                               where w.nCallSheetUID == nCallSheetUID && w.lDeleted == 0
                               && w.lActive != 0
                               select w)).Execute();

                QueryOperationResponse<CallSheetResult> response = (QueryOperationResponse<CallSheetResult>)results;

                // The service may return results in pages. Each pass copies the current page and
                // then asks for the next-page token, and a null token ends the loop. With 250
                // results in pages of 100, the loop runs three passes (100, 100 and 50). Without
                // the loop only the first page would come back.
                while (response != null)
                {
                    foreach (CallSheetResult result in response)
                    {
                        list.Add(result);
                    }

                    DataServiceQueryContinuation<CallSheetResult> token = response.GetContinuation();
                    if (token == null) break;

                    response = dataContext.Execute<CallSheetResult>(token);
                }

                // When nothing matches, the list is empty but never null.
                return list;
            }
            catch (Exception ex)
            {
                LogException(ex, "GetCallSheetResults");
                throw;
            }
        }

        /// <summary>
        /// Get the callSheetResultEx or null given the callSheetResulltEx ID
        /// </summary>
        /// <param name="nCallSheetResultUID">CallSheetResultEx UID</param>
        public CallSheetResultEx GetCallSheetResultEx(Guid nCallSheetResultUID)
        {
            StorageLogger.Log("GetCallSheetResultEx", LogVerbosity.Complex);
            StorageLogger.Log(String.Format("  ID: {0}", nCallSheetResultUID), LogVerbosity.Simple);
            try
            {
                // Uses the same active and undeleted filter as GetCallSheetEx, here for result
                // extensions. Returns null when no row qualifies.
                return (from x in dataContext.CallSheetResultExes
                        where x.nCallSheetResultUID == nCallSheetResultUID && x.lDeleted == 0
                        && x.lActive != 0
                        select x).FirstOrDefault();
            }
            catch (Exception ex)
            {
                LogException(ex, "GetCallSheetResultEx");
                throw;
            }
        }

        /// <summary>
        /// Retrieves all File objects
        /// </summary>
        public IList<File> GetFiles()
        {
            StorageLogger.Log("GetFiles", LogVerbosity.Complex);
            try
            {
                var list = new List<File>();

                // Uses the same paging pattern as GetCallSheetResults, here over every active,
                // undeleted File row. No other filter narrows the result.
                var files = ((DataServiceQuery<File>)(from w in dataContext.Files
                             where w.lDeleted == 0
                             && w.lActive != 0
                             select w)).Execute();

                QueryOperationResponse<File> response = (QueryOperationResponse<File>)files;

                while (response != null)
                {
                    foreach (File f in response)
                    {
                        list.Add(f);
                    }

                    DataServiceQueryContinuation<File> token = response.GetContinuation();
                    if (token == null) break;

                    response = dataContext.Execute<File>(token);
                }

                return list;
            }
            catch (Exception ex)
            {
                LogException(ex, "GetFiles");
                throw;
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Checks the cache for an existing record in the Units table. Returns the Unit UID in the cache.
        /// </summary>
        /// <remarks>
        /// If unit not in the cache, return NewRow
        /// </remarks>
        /// <param name="prefix">unit prefix</param>
        /// <param name="baseUnit">base unit</param>
        private Guid GetCachedUnitUID(string prefix, string baseUnit)
        {
            StorageLogger.Log("GetCachedUnitUID - Prefix: '" + (prefix ?? "null") + "' Base: '" + (baseUnit ?? "null") + "'", LogVerbosity.Simple);
            try
            {
                // Starts from the new-record sentinel. It is returned unchanged whenever no cached
                // unit matches, including when the cache search itself fails.
                var unitUid = GuidHelper.KnownGuids.GuidNewRecord;

                // Handle edge cases
                if (String.IsNullOrWhiteSpace(baseUnit))
                {
                    // A null, empty or whitespace-only base unit maps straight to the blank-unit
                    // UID without searching the cache.
                    StorageLogger.Log("Base unit is null or whitespace - use the 'blank' unit UID", LogVerbosity.Simple);
                    return GuidHelper.KnownGuids.GuidUnitsBlank;
                }

                baseUnit = baseUnit.Trim();

                if (string.IsNullOrEmpty(baseUnit))
                {                    
                    StorageLogger.Log("Trimmed base unit is null or empty - use the 'blank' unit UID", LogVerbosity.Simple);
                    return GuidHelper.KnownGuids.GuidUnitsBlank;
                }
                 
                // A null prefix stays null and adds nothing when concatenated below. For example,
                // prefix null and base " V " give the unitSymbol "V".
                prefix = prefix == null ? prefix : prefix.Trim();                 
                // The prefix is turned into a conversion-factor exponent and cast to decimal so
                // that it can be compared with nConversionFactor on the cached units.
                var exp = (decimal)Selmetra.Calibration.MigrationFunctions.VellaVan.GetConversionFactorExponentFromPrefix(prefix);                

                // Use the first character since it is required and does not allow whitespace 
                // (95% of derived units use 'T' for temperature - the 'T' code also exists in the Quantities table)
                int code = baseUnit[0];

                // We look in the Units cache in memory since this table is static. 
                // NOTE: Would need to refresh the cache if additional units are added later but such a feature is not available in the UI
                Unit result = null;
                // The symbol joins the prefix and the trimmed base: prefix "m" and base "V" give
                // "mV", with code 86, the char value of 'V'. A cached Unit must match on the
                // symbol (ignoring case), the code and the exponent.
                string unitSymbol = prefix + baseUnit;

                // The cache search has its own catch, so an error while scanning Units is only
                // logged. result stays null and the method returns the sentinel instead of
                // throwing.
                try
                {
                    StorageLogger.Log(String.Format("Checking Unit cache for: Unit symbol: '{0}'\tCode: '{1}'\tExponent: '{2}'", unitSymbol ?? "null", code, exp), LogVerbosity.Simple);
                    result = Units.FirstOrDefault((Unit u) =>
                    {
                        return string.Equals(u.cUnitSymbol, unitSymbol, StringComparison.InvariantCultureIgnoreCase)
                            && u.nCode == code
                            && u.nConversionFactor == exp;
                    });
                }
                catch (Exception ex)
                {
                    var logMessage = String.Format("GetCachedUnitUID (cache) Exception: {0} - Prefix: '{1}'\tBase: '{2}'\tSymbol: '{3}'\tCode: {4}\tExponent: {5}", ex.Message, prefix ?? "null", baseUnit ?? "null", unitSymbol ?? "null", code, exp);
                    StorageLogger.Log(logMessage, LogVerbosity.Simple);
                }

                if (result != null)
                {
                    StorageLogger.Log(String.Format("Unit was found in cache - ID: {0}", result.nUnitUID), LogVerbosity.Simple);
                    unitUid = result.nUnitUID;
                }
                else
                {
                    // In this branch the caller gets GuidNewRecord back. This method itself writes
                    // nothing to the cache or the table.
                    StorageLogger.Log("Unit not found in cache - needs to be added to the cache and possibly the Units table", LogVerbosity.Simple);
                }

                return unitUid;
            }
            catch (Exception ex)
            {
                LogException(ex, "GetCachedUnitUID (Prefix: '" + (prefix ?? "null") + "'\tBase Unit: '" + (baseUnit ?? "null") + "')");
                throw;
            }
        }

        /// <summary>
        /// Upserts (update/insert) a record into the Units table
        /// </summary>
        /// <param name="prefix">unit prefix</param>
        /// <param name="baseUnit">base unit</param>
        private Unit UpsertUnit(string prefix, string baseUnit)
        {
            StorageLogger.Log("UpsertUnit - Prefix: '" + (prefix ?? "null") + "' Base Unit: '" + (baseUnit ?? "null") + "'", LogVerbosity.Simple);
            try
            {
                // One UTC timestamp is reused for every time field written below, so a new row's
                // add, update and mobile times are identical.
                var modded = DateTime.UtcNow;
                var dbChanged = false;

                prefix = prefix == null ? prefix : prefix.Trim();

                // A null or empty base unit throws here. GetCachedUnitUID instead maps a blank
                // base unit to the blank unit.
                if (String.IsNullOrEmpty(baseUnit))
                {
                    throw new ApplicationException("Error creating unit - empty base unit is not allowed.");
                }

                baseUnit = baseUnit.Trim();
                string unitSymbol = string.Concat(prefix, baseUnit).Trim();
                int code = Selmetra.Calibration.MigrationFunctions.VellaVan.GetUnitCode(baseUnit);
                int conversionFactorExponent = Selmetra.Calibration.MigrationFunctions.VellaVan.GetConversionFactorExponentFromPrefix(prefix);

                StorageLogger.Log(String.Format("Looking for existing unit based on UnitSymbol: '{0}' Code: '{1}' Exponent: '{2}'", unitSymbol, code, conversionFactorExponent), LogVerbosity.Simple);

                // The table lookup ignores lActive and lDeleted. A deactivated or deleted row with
                // the same symbol, code and exponent is therefore revived rather than duplicated.
                var u = (from row in dataContext.Units
                         where row.cUnitSymbol.Equals(unitSymbol, StringComparison.InvariantCultureIgnoreCase)
                         && row.nCode == code
                         && row.nConversionFactor == conversionFactorExponent
                         select row).FirstOrDefault();

                if (u != null)
                {
                    StorageLogger.Log(String.Format("Existing unit found - Prefix: '{0}'\tBase Unit: '{1}'\tCode: {2}\tExponent: {3}\tActive: {4}\tDeleted: {5}", u.cPrefix, u.cBaseUnit, u.nCode, u.nConversionFactor, u.lActive, u.lDeleted), LogVerbosity.Simple);

                    // While unlikely for our static list, activate and undelete the Unit as necessary
                    if (u.lActive == 0 || u.lDeleted != 0) {
                        StorageLogger.Log("Updating Units table to activate/undelete the unit...", LogVerbosity.Simple);
                        // -1 is the stored value for true, matching ConvertBoolToInt. UpdateObject
                        // marks the entity as modified in the context so that SaveChanges sends
                        // it.
                        u.lActive = -1;
                        u.lDeleted = 0;
                        u.tUpdateTime = modded;
                        dataContext.UpdateObject(u);
                        dbChanged = true;
                    }
                }
                else
                {
                    StorageLogger.Log(String.Format("Unit not found in Units table; Creating a new Unit - Prefix: '{0}'\tBase Unit: '{1}'\tCode: {2}\tExponent: {3}", prefix ?? "null", baseUnit, code, conversionFactorExponent), LogVerbosity.Simple);

                    // A new unit gets a fresh GUID and is active and unapproved. Both its add and
                    // its update fields carry the default facility and user.
                    u = new Unit
                    {
                        nUnitUID = Guid.NewGuid(),
                        cUnitSymbol = unitSymbol,
                        cBaseUnit = baseUnit,
                        cPrefix = prefix,
                        nCode = code,
                        nConversionFactor = conversionFactorExponent,
                        lActive = -1,
                        lDeleted = 0,
                        lApproved = 0,
                        lAdded = 0,
                        nAddFacilityUID = DefaultRecords.GetDefaultFacilityUID(),
                        nAddUserUID = DefaultRecords.GetDefaultUserUID(),
                        tAddTime = modded,
                        nUpdateFacilityUID = DefaultRecords.GetDefaultFacilityUID(),
                        nUpdateUserUID = DefaultRecords.GetDefaultUserUID(),
                        tUpdateTime = modded,
                        tMobileTime = modded,
                        tSystemUpdateTime = null,
                        nImportUID = null
                    };

                    // AddToUnits only queues the insert in the context. Nothing reaches the
                    // service until SaveChanges below.
                    dataContext.AddToUnits(u);
                    dbChanged = true;
                }

                // An existing unit that is already active needs no write. It is returned without
                // saving, and the cache is left untouched.
                if (dbChanged)
                {
                    try
                    {
                        SaveChanges("upsert unit");
                    }
                    catch (Exception ex)
                    {
                        LogException(ex, "UpsertUnit (save)");
                        // A save failure is logged and rethrown as an ApplicationException that
                        // carries the original message. The outer catch then logs it a second time
                        // before rethrowing.
                        throw new ApplicationException("Error upserting unit - Could not save Unit. " + ex.Message);
                    }

                    // We just modified the underlying table so add unit to the Units cache in memory
                    StorageLogger.Log("Adding unit to Units cache...", LogVerbosity.Simple);
                    // The cache is updated only after a successful save, so this method adds to
                    // Units only units that were saved. The object added is the same one that is
                    // returned.
                    Units.Add(u);
                }

                return u;
            }
            catch (Exception ex)
            {
                LogException(ex, "UpsertUnit");
                throw;
            }
        }

        /// <summary>
        /// Creates a new Procedure object.
        /// </summary>
        /// <remarks>
        /// The general way we generate data is:
        ///     NOT create the record id
        ///     Loop through existing records looking for an identifying match
        ///     create if necessary
        /// </remarks>
        /// <param name="procName">Procedure name</param>
        /// <param name="revision">Revision</param>
        /// <param name="revisionDate">Revision date</param>
        /// <param name="category">Category name</param>
        /// <returns>Procedure object</returns>
        private Procedure CreateProcedure(string procName, string revision, DateTime revisionDate, Guid category)
        {
            StorageLogger.Log("CreateProcedure", LogVerbosity.Complex);
            StorageLogger.Log("  Procedure: " + procName, LogVerbosity.Simple);
            StorageLogger.Log("  Revision: " + revision, LogVerbosity.Simple);
            StorageLogger.Log(String.Format("  Revision date: {0}", revisionDate), LogVerbosity.Simple);
            StorageLogger.Log(String.Format("  Category: {0}", category), LogVerbosity.Simple);

            try
            {
                DateTime modded = DateTime.UtcNow;
                // Builds a calibration-type procedure in memory with a new GUID and active,
                // unapproved flags. It is neither added to dataContext nor saved here; making it
                // persist takes a separate add and SaveChanges.
                Procedure p = new Procedure
                {
                    nProcedureUID = Guid.NewGuid(),
                    cProcedureName = procName,
                    cProcedureType = CALIBRATION,
                    cRevision = revision,
                    tRevisionDate = revisionDate,
                    nCategoryUID = category,
                    lActive = -1,
                    lDeleted = 0,
                    lApproved = 0,
                    lAdded = 0,
                    nAddFacilityUID = DefaultRecords.GetDefaultFacilityUID(),
                    nAddUserUID = DefaultRecords.GetDefaultUserUID(),
                    tAddTime = modded,
                    nUpdateFacilityUID = DefaultRecords.GetDefaultFacilityUID(),
                    nUpdateUserUID = DefaultRecords.GetDefaultUserUID(),
                    tUpdateTime = modded,
                    tMobileTime = modded,
                    tSystemUpdateTime = null,
                    nImportUID = null
                };

                return p;
            }
            catch (Exception ex)
            {
                LogException(ex, "CreateProcedure");
                throw;
            }
        }

        /// <summary>
        /// Gets the procedure.
        /// </summary>
        /// <remarks>
        /// The general way we generate data is:
        ///     NOT create the record id
        ///     Loop through existing records looking for an identifying match
        ///     create if necessary
        /// </remarks>
        /// <param name="procName">Name of the procedure.</param>
        /// <param name="revision">The revision.</param>
        /// <returns>A Procedure object</returns>
        private Procedure GetProcedure(string procName, string revision)
        {
            StorageLogger.Log("GetProcedure", LogVerbosity.Complex);
            StorageLogger.Log("  Procedure: " + procName, LogVerbosity.Simple);
            StorageLogger.Log("  Revision: " + revision, LogVerbosity.Simple);

            try
            {
                // Requires an exact name and revision match among active, undeleted procedures.
                // The first row the service returns is used, and null means there is none.
                var p = (from row in dataContext.Procedures
                         where row.cProcedureName == procName && row.cRevision == revision && row.lDeleted == 0
                         && row.lActive != 0
                         select row).FirstOrDefault();

                return p;
            }
            catch (Exception ex)
            {
                LogException(ex, "GetProcedure");
                throw;
            }
        }

        /// <summary>
        /// Get the File object from the given ID
        /// </summary>
        /// <param name="nFileUID">File UID</param>
        private File GetFileObject(Guid nFileUID)
        {
            StorageLogger.Log("GetFileObject", LogVerbosity.Complex);
            StorageLogger.Log(String.Format("  ID: {0}", nFileUID), LogVerbosity.Simple);

            try
            {
                // No active or deleted filter applies here, so an inactive or soft-deleted file is
                // still returned. The result is null only when the UID is absent.
                var f = (from x in dataContext.Files
                         where x.nFileUID == nFileUID
                         select x).FirstOrDefault();
                return f;
            }
            catch (Exception ex)
            {
                LogException(ex, "GetFileObject");
                throw;
            }
        }

        /// <summary>
        /// Gets the format UID from the data
        /// </summary>
        /// <param name="data">resolution in numeric string</param>
        /// <returns></returns>
        internal Guid? GetFormatUID(string data)
        {
            // A null input returns null. An empty string still resolves a format, because its
            // scale stays -1.
            if (data == null)
            {
                return null;
            }

            try
            {
                // scale stays -1 unless a non-empty string is parsed. Formats maps a scale to a
                // format UID, so -1 selects whatever entry is stored under that key.
                int scale = -1;
                Guid format = GuidHelper.KnownGuids.GuidFormatsBlank;

                // Convert the European style data to US style
                if (!string.IsNullOrWhiteSpace(data))
                {
                    // Every comma becomes a dot so that the scale can be read with "." as the
                    // separator; "0,05" is read as "0.05".
                    if (data.Contains(','))
                    {
                        data = data.Replace(',', '.');
                    }
                }

                if (!String.IsNullOrEmpty(data))
                {
                    scale = Selmetra.Calibration.MigrationFunctions.VellaVan.GetScaleFromNumberString(data, ".", false);
                }

                // A scale with no entry in Formats is logged as an error. The method then falls
                // back to the maximum supported format rather than returning null.
                if (Formats.TryGetValue(scale, out format))
                {
                    return format;
                }
                else
                {
                    StorageLogger.Log(string.Format("Unable to locate a format for scale value {0} (original value: {1}). Using maximum supported format ({2})", scale, data, GuidHelper.KnownGuids.GuidFormatsMax), LogVerbosity.Error);
                    return GuidHelper.KnownGuids.GuidFormatsMax;
                }
            }
            catch (Exception ex)
            {
                LogException(ex, "GetFormatUID (Data: " + data + ")");
                throw;
            }
        }
        #endregion

        //Used for converting string to numbers
        #region Converter methods
        /// <summary>
        /// Converts/casts a string repr of a number to a decimal
        /// </summary>
        /// <param name="number">string repr of a number</param>
        /// <returns>converted number</returns>
        public decimal? ConvertToDecimal(string number)
        {
            // Null or empty input gives null. Otherwise null comes only from text that fails to
            // parse or overflows, because TryParse reports both by returning false.
            if (number == null || number.Length == 0)
            {
                return null;
            }

            try
            {
                decimal ret;

                // NumberStyles.Float accepts a sign, surrounding whitespace, a decimal point and
                // an exponent. Invariant culture makes "." the decimal separator, so "1.5E-3"
                // gives 0.0015 while "1,5" gives null.
                if (number.Contains("e") || number.Contains("E"))
                {
                    if (decimal.TryParse(number, NumberStyles.Float,
                        CultureInfo.InvariantCulture, out ret))
                    {
                        return ret;
                    }
                }

                if (decimal.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out ret))
                {
                    return ret;
                }
            }
            catch (Exception)
            {
                return null;
            }

            return null;
        }

        /// <summary>
        /// Converts a bool value to the correct int representation
        /// </summary>
        public int ConvertBoolToInt(bool value)
        {
            // Stored flags use -1 for true and 0 for false, the same values UpsertUnit and
            // CreateProcedure write to lActive and lDeleted.
            if (value == false)
            {
                return 0;
            }

            return -1;
        }

        /// <summary>
        /// Converts/casts a string repr of a number to an integer
        /// </summary>
        /// <param name="number">string repr of a number</param>
        /// <returns>converted number</returns>
        public int? ConvertToInt(string number)
        {
            // Null or empty input gives null.
            if (number == null || number.Length == 0)
            {
                return null;
            }

            try
            {
                int ret;

                // NumberStyles.Integer allows only a sign and surrounding whitespace. So "42"
                // gives 42, but "4.2", "1e3" and values beyond the int range give null.
                if (number.Contains("e") || number.Contains("E"))
                {
                    if (int.TryParse(number, NumberStyles.Integer,
                        CultureInfo.InvariantCulture, out ret))
                    {
                        return ret;
                    }
                }

                if (int.TryParse(number, NumberStyles.Integer,
                        CultureInfo.InvariantCulture, out ret))
                {
                    return ret;
                }
            }
            catch (Exception) { }

            return null;
        }

        /// <summary>
        /// Converts/casts a string repr of a number to a double
        /// </summary>
        /// <param name="number">string repr of a number</param>
        /// <returns>converted number</returns>
        public double? ConvertToDouble(string number)
        {
            // Follows the same rules as ConvertToDecimal with double precision; for example,
            // "2.5e3" gives 2500.
            if (number == null || number.Length == 0)
            {
                return null;
            }

            try
            {
                double ret;

                if (number.Contains("e") || number.Contains("E"))
                {
                    if (double.TryParse(number, NumberStyles.Float,
                        CultureInfo.InvariantCulture, out ret))
                    {
                        return ret;
                    }
                }

                if (double.TryParse(number, NumberStyles.Float,
                    CultureInfo.InvariantCulture, out ret))
                {
                    return ret;
                }
            }
            catch (Exception) { }

            return null;
        }

        /// <summary>
        /// Converts/casts a string repr of a number that was used to represent PPM to percent
        /// in MCC (range: -1000000 to 1000000)
        /// </summary>
        /// <param name="number">string repr of a number</param>
        /// <returns>converted number as a percent</returns>
        internal double? ConvertToDoublePpmToPercent(string number)
        {
            try
            {
                // One percent is 10,000 ppm, so the value is divided by 10000. For example, "5000"
                // gives 0.5, and the stated range of ±1000000 maps to ±100. Null or unparseable
                // input passes through as null.
                double? val = ConvertToDouble(number);
                return val == null ? null : val / 10000;
            }
            catch (Exception ex)
            {
                LogException(ex, "ConvertToDoublePpmToPercent (Number: " + number + ")");
                throw;
            }
        }
        #endregion

        //Prompt handler method
        #region Prompt method
        public IDictionary<string, KeyValuePair<string, string>> Prompt(ICalibration calibration, IAsset asset, string promptFile, string vars, bool isPrePrompt, bool showModal, out bool wasCancelled)
        {
            StorageLogger.Log("Prompt", LogVerbosity.Complex);
            StorageLogger.Log("  Asset: " + asset.Model + " " + asset.SerialNumber + " " + asset.Manufacturer, LogVerbosity.Simple);
            StorageLogger.Log("  promptFile: " + promptFile, LogVerbosity.Simple);
            StorageLogger.Log("  vars: " + vars, LogVerbosity.Simple);
            StorageLogger.Log("  isPrePrompt: " + isPrePrompt, LogVerbosity.Simple);
            StorageLogger.Log("  showModal: " + showModal, LogVerbosity.Simple);

            // wasCancelled is set before anything can fail. This lets callers tell a user cancel
            // (true with null) from a failure to show the prompt (false with null).
            wasCancelled = false;
            try
            {
                // A false result from ShowPrompt is treated as a cancel. The prompt is owned by
                // the main window and is modal when showModal is set.
                var promptCancel = !RuntimePrompts.ShowPrompt(promptFile, vars, showModal, Selmetra.Calibration.Metcal.Helpers.WindowHelper.MainWindow);
                if (promptCancel)
                {
                    wasCancelled = true;
                    return null;
                }
            }
            catch (Exception ex)
            {
                // Errors while showing the prompt are logged and swallowed, and null is returned.
                // Errors in the read step below are rethrown instead.
                LogException(ex, "Prompt");
                return null;
            }

            try
            {
                var variables = new Dictionary<string, KeyValuePair<string, string>>();

                // After the prompt returns, the same prompt file is read back as UTF-8, and its
                // whole text is treated as the response.
                var responseFromPrompt = System.IO.File.ReadAllText(promptFile, Encoding.UTF8);
                StorageLogger.Log("Response from Prompt: " + responseFromPrompt, LogVerbosity.Simple);

                var variablesFromReponse = RuntimePrompts.GetVariables(responseFromPrompt);
                foreach (var variable in variablesFromReponse)
                {
                    // Each variable is stored with an empty string as the pair's key and its value
                    // as the pair's value. Dictionary.Add throws if the same name arrives twice,
                    // and that exception is logged and rethrown.
                    variables.Add(variable.Key, new KeyValuePair<string, string>(string.Empty, variable.Value));
                }

                // The raw response is kept in a class field, prePromptJson or postPromptJson
                // depending on isPrePrompt. A later call of the same kind overwrites the earlier
                // text.
                if (isPrePrompt)
                {
                    prePromptJson = responseFromPrompt;
                }
                else
                {
                    postPromptJson = responseFromPrompt;
                }

                return variables;
            }
            catch (Exception ex)
            {
                LogException(ex, "Prompt (Read and get Variables)");
                throw;
            }
        }
        #endregion
    }
}
