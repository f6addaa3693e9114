/*
 * Reads calibration data for the storage class from a database context and hands it back as plain
 * values or text. System defaults are fetched once into the shared _sysDefaults dictionary. An
 * asset looked up by barcode is held in LastAsset, so a repeat lookup of the same barcode skips
 * the query until that entry expires. Procedure and datasheet file UIDs are resolved in a chain: a
 * type-procedure-default row leads to its procedure, and then to a file row. The four private
 * point lookups map a field name onto one column of a per-point table, and every query keeps only
 * rows with lDeleted equal to 0 and lActive nonzero.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Web;
using System.Windows;
using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Helpers;
using Metcal.Storage;
using Vellavan.Client;

namespace Vellavan.Storage
    {
    public partial class MtsMetcalStorage : IMetcalStorage, IPromptStorage, IDisposable
        {
        /// <summary>
        /// Returns the system defaults, keyed case-insensitively by property name. Only the ten
        /// property names listed in the query are ever loaded, so a lookup of any other name finds
        /// nothing. Errors are logged and answered with an empty dictionary instead of propagating
        /// to the caller.
        /// </summary>
        public IDictionary<string, string> GetSystemDefaults()
            {
            // The method name is logged on every call, including calls that return the cached
            // dictionary.
            StorageLogger.Log("GetSystemDefaults");
            try
                {
                // The query runs only while _sysDefaults is null. Once it is filled, later calls
                // return that same instance, so rows changed in the table afterwards are not seen
                // by this object.
                if (_sysDefaults == null)
                    {
                    // Query for only system defaults we actually use
                    var defaults = (from sd in dataContext.SystemDefaults
                        where
                        (sd.cProperty == "Uncert Coverage Factor" ||
                         sd.cProperty == "Uncert Sign Digits" ||
                         sd.cProperty == "Uncert Num Meas" ||
                         sd.cProperty == "Use Student T" ||
                         sd.cProperty == "Work Order - MET/CAL Work Order Creation" ||
                         sd.cProperty == "Receiving - Allow Multiple Work Orders" ||
                         sd.cProperty == "Download config files from database on startup" ||
                         sd.cProperty == "Create TPD Linkage from MET/CAL" ||
                         sd.cProperty == "Ignore time on In Calibration check" ||
                         sd.cProperty == "Labor - MET/CAL") && sd.lActive != 0 && sd.lDeleted == 0
                        select new
                            {
                            // Only property and value are projected. The query is deferred and
                            // reaches the database when the foreach below enumerates it, so a
                            // database error surfaces there and lands in the catch.
                            sd.cProperty,
                            sd.cValue
                            });
                    // OrdinalIgnoreCase lets a caller look up "use student t" and still find the
                    // row stored as "Use Student T".
                    _sysDefaults = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    foreach (var d in defaults)
                        {
                        // Rows whose value is null are skipped, so such a property is absent from
                        // the dictionary rather than present with a null value. Indexing it
                        // directly on a Dictionary throws KeyNotFoundException, while TryGetValue
                        // reports it missing.
                        if (d.cValue != null)
                            {
                            // The indexer overwrites instead of throwing on a duplicate key. If
                            // two active rows share a property name with values "1" then "0", the
                            // value enumerated last, "0", is kept.
                            _sysDefaults[d.cProperty] = d.cValue;
                            }
                        }
                    }
                return _sysDefaults;
                }
            catch (Exception ex)
                {
                // The fallback dictionary is created anew on each failure, is not assigned to
                // _sysDefaults, and uses the default case-sensitive comparer.
                LogException(ex, "GetSystemDefaults");
                return new Dictionary<string, string>();
                }
            }

        /// <summary>
        /// Looks up one active, non-deleted asset by barcode and returns it with its calibration
        /// interval set. Returns null when nothing matches or when any step throws.
        /// </summary>
        public IAsset GetAsset(string number, bool alwaysShowIntervalDialog = false)
            {
            StorageLogger.Log("GetAsset");
            // The barcode itself is written only at the hi verbosity level.
            StorageLogger.Log("  Barcode: " + number, LogVerbosity.hi);
            try
                {
                // Cache hit: the previous asset is returned when its Number equals the barcode,
                // ignoring case under the current culture, and the entry has not expired. This
                // skips both the query and SetCalInterval.
                if (LastAsset != null && (LastAsset.Asset as MtsAsset).Number.Equals(number, StringComparison.CurrentCultureIgnoreCase) && !LastAsset.IsExpired)
                    return LastAsset.Asset;

                // FirstOrDefault applies no ordering, so if several active rows share a barcode,
                // the row returned is up to the database.
                var mtsAsset = (from a in dataContext.Assets
                    where a.cBarcode == number && a.lDeleted == 0 && a.lActive != 0
                    select a).FirstOrDefault();
                // The result of ToAsset is what gets tested, not mtsAsset itself.
                var asset = mtsAsset.ToAsset();
                // A null result returns before LastAsset is touched, so a barcode with no asset is
                // queried again on every call, and the previously cached asset stays in place.
                if (asset == null)
                    return null;
                // SetCalInterval runs before the asset is cached, so a cached asset already
                // carries its interval when the cache check above returns it.
                SetCalInterval(asset as MtsAsset);
                // Each successful lookup replaces LastAsset, so only one asset is cached at a
                // time. The entry built with the argument 60 is reused by the check above until
                // its IsExpired turns true.
                LastAsset = new AssetCache(asset, 60);
                return LastAsset.Asset;
                }
            catch(Exception ex)
                {
                // Any failure, whether in the cache check, the query or SetCalInterval, is logged
                // and reported as null, the same result as an unknown barcode.
                LogException(ex, "GetAsset");
                return null;
                }
            }

        /// <summary>
        /// Returns the serial number of the active asset with this barcode, querying directly
        /// without reading or updating LastAsset.
        /// </summary>
        public string GetSerialNumber(string number)
            {
            StorageLogger.Log("GetSerialNumber");
            StorageLogger.Log("  Barcode: " + number, LogVerbosity.hi);
            try
                {
                var mtsAsset = (from a in dataContext.Assets
                    where a.cBarcode == number && a.lDeleted == 0 && a.lActive != 0
                    select a).FirstOrDefault();
                // A missing asset yields null through the null-conditional, whereas a failed query
                // yields String.Empty from the catch below.
                return mtsAsset?.cSerialNumber;
                }
            catch(Exception ex)
                {
                LogException(ex, "GetSerialNumber");
                return String.Empty;
                }
            }

        /// <summary>
        /// Parses the UID text and defers to the Guid overload. Text that is not a valid GUID
        /// returns String.Empty with no lookup and no log entry.
        /// </summary>
        public string GetProcedureNameByTpdUid(string uid)
            {
            if (!Guid.TryParse(uid, out Guid tpdUid)) return String.Empty;
            return GetProcedureNameByTpdUid(tpdUid);
            }

        /// <summary>
        /// String-facing wrapper over the private Guid overload below, with three outcomes. It
        /// returns null when the text is not a GUID, a pair of empty strings when the lookup throws
        /// or finds no default row, and otherwise the two UIDs as text, each empty where none was
        /// found.
        /// </summary>
        public Tuple<string, string> GetProcedureAndFileUids(string tpdUid)
            {
            if (!Guid.TryParse(tpdUid, out Guid guid)) return null;
            var result = GetProcedureAndFileUids(guid);
            // The private overload returns null only from its catch block, so this branch stands
            // for a logged database failure.
            if (result == null) return new Tuple<string, string>(String.Empty, String.Empty);
            // Example: a default row with its own template UID but an inactive procedure returns
            // an empty first item and the template UID's text as the second, provided the file row
            // is active.
            return new Tuple<string, string>(result.Item1?.ToString() ?? string.Empty, result.Item2?.ToString() ?? string.Empty);
            }

        /// <summary>
        /// Walks from a type-procedure-default row to its procedure and then to a datasheet file,
        /// returning both UIDs. A missing default row gives a tuple of two nulls rather than null
        /// itself.
        /// </summary>
        private Tuple<Guid?, Guid?> GetProcedureAndFileUids(Guid tpdUid)
            {
            StorageLogger.Log("GetProcedureAndFileUids");
            StorageLogger.Log($"  TPD: {tpdUid}", LogVerbosity.hi);
            Guid? procUid = null;
            Guid? fileUid = null;
            try
                {
                // Only an active, non-deleted default row counts. When none exists, both UIDs stay
                // null and no further queries run.
                var tpd = dataContext.TypeProcedureDefaults.Where(t => t.nTypeProcedureDefaultUID == tpdUid && t.lDeleted == 0 && t.lActive != 0).FirstOrDefault();
                if (tpd != null)
                    {
                    // The procedure must itself be active and non-deleted. Otherwise proc is null
                    // and procUid stays null, but the file lookup below still goes ahead.
                    var proc = (from p in dataContext.Procedures
                        where p.nProcedureUID == tpd.nProcedureUID && p.lDeleted == 0 && p.lActive != 0
                        select p).FirstOrDefault();
                    procUid = proc?.nProcedureUID;
                    StorageLogger.Log($"Procedure: {procUid} - {proc?.cProcedureName}", LogVerbosity.hi);
                    StorageLogger.Log($"Procedure Datasheet: {proc?.nAttTemplateUID}", LogVerbosity.hi);
                    StorageLogger.Log($"TypeProcedureDefault Datasheet: {tpd.nAttTemplateUID}", LogVerbosity.hi);
                    // The default row's template takes precedence, and the procedure's template is
                    // used only when the default row has none. With an inactive procedure, only
                    // the default row's template can supply a UID.
                    fileUid = tpd.nAttTemplateUID ?? proc?.nAttTemplateUID;
                    // The candidate UID is confirmed against the Files table before it is
                    // returned, so a UID is handed out only for a file row that exists.
                    if (fileUid != null)
                        {
                        StorageLogger.Log($"Checking PXE File availability: {fileUid}", LogVerbosity.hi);
                        var file = (from f in dataContext.Files
                            where f.nFileUID == fileUid && f.lDeleted == 0 && f.lActive != 0
                            select f).FirstOrDefault();
                        // Reassigning from the file row means a template UID whose file is
                        // missing, deleted or inactive comes back as null, even though the
                        // procedure UID may still be set.
                        fileUid = file?.nFileUID;
                        StorageLogger.Log($"PXE File: {fileUid} - {file?.cFileName}", LogVerbosity.hi);
                        }
                    }
                // procUid and fileUid are independent, so either may be null while the other holds
                // a value.
                return new Tuple<Guid?, Guid?>(procUid, fileUid);
                }
            catch(Exception ex)
                {
                LogException(ex, "GetProcedureUid");
                // Null here signals an exception to the string overload above, which turns it into
                // a pair of empty strings.
                return null;
                }
            }

        /// <summary>
        /// Returns one field of the point's uncertainty row as text, chosen by a lower-cased field
        /// name. A missing row or an unknown name gives String.Empty. Unlike the public lookups,
        /// exceptions are logged and rethrown, so the caller decides how to handle them.
        /// </summary>
        private string GetPointUncertaintiesValueAsString(Guid nPointUID, string field)
            {
            try
                {
                // No ordering is applied, so with more than one active uncertainty row for the
                // point, the row read depends on the database.
                var uncertainties = dataContext.PointUncertainties.Where(p => p.nPointUID == nPointUID && p.lDeleted == 0 && p.lActive != 0).FirstOrDefault();
                if (uncertainties == null)
                    return String.Empty;
                
                // ToLower makes the names case-insensitive under the current culture, so "COV_FAC"
                // matches "cov_fac". A null field throws here and goes through the catch below.
                switch(field.ToLower())
                    {
                    // Sensitivity and degrees-of-freedom entries are stored as strings and
                    // returned as they are, with null turned into String.Empty.
                    case "c1":
                        return uncertainties.cSensitivity1 ?? string.Empty;
                    case "c2":
                        return uncertainties.cSensitivity2 ?? string.Empty;
                    case "c3":
                        return uncertainties.cSensitivity3 ?? string.Empty;
                    case "c4":
                        return uncertainties.cSensitivity4 ?? string.Empty;
                    case "c5":
                        return uncertainties.cSensitivity5 ?? string.Empty;
                    case "c6":
                        return uncertainties.cSensitivity6 ?? string.Empty;
                    case "c7":
                        return uncertainties.cSensitivity7 ?? string.Empty;
                    case "c8":
                        return uncertainties.cSensitivity8 ?? string.Empty;
                    case "c9":
                        return uncertainties.cSensitivity9 ?? string.Empty;
                    case "c10":
                        return uncertainties.cSensitivity10 ?? string.Empty;
                    // The two coverage factors go to GetRawValueAsString with no format or unit
                    // UID, and neither has _p or _u companions in this switch.
                    case "cov_fac":
                        return GetRawValueAsString(uncertainties.nCoverageFactor);
                    case "df1":
                        return uncertainties.cDegreesOfFreedom1 ?? string.Empty;
                    case "df2":
                        return uncertainties.cDegreesOfFreedom2 ?? string.Empty;
                    case "df3":
                        return uncertainties.cDegreesOfFreedom3 ?? string.Empty;
                    case "df4":
                        return uncertainties.cDegreesOfFreedom4 ?? string.Empty;
                    case "df5":
                        return uncertainties.cDegreesOfFreedom5 ?? string.Empty;
                    case "df6":
                        return uncertainties.cDegreesOfFreedom6 ?? string.Empty;
                    case "df7":
                        return uncertainties.cDegreesOfFreedom7 ?? string.Empty;
                    case "df8":
                        return uncertainties.cDegreesOfFreedom8 ?? string.Empty;
                    case "df9":
                        return uncertainties.cDegreesOfFreedom9 ?? string.Empty;
                    case "df10":
                        return uncertainties.cDegreesOfFreedom10 ?? string.Empty;
                    // Numeric quantities follow one naming pattern. The bare name passes the value
                    // and its format UID to GetFormattedValue, the _p suffix passes the unit UID
                    // to GetPrefix, and the _u suffix passes that same unit UID to GetBaseUnit.
                    // For example, dom_uncert_u reads nUncertaintyDominantUnitUID.
                    case "dom_uncert":
                        return GetFormattedValue(uncertainties.nUncertaintyDominant, uncertainties.nUncertaintyDominantFormatUID);
                    case "dom_uncert_p":
                        return GetPrefix(uncertainties.nUncertaintyDominantUnitUID);
                    case "dom_uncert_u":
                        return GetBaseUnit(uncertainties.nUncertaintyDominantUnitUID);
                    // Flag columns go through GetIntValueAsString, as do st_t_flag here and the
                    // logical fields in the last method.
                    case "dominant":
                        return GetIntValueAsString(uncertainties.lDominant);
                    case "exp_uncert":
                        return GetFormattedValue(uncertainties.nUncertaintyExpanded, uncertainties.nUncertaintyExpandedFormatUID);
                    case "exp_uncert_p":
                        return GetPrefix(uncertainties.nUncertaintyExpandedUnitUID);
                    case "exp_uncert_u":
                        return GetBaseUnit(uncertainties.nUncertaintyExpandedUnitUID);
                    case "guardband_ll":
                        return GetFormattedValue(uncertainties.nGuardBandLower, uncertainties.nGuardBandLowerFormatUID);
                    case "guardband_ll_p":
                        return GetPrefix(uncertainties.nGuardBandLowerUnitUID);
                    case "guardband_ll_u":
                        return GetBaseUnit(uncertainties.nGuardBandLowerUnitUID);
                    case "guardband_meth":
                        return  uncertainties.cGuardBandMethod ?? string.Empty;
                    case "guardband_ul":
                        return GetFormattedValue(uncertainties.nGuardBandUpper, uncertainties.nGuardBandUpperFormatUID);
                    case "guardband_ul_p":
                        return GetPrefix(uncertainties.nGuardBandUpperUnitUID);
                    case "guardband_ul_u":
                        return GetBaseUnit(uncertainties.nGuardBandUpperUnitUID);
                    case "lower_limit":
                        return GetFormattedValue(uncertainties.nLowerLimit, uncertainties.nLowerLimitFormatUID);
                    case "lower_limit_p":
                        return GetPrefix(uncertainties.nLowerLimitUnitUID);
                    case "lower_limit_u":
                        return GetBaseUnit(uncertainties.nLowerLimitUnitUID);
                    case "mod1":
                        return GetFormattedValue(uncertainties.nModifier1, uncertainties.nModifier1FormatUID);
                    case "mod1_p":
                        return GetPrefix(uncertainties.nModifier1UnitUID);
                    case "mod1_u":
                        return GetBaseUnit(uncertainties.nModifier1UnitUID);
                    case "s1":
                        return GetFormattedValue(uncertainties.nS1, uncertainties.nS1FormatUID);
                    case "s1_p":
                        return GetPrefix(uncertainties.nS1UnitUID);
                    case "s1_u":
                        return GetBaseUnit(uncertainties.nS1UnitUID);
                    case "s2":
                        return GetFormattedValue(uncertainties.nS2, uncertainties.nS2FormatUID);
                    case "s2_p":
                        return GetPrefix(uncertainties.nS2UnitUID);
                    case "s2_u":
                        return GetBaseUnit(uncertainties.nS2UnitUID);
                    // st_t returns the stored text column, while st_t_flag below reads the
                    // separate integer column of the same row.
                    case "st_t":
                        return uncertainties.cStudentsT ?? string.Empty;
                    case "st_t_flag":
                        return GetIntValueAsString(uncertainties.lStudentsT);
                    case "std_uncert":
                        return GetFormattedValue(uncertainties.nUncertaintyStandard, uncertainties.nUncertaintyStandardFormatUID);
                    case "std_uncert_p":
                        return GetPrefix(uncertainties.nUncertaintyStandardUnitUID);
                    case "std_uncert_u":
                        return GetBaseUnit(uncertainties.nUncertaintyStandardUnitUID);
                    case "sys_cov_fac":
                        return GetRawValueAsString(uncertainties.nSystemCoverageFactor);
                    case "u1":
                        return GetFormattedValue(uncertainties.nUncertaintyParameter1, uncertainties.nUncertaintyParameter1FormatUID);
                    case "u1_p":
                        return GetPrefix(uncertainties.nUncertaintyParameter1UnitUID);
                    case "u1_u":
                        return GetBaseUnit(uncertainties.nUncertaintyParameter1UnitUID);
                    case "u2":
                        return GetFormattedValue(uncertainties.nUncertaintyParameter2, uncertainties.nUncertaintyParameter2FormatUID);
                    case "u2_p":
                        return GetPrefix(uncertainties.nUncertaintyParameter2UnitUID);
                    case "u2_u":
                        return GetBaseUnit(uncertainties.nUncertaintyParameter2UnitUID);
                    case "u3":
                        return GetFormattedValue(uncertainties.nUncertaintyParameter3, uncertainties.nUncertaintyParameter3FormatUID);
                    case "u3_p":
                        return GetPrefix(uncertainties.nUncertaintyParameter3UnitUID);
                    case "u3_u":
                        return GetBaseUnit(uncertainties.nUncertaintyParameter3UnitUID);
                    case "u4":
                        return GetFormattedValue(uncertainties.nUncertaintyParameter4, uncertainties.nUncertaintyParameter4FormatUID);
                    case "u4_p":
                        return GetPrefix(uncertainties.nUncertaintyParameter4UnitUID);
                    case "u4_u":
                        return GetBaseUnit(uncertainties.nUncertaintyParameter4UnitUID);
                    case "u5":
                        return GetFormattedValue(uncertainties.nUncertaintyParameter5, uncertainties.nUncertaintyParameter5FormatUID);
                    case "u5_p":
                        return GetPrefix(uncertainties.nUncertaintyParameter5UnitUID);
                    case "u5_u":
                        return GetBaseUnit(uncertainties.nUncertaintyParameter5UnitUID);
                    case "u6":
                        return GetFormattedValue(uncertainties.nUncertaintyParameter6, uncertainties.nUncertaintyParameter6FormatUID);
                    case "u6_p":
                        return GetPrefix(uncertainties.nUncertaintyParameter6UnitUID);
                    case "u6_u":
                        return GetBaseUnit(uncertainties.nUncertaintyParameter6UnitUID);
                    case "u7":
                        return GetFormattedValue(uncertainties.nUncertaintyParameter7, uncertainties.nUncertaintyParameter7FormatUID);
                    case "u7_p":
                        return GetPrefix(uncertainties.nUncertaintyParameter7UnitUID);
                    case "u7_u":
                        return GetBaseUnit(uncertainties.nUncertaintyParameter7UnitUID);
                    case "u8":
                        return GetFormattedValue(uncertainties.nUncertaintyParameter8, uncertainties.nUncertaintyParameter8FormatUID);
                    case "u8_p":
                        return GetPrefix(uncertainties.nUncertaintyParameter8UnitUID);
                    case "u8_u":
                        return GetBaseUnit(uncertainties.nUncertaintyParameter8UnitUID);
                    case "u9":
                        return GetFormattedValue(uncertainties.nUncertaintyParameter9, uncertainties.nUncertaintyParameter9FormatUID);
                    case "u9_p":
                        return GetPrefix(uncertainties.nUncertaintyParameter9UnitUID);
                    case "u9_u":
                        return GetBaseUnit(uncertainties.nUncertaintyParameter9UnitUID);
                    case "u10":
                        return GetFormattedValue(uncertainties.nUncertaintyParameter10, uncertainties.nUncertaintyParameter10FormatUID);
                    case "u10_p":
                        return GetPrefix(uncertainties.nUncertaintyParameter10UnitUID);
                    case "u10_u":
                        return GetBaseUnit(uncertainties.nUncertaintyParameter10UnitUID);
                    case "uncert_method":
                        return uncertainties.cUncertaintyMethod ?? string.Empty;
                    case "upper_limit":
                        return GetFormattedValue(uncertainties.nUpperLimit, uncertainties.nUpperLimitFormatUID);
                    case "upper_limit_p":
                        return GetPrefix(uncertainties.nUpperLimitUnitUID);
                    case "upper_limit_u":
                        return GetBaseUnit(uncertainties.nUpperLimitUnitUID);

                    // Names not listed, including ones that belong to the other point tables, land
                    // here and return String.Empty rather than raising an error, so a misspelled
                    // field name passes silently.
                    default:
                        return String.Empty;
                    }
                }
            catch(Exception ex)
                {
                LogException(ex, "GetPointUncertaintiesValueAsString");
                // The bare throw rethrows the same exception with its original stack trace after
                // it has been logged.
                throw;
                }
            }

        /// <summary>
        /// Same lookup shape for the point's extra string row. Each recognised name maps to one
        /// numbered cField column in a fixed order, from deg_free at cField001 through wave2 at
        /// cField014.
        /// </summary>
        private string GetPointExStringsValueAsString(Guid nPointUID, string field)
            {
            try
                {
                // A point without an active string row answers every name with String.Empty.
                var exStrings = dataContext.PointExStrings.Where(p => p.nPointUID == nPointUID && p.lDeleted == 0 && p.lActive != 0).FirstOrDefault();
                if (exStrings == null)
                    return String.Empty;
                
                // Names are compared after lower-casing, so "Tc_Type" reads cField008.
                switch(field.ToLower())
                    {
                    case "deg_free":
                        return exStrings.cField001 ?? string.Empty;
                    case "dpf":
                        return exStrings.cField002 ?? string.Empty;
                    case "dpf_polarity":
                        return exStrings.cField003 ?? string.Empty;
                    case "mod_source":
                        return exStrings.cField004 ?? string.Empty;
                    case "polarity":
                        return exStrings.cField005 ?? string.Empty;
                    case "rtd_type":
                        return exStrings.cField006 ?? string.Empty;
                    case "sense":
                        return exStrings.cField007 ?? string.Empty;
                    case "tc_type":
                        return exStrings.cField008 ?? string.Empty;
                    case "test_step":
                        return exStrings.cField009 ?? string.Empty;
                    case "test_step2":
                        return exStrings.cField010 ?? string.Empty;
                    case "tur":
                        return exStrings.cField011 ?? string.Empty;
                    case "video":
                        return exStrings.cField012 ?? string.Empty;
                    case "wave1":
                        return exStrings.cField013 ?? string.Empty;
                    case "wave2":
                        return exStrings.cField014 ?? string.Empty;
                    // Any other name, including numeric ones such as nominal, returns String.Empty
                    // here.
                    default:
                        return String.Empty;
                    }
                }
            catch(Exception ex)
                {
                LogException(ex, "GetPointExStringsValueAsString");
                // Errors are logged under this method's name and then rethrown to the caller.
                throw;
                }
            }

        /// <summary>
        /// Reads the point's extra numeric row, where each of 29 quantities occupies a numbered
        /// nField column with its own format and unit UID columns. Each quantity is selected
        /// through its bare, _p or _u name.
        /// </summary>
        private string GetPointExNumericsValueAsString(Guid nPointUID, string field)
            {
            try
                {
                // A missing row yields String.Empty for every name, including the _p and _u
                // variants.
                var exNumerics = dataContext.PointExNumerics.Where(p => p.nPointUID == nPointUID && p.lDeleted == 0 && p.lActive != 0).FirstOrDefault();
                if (exNumerics == null)
                    return String.Empty;
                
                switch(field.ToLower())
                    {
                    // Example: am_depth, am_depth_p and am_depth_u all read nField001. The first
                    // uses its format UID; the other two use the same unit UID, once for the
                    // prefix and once for the base unit.
                    case "am_depth":
                        return GetFormattedValue(exNumerics.nField001, exNumerics.nField001FormatUID);
                    case "am_depth_p":
                        return GetPrefix(exNumerics.nField001UnitUID);
                    case "am_depth_u":
                        return GetBaseUnit(exNumerics.nField001UnitUID);
                    case "ampl1":
                        return GetFormattedValue(exNumerics.nField002, exNumerics.nField002FormatUID);
                    case "ampl1_p":
                        return GetPrefix(exNumerics.nField002UnitUID);
                    case "ampl1_u":
                        return GetBaseUnit(exNumerics.nField002UnitUID);
                    case "ampl2":
                        return GetFormattedValue(exNumerics.nField003, exNumerics.nField003FormatUID);
                    case "ampl2_p":
                        return GetPrefix(exNumerics.nField003UnitUID);
                    case "ampl2_u":
                        return GetBaseUnit(exNumerics.nField003UnitUID);
                    case "corr_unc":
                        return GetFormattedValue(exNumerics.nField004, exNumerics.nField004FormatUID);
                    case "corr_unc_p":
                        return GetPrefix(exNumerics.nField004UnitUID);
                    case "corr_unc_u":
                        return GetBaseUnit(exNumerics.nField004UnitUID);
                    case "dc_offset":
                        return GetFormattedValue(exNumerics.nField005, exNumerics.nField005FormatUID);
                    case "dc_offset_p":
                        return GetPrefix(exNumerics.nField005UnitUID);
                    case "dc_offset_u":
                        return GetBaseUnit(exNumerics.nField005UnitUID);
                    case "dev":
                        return GetFormattedValue(exNumerics.nField006, exNumerics.nField006FormatUID);
                    case "dev_p":
                        return GetPrefix(exNumerics.nField006UnitUID);
                    case "dev_u":
                        return GetBaseUnit(exNumerics.nField006UnitUID);
                    case "duty_cycle":
                        return GetFormattedValue(exNumerics.nField007, exNumerics.nField007FormatUID);
                    case "duty_cycle_p":
                        return GetPrefix(exNumerics.nField007UnitUID);
                    case "duty_cycle_u":
                        return GetBaseUnit(exNumerics.nField007UnitUID);
                    case "expv":
                        return GetFormattedValue(exNumerics.nField008, exNumerics.nField008FormatUID);
                    case "expv_p":
                        return GetPrefix(exNumerics.nField008UnitUID);
                    case "expv_u":
                        return GetBaseUnit(exNumerics.nField008UnitUID);
                    case "fall":
                        return GetFormattedValue(exNumerics.nField009, exNumerics.nField009FormatUID);
                    case "fall_p":
                        return GetPrefix(exNumerics.nField009UnitUID);
                    case "fall_u":
                        return GetBaseUnit(exNumerics.nField009UnitUID);
                    case "fixq":
                        return GetFormattedValue(exNumerics.nField010, exNumerics.nField010FormatUID);
                    case "fixq_p":
                        return GetPrefix(exNumerics.nField010UnitUID);
                    case "fixq_u":
                        return GetBaseUnit(exNumerics.nField010UnitUID);
                    case "fm_dev":
                        return GetFormattedValue(exNumerics.nField011, exNumerics.nField011FormatUID);
                    case "fm_dev_p":
                        return GetPrefix(exNumerics.nField011UnitUID);
                    case "fm_dev_u":
                        return GetBaseUnit(exNumerics.nField011UnitUID);
                    case "freq1":
                        return GetFormattedValue(exNumerics.nField012, exNumerics.nField012FormatUID);
                    case "freq1_p":
                        return GetPrefix(exNumerics.nField012UnitUID);
                    case "freq1_u":
                        return GetBaseUnit(exNumerics.nField012UnitUID);
                    case "freq2":
                        return GetFormattedValue(exNumerics.nField013, exNumerics.nField013FormatUID);
                    case "freq2_p":
                        return GetPrefix(exNumerics.nField013UnitUID);
                    case "freq2_u":
                        return GetBaseUnit(exNumerics.nField013UnitUID);
                    case "i_imped":
                        return GetFormattedValue(exNumerics.nField014, exNumerics.nField014FormatUID);
                    case "i_imped_p":
                        return GetPrefix(exNumerics.nField014UnitUID);
                    case "i_imped_u":
                        return GetBaseUnit(exNumerics.nField014UnitUID);
                    case "nominal":
                        return GetFormattedValue(exNumerics.nField015, exNumerics.nField015FormatUID);
                    case "nominal_p":
                        return GetPrefix(exNumerics.nField015UnitUID);
                    case "nominal_u":
                        return GetBaseUnit(exNumerics.nField015UnitUID);
                    case "o_imped1":
                        return GetFormattedValue(exNumerics.nField016, exNumerics.nField016FormatUID);
                    case "o_imped1_p":
                        return GetPrefix(exNumerics.nField016UnitUID);
                    case "o_imped1_u":
                        return GetBaseUnit(exNumerics.nField016UnitUID);
                    case "o_imped2":
                        return GetFormattedValue(exNumerics.nField017, exNumerics.nField017FormatUID);
                    case "o_imped2_p":
                        return GetPrefix(exNumerics.nField017UnitUID);
                    case "o_imped2_u":
                        return GetBaseUnit(exNumerics.nField017UnitUID);
                    case "per1":
                        return GetFormattedValue(exNumerics.nField018, exNumerics.nField018FormatUID);
                    case "per1_p":
                        return GetPrefix(exNumerics.nField018UnitUID);
                    case "per1_u":
                        return GetBaseUnit(exNumerics.nField018UnitUID);
                    case "per2":
                        return GetFormattedValue(exNumerics.nField019, exNumerics.nField019FormatUID);
                    case "per2_p":
                        return GetPrefix(exNumerics.nField019UnitUID);
                    case "per2_u":
                        return GetBaseUnit(exNumerics.nField019UnitUID);
                    case "phase":
                        return GetFormattedValue(exNumerics.nField020, exNumerics.nField020FormatUID);
                    case "phase_p":
                        return GetPrefix(exNumerics.nField020UnitUID);
                    case "phase_u":
                        return GetBaseUnit(exNumerics.nField020UnitUID);
                    case "phase_dev":
                        return GetFormattedValue(exNumerics.nField021, exNumerics.nField021FormatUID);
                    case "phase_dev_p":
                        return GetPrefix(exNumerics.nField021UnitUID);
                    case "phase_dev_u":
                        return GetBaseUnit(exNumerics.nField021UnitUID);
                    case "power":
                        return GetFormattedValue(exNumerics.nField022, exNumerics.nField022FormatUID);
                    case "power_p":
                        return GetPrefix(exNumerics.nField022UnitUID);
                    case "power_u":
                        return GetBaseUnit(exNumerics.nField022UnitUID);
                    case "pulse_width":
                        return GetFormattedValue(exNumerics.nField023, exNumerics.nField023FormatUID);
                    case "pulse_width_p":
                        return GetPrefix(exNumerics.nField023UnitUID);
                    case "pulse_width_u":
                        return GetBaseUnit(exNumerics.nField023UnitUID);
                    case "rise":
                        return GetFormattedValue(exNumerics.nField024, exNumerics.nField024FormatUID);
                    case "rise_p":
                        return GetPrefix(exNumerics.nField024UnitUID);
                    case "rise_u":
                        return GetBaseUnit(exNumerics.nField024UnitUID);
                    case "rtd_nom_res":
                        return GetFormattedValue(exNumerics.nField025, exNumerics.nField025FormatUID);
                    case "rtd_nom_res_p":
                        return GetPrefix(exNumerics.nField025UnitUID);
                    case "rtd_nom_res_u":
                        return GetBaseUnit(exNumerics.nField025UnitUID);
                    case "trigger_skew":
                        return GetFormattedValue(exNumerics.nField026, exNumerics.nField026FormatUID);
                    case "trigger_skew_p":
                        return GetPrefix(exNumerics.nField026UnitUID);
                    case "trigger_skew_u":
                        return GetBaseUnit(exNumerics.nField026UnitUID);
                    case "uut_ind":
                        return GetFormattedValue(exNumerics.nField027, exNumerics.nField027FormatUID);
                    case "uut_ind_p":
                        return GetPrefix(exNumerics.nField027UnitUID);
                    case "uut_ind_u":
                        return GetBaseUnit(exNumerics.nField027UnitUID);
                    case "uut_res":
                        return GetFormattedValue(exNumerics.nField028, exNumerics.nField028FormatUID);
                    case "uut_res_p":
                        return GetPrefix(exNumerics.nField028UnitUID);
                    case "uut_res_u":
                        return GetBaseUnit(exNumerics.nField028UnitUID);
                    case "varq":
                        return GetFormattedValue(exNumerics.nField029, exNumerics.nField029FormatUID);
                    case "varq_p":
                        return GetPrefix(exNumerics.nField029UnitUID);
                    case "varq_u":
                        return GetBaseUnit(exNumerics.nField029UnitUID);
                    // Unknown names, including string or logical field names, return String.Empty.
                    default:
                        return String.Empty;
                    }
                }
            catch(Exception ex)
                {
                LogException(ex, "GetPointExNumericsValueAsString");
                // Logged and rethrown, matching the other point lookups.
                throw;
                }
            }

        /// <summary>
        /// Reads one of three integer flags from the point's extra logical row and returns it as
        /// text through GetIntValueAsString.
        /// </summary>
        private string GetPointExLogicalsValueAsString(Guid nPointUID, string field)
            {
            try
                {
                // As with the other point tables, a missing active row makes every flag read as
                // String.Empty rather than as zero.
                var exLogicals = dataContext.PointExLogicals.Where(p => p.nPointUID == nPointUID && p.lDeleted == 0 && p.lActive != 0).FirstOrDefault();
                if (exLogicals == null)
                    return String.Empty;
                
                switch(field.ToLower())
                    {
                    // corr_flag, meas_flag and ws_flag map to lField001, lField002 and lField003,
                    // in that order.
                    case "corr_flag":
                        return GetIntValueAsString(exLogicals.lField001);
                    case "meas_flag":
                        return GetIntValueAsString(exLogicals.lField002);
                    case "ws_flag":
                        return GetIntValueAsString(exLogicals.lField003);
                    // An unrecognised flag name returns String.Empty, the same result as a missing
                    // row, so the two cases cannot be told apart from the return value.
                    default:
                        return String.Empty;
                    }
                }
            catch(Exception ex)
                {
                LogException(ex, "GetPointExLogicalsValueAsString");
                // Rethrown after logging, like the other three point lookups, so the caller sees
                // the failure.
                throw;
                }
            }
        }
    }
