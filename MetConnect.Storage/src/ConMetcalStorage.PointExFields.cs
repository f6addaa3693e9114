/*
 * Resolves named calibration-point fields to display strings, reads uncertainty-related system
 * defaults, releases a held license, and loads assets and call sheets, all through the shared
 * dataContext. Each point-field reader fetches the first row for a point that has lDeleted == 0
 * and lActive != 0 from one extension table: uncertainties, strings, numerics or logicals. It then
 * maps a lowercased key to a column. Numeric keys come in triples: the bare key is formatted with
 * its format UID, and the "_p" and "_u" keys give the prefix and base unit of the matching unit
 * UID. Barcode asset lookups are cached in LastAsset, and each loaded asset passes through
 * SetCalInterval before it is returned.
 */
using Selmetra.Calibration.Logger;
using Selmetra.Calibration.Metcal.Dialogs;
using Selmetra.Calibration.Metcal.Helpers;
using Microsoft.Data.OData;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Services.Client;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using RaldeNor;
using Metcal.Storage;
using System.Windows.Controls;
using System.Diagnostics.Eventing.Reader;

namespace MetConnect.Storage
{
    public partial class ConMetcalStorage : IMetcalStorage, IDisposable, IMobileStorage, IExportStorage, ICalStudioStorage
    {
        /// <summary>
        /// Returns one uncertainty value of a point as text, chosen by a case-insensitive key. The
        /// point's row is fetched again on every call, so reading the value, prefix and unit of one
        /// quantity takes three queries. FirstOrDefault has no ordering, so if a point has several
        /// active, non-deleted rows, the backing query decides which one is used. For example,
        /// "EXP_UNCERT_P" lowercases to "exp_uncert_p" and returns
        /// GetPrefix(c.nUncertaintyExpandedUnitUID).
        /// </summary>
        private string GetPointUncertaintiesValueAsString(Guid nPointUID, string field)
        {
            try{
                PointUncertainty c = dataContext.PointUncertainties
                                        .Where(p => p.nPointUID == nPointUID && p.lDeleted == 0 && p.lActive != 0)
                                        .FirstOrDefault();
                // A missing row gives the same empty string as an unknown key or a null column, so
                // callers cannot tell these cases apart.
                if (c == null)
                {
                    return string.Empty;
                }
                // ToLower runs inside the try block, so a null field throws there and is logged
                // and rethrown like a query failure. Text columns are returned as stored, with
                // null mapped to empty. Measured quantities go through GetFormattedValue with
                // their paired format UID.
                switch (field.ToLower())
                {
                    case "c1":
                        return c.cSensitivity1 ?? string.Empty;
                    case "c2":
                        return c.cSensitivity2 ?? string.Empty;
                    case "c3":
                        return c.cSensitivity3 ?? string.Empty;
                    case "c4":
                        return c.cSensitivity4 ?? string.Empty;
                    case "c5":
                        return c.cSensitivity5 ?? string.Empty;
                    case "c6":
                        return c.cSensitivity6 ?? string.Empty;
                    case "c7":
                        return c.cSensitivity7 ?? string.Empty;
                    case "c8":
                        return c.cSensitivity8 ?? string.Empty;
                    case "c9":
                        return c.cSensitivity9 ?? string.Empty;
                    case "c10":
                        return c.cSensitivity10 ?? string.Empty;
                    case "cov_fac":
                        // Coverage factors have no format or unit columns here, so they go through
                        // GetRawValueAsString and not the formatting helper.
                        return GetRawValueAsString(c.nCoverageFactor);
                    case "df1":
                        // The df1 to df10 degrees of freedom are stored as text columns and are
                        // returned unconverted, like the c1 to c10 sensitivities above.
                        return c.cDegreesOfFreedom1 ?? string.Empty;
                    case "df2":
                        return c.cDegreesOfFreedom2 ?? string.Empty;
                    case "df3":
                        return c.cDegreesOfFreedom3 ?? string.Empty;
                    case "df4":
                        return c.cDegreesOfFreedom4 ?? string.Empty;
                    case "df5":
                        return c.cDegreesOfFreedom5 ?? string.Empty;
                    case "df6":
                        return c.cDegreesOfFreedom6 ?? string.Empty;
                    case "df7":
                        return c.cDegreesOfFreedom7 ?? string.Empty;
                    case "df8":
                        return c.cDegreesOfFreedom8 ?? string.Empty;
                    case "df9":
                        return c.cDegreesOfFreedom9 ?? string.Empty;
                    case "df10":
                        return c.cDegreesOfFreedom10 ?? string.Empty;
                    case "dom_uncert":
                        // Each quantity block follows one pattern: the bare key formats the value,
                        // "_p" returns the prefix and "_u" returns the base unit, and both of
                        // those read the same unit UID column.
                        return GetFormattedValue(c.nUncertaintyDominant, c.nUncertaintyDominantFormatUID);
                    case "dom_uncert_p":
                        return GetPrefix(c.nUncertaintyDominantUnitUID);
                    case "dom_uncert_u":
                        return GetBaseUnit(c.nUncertaintyDominantUnitUID);
                    case "dominant":
                        // lDominant is an integer flag column, so it is converted with
                        // GetIntValueAsString and not treated as a quantity with units.
                        return GetIntValueAsString(c.lDominant);
                    case "exp_uncert":
                        return GetFormattedValue(c.nUncertaintyExpanded, c.nUncertaintyExpandedFormatUID);
                    case "exp_uncert_p":
                        return GetPrefix(c.nUncertaintyExpandedUnitUID);
                    case "exp_uncert_u":
                        return GetBaseUnit(c.nUncertaintyExpandedUnitUID);
                    case "guardband_ll":
                        return GetFormattedValue(c.nGuardBandLower, c.nGuardBandLowerFormatUID);
                    case "guardband_ll_p":
                        return GetPrefix(c.nGuardBandLowerUnitUID);
                    case "guardband_ll_u":
                        return GetBaseUnit(c.nGuardBandLowerUnitUID);
                    case "guardband_meth":
                        return c.cGuardBandMethod ?? string.Empty;
                    case "guardband_ul":
                        return GetFormattedValue(c.nGuardBandUpper, c.nGuardBandUpperFormatUID);
                    case "guardband_ul_p":
                        return GetPrefix(c.nGuardBandUpperUnitUID);
                    case "guardband_ul_u":
                        return GetBaseUnit(c.nGuardBandUpperUnitUID);
                    case "lower_limit":
                        return GetFormattedValue(c.nLowerLimit, c.nLowerLimitFormatUID);
                    case "lower_limit_p":
                        return GetPrefix(c.nLowerLimitUnitUID);
                    case "lower_limit_u":
                        return GetBaseUnit(c.nLowerLimitUnitUID);
                    case "mod1":
                        return GetFormattedValue(c.nModifier1, c.nModifier1FormatUID);
                    case "mod1_p":
                        return GetPrefix(c.nModifier1UnitUID);
                    case "mod1_u":
                        return GetBaseUnit(c.nModifier1UnitUID);
                    case "s1":
                        return GetFormattedValue(c.nS1, c.nS1FormatUID);
                    case "s1_p":
                        return GetPrefix(c.nS1UnitUID);
                    case "s1_u":
                        return GetBaseUnit(c.nS1UnitUID);
                    case "s2":
                        return GetFormattedValue(c.nS2, c.nS2FormatUID);
                    case "s2_p":
                        return GetPrefix(c.nS2UnitUID);
                    case "s2_u":
                        return GetBaseUnit(c.nS2UnitUID);
                    case "st_t":
                        return c.cStudentsT ?? string.Empty;
                    case "st_t_flag":
                        // "st_t" returns the stored text of cStudentsT, while "st_t_flag" returns
                        // the integer flag lStudentsT as a string. The two keys read different
                        // columns.
                        return GetIntValueAsString(c.lStudentsT);
                    case "std_uncert":
                        return GetFormattedValue(c.nUncertaintyStandard, c.nUncertaintyStandardFormatUID);
                    case "std_uncert_p":
                        return GetPrefix(c.nUncertaintyStandardUnitUID);
                    case "std_uncert_u":
                        return GetBaseUnit(c.nUncertaintyStandardUnitUID);
                    case "sys_cov_fac":
                        return GetRawValueAsString(c.nSystemCoverageFactor);
                    // u1 to u10 map one-to-one to nUncertaintyParameter1 to 10. When adding a
                    // parameter, add all three keys so that the value, prefix and unit stay
                    // consistent.
                    case "u1":
                        return GetFormattedValue(c.nUncertaintyParameter1, c.nUncertaintyParameter1FormatUID);
                    case "u1_p":
                        return GetPrefix(c.nUncertaintyParameter1UnitUID);
                    case "u1_u":
                        return GetBaseUnit(c.nUncertaintyParameter1UnitUID);
                    case "u2":
                        return GetFormattedValue(c.nUncertaintyParameter2, c.nUncertaintyParameter2FormatUID);
                    case "u2_p":
                        return GetPrefix(c.nUncertaintyParameter2UnitUID);
                    case "u2_u":
                        return GetBaseUnit(c.nUncertaintyParameter2UnitUID);
                    case "u3":
                        return GetFormattedValue(c.nUncertaintyParameter3, c.nUncertaintyParameter3FormatUID);
                    case "u3_p":
                        return GetPrefix(c.nUncertaintyParameter3UnitUID);
                    case "u3_u":
                        return GetBaseUnit(c.nUncertaintyParameter3UnitUID);
                    case "u4":
                        return GetFormattedValue(c.nUncertaintyParameter4, c.nUncertaintyParameter4FormatUID);
                    case "u4_p":
                        return GetPrefix(c.nUncertaintyParameter4UnitUID);
                    case "u4_u":
                        return GetBaseUnit(c.nUncertaintyParameter4UnitUID);
                    case "u5":
                        return GetFormattedValue(c.nUncertaintyParameter5, c.nUncertaintyParameter5FormatUID);
                    case "u5_p":
                        return GetPrefix(c.nUncertaintyParameter5UnitUID);
                    case "u5_u":
                        return GetBaseUnit(c.nUncertaintyParameter5UnitUID);
                    case "u6":
                        return GetFormattedValue(c.nUncertaintyParameter6, c.nUncertaintyParameter6FormatUID);
                    case "u6_p":
                        return GetPrefix(c.nUncertaintyParameter6UnitUID);
                    case "u6_u":
                        return GetBaseUnit(c.nUncertaintyParameter6UnitUID);
                    case "u7":
                        return GetFormattedValue(c.nUncertaintyParameter7, c.nUncertaintyParameter7FormatUID);
                    case "u7_p":
                        return GetPrefix(c.nUncertaintyParameter7UnitUID);
                    case "u7_u":
                        return GetBaseUnit(c.nUncertaintyParameter7UnitUID);
                    case "u8":
                        return GetFormattedValue(c.nUncertaintyParameter8, c.nUncertaintyParameter8FormatUID);
                    case "u8_p":
                        return GetPrefix(c.nUncertaintyParameter8UnitUID);
                    case "u8_u":
                        return GetBaseUnit(c.nUncertaintyParameter8UnitUID);
                    case "u9":
                        return GetFormattedValue(c.nUncertaintyParameter9, c.nUncertaintyParameter9FormatUID);
                    case "u9_p":
                        return GetPrefix(c.nUncertaintyParameter9UnitUID);
                    case "u9_u":
                        return GetBaseUnit(c.nUncertaintyParameter9UnitUID);
                    case "u10":
                        return GetFormattedValue(c.nUncertaintyParameter10, c.nUncertaintyParameter10FormatUID);
                    case "u10_p":
                        return GetPrefix(c.nUncertaintyParameter10UnitUID);
                    case "u10_u":
                        return GetBaseUnit(c.nUncertaintyParameter10UnitUID);
                    case "uncert_method":
                        return c.cUncertaintyMethod ?? string.Empty;
                    case "upper_limit":
                        return GetFormattedValue(c.nUpperLimit, c.nUpperLimitFormatUID);
                    case "upper_limit_p":
                        return GetPrefix(c.nUpperLimitUnitUID);
                    case "upper_limit_u":
                        return GetBaseUnit(c.nUpperLimitUnitUID);
                    default:
                        // An unrecognised key returns an empty string and does not raise an error,
                        // so a misspelt key fails silently.
                        return string.Empty;
                }
            }
            catch (Exception ex){
                // The exception is logged under this method's name and then rethrown with its
                // original stack, so the caller must handle it.
                LogException(ex, "GetPointUncertaintiesValueAsString");
                throw;
            }
        }

        /// <summary>
        /// Maps fourteen text keys to the generic columns cField001 to cField014 in fixed
        /// positions. For example, "tc_type" reads cField008 and "wave2" reads cField014. The
        /// column meaning exists only in this switch, so reordering the cases changes nothing, but
        /// changing a column number changes which stored value a key returns.
        /// </summary>
        private string GetPointExStringsValueAsString(Guid nPointUID, string field)
        {
            try{
                PointExString c = dataContext.PointExStrings
                                    .Where(p => p.nPointUID == nPointUID && p.lDeleted == 0 && p.lActive != 0)
                                    .FirstOrDefault();
                // No active, non-deleted row for the point gives an empty string, the same as an
                // unknown key.
                if (c == null)
                {
                    return string.Empty;
                }
                // The key is lowercased before matching, so callers may pass any casing, and every
                // case label must stay lowercase.
                switch (field.ToLower())
                {
                    case "deg_free":
                        return c.cField001 ?? string.Empty;
                    case "dpf":
                        return c.cField002 ?? string.Empty;
                    case "dpf_polarity":
                        return c.cField003 ?? string.Empty;
                    case "mod_source":
                        return c.cField004 ?? string.Empty;
                    case "polarity":
                        return c.cField005 ?? string.Empty;
                    case "rtd_type":
                        return c.cField006 ?? string.Empty;
                    case "sense":
                        return c.cField007 ?? string.Empty;
                    case "tc_type":
                        return c.cField008 ?? string.Empty;
                    case "test_step":
                        return c.cField009 ?? string.Empty;
                    case "test_step2":
                        return c.cField010 ?? string.Empty;
                    case "tur":
                        return c.cField011 ?? string.Empty;
                    case "video":
                        return c.cField012 ?? string.Empty;
                    case "wave1":
                        return c.cField013 ?? string.Empty;
                    case "wave2":
                        return c.cField014 ?? string.Empty;
                    default:
                        return string.Empty;
                }
            }
            catch (Exception ex){
                // Failures are logged and rethrown, unlike the public methods further down, which
                // swallow their errors.
                LogException(ex, "GetPointExStringsValueAsString");
                throw;
            }
        }

        /// <summary>
        /// Maps 29 numeric quantities onto nField001 to nField029. Each quantity uses three keys
        /// that share one field number: the value with nFieldNNNFormatUID, the prefix from
        /// nFieldNNNUnitUID and the base unit from the same unit column. For example, "freq2"
        /// formats nField013 with nField013FormatUID, and "freq2_u" calls
        /// GetBaseUnit(c.nField013UnitUID).
        /// </summary>
        private string GetPointExNumericsValueAsString(Guid nPointUID, string field)
        {
            try{
                PointExNumeric c = dataContext.PointExNumerics
                                    .Where(p => p.nPointUID == nPointUID && p.lDeleted == 0 && p.lActive != 0)
                                    .FirstOrDefault();
                if (c == null)
                {
                    // A point with no active, non-deleted numeric row gives an empty string for
                    // every key.
                    return string.Empty;
                }
                // When adding a quantity, all three of its keys must point to the same field
                // number, or the value and its unit would come from different columns.
                switch (field.ToLower())
                {
                    case "am_depth":
                        return GetFormattedValue(c.nField001, c.nField001FormatUID);
                    case "am_depth_p":
                        return GetPrefix(c.nField001UnitUID);
                    case "am_depth_u":
                        return GetBaseUnit(c.nField001UnitUID);
                    case "ampl1":
                        return GetFormattedValue(c.nField002, c.nField002FormatUID);
                    case "ampl1_p":
                        return GetPrefix(c.nField002UnitUID);
                    case "ampl1_u":
                        return GetBaseUnit(c.nField002UnitUID);
                    case "ampl2":
                        return GetFormattedValue(c.nField003, c.nField003FormatUID);
                    case "ampl2_p":
                        return GetPrefix(c.nField003UnitUID);
                    case "ampl2_u":
                        return GetBaseUnit(c.nField003UnitUID);
                    case "corr_unc":
                        return GetFormattedValue(c.nField004, c.nField004FormatUID);
                    case "corr_unc_p":
                        return GetPrefix(c.nField004UnitUID);
                    case "corr_unc_u":
                        return GetBaseUnit(c.nField004UnitUID);
                    case "dc_offset":
                        return GetFormattedValue(c.nField005, c.nField005FormatUID);
                    case "dc_offset_p":
                        return GetPrefix(c.nField005UnitUID);
                    case "dc_offset_u":
                        return GetBaseUnit(c.nField005UnitUID);
                    case "dev":
                        return GetFormattedValue(c.nField006, c.nField006FormatUID);
                    case "dev_p":
                        return GetPrefix(c.nField006UnitUID);
                    case "dev_u":
                        return GetBaseUnit(c.nField006UnitUID);
                    case "duty_cycle":
                        return GetFormattedValue(c.nField007, c.nField007FormatUID);
                    case "duty_cycle_p":
                        return GetPrefix(c.nField007UnitUID);
                    case "duty_cycle_u":
                        return GetBaseUnit(c.nField007UnitUID);
                    case "expv":
                        return GetFormattedValue(c.nField008, c.nField008FormatUID);
                    case "expv_p":
                        return GetPrefix(c.nField008UnitUID);
                    case "expv_u":
                        return GetBaseUnit(c.nField008UnitUID);
                    case "fall":
                        return GetFormattedValue(c.nField009, c.nField009FormatUID);
                    case "fall_p":
                        return GetPrefix(c.nField009UnitUID);
                    case "fall_u":
                        return GetBaseUnit(c.nField009UnitUID);
                    case "fixq":
                        return GetFormattedValue(c.nField010, c.nField010FormatUID);
                    case "fixq_p":
                        return GetPrefix(c.nField010UnitUID);
                    case "fixq_u":
                        return GetBaseUnit(c.nField010UnitUID);
                    case "fm_dev":
                        return GetFormattedValue(c.nField011, c.nField011FormatUID);
                    case "fm_dev_p":
                        return GetPrefix(c.nField011UnitUID);
                    case "fm_dev_u":
                        return GetBaseUnit(c.nField011UnitUID);
                    case "freq1":
                        return GetFormattedValue(c.nField012, c.nField012FormatUID);
                    case "freq1_p":
                        return GetPrefix(c.nField012UnitUID);
                    case "freq1_u":
                        return GetBaseUnit(c.nField012UnitUID);
                    case "freq2":
                        return GetFormattedValue(c.nField013, c.nField013FormatUID);
                    case "freq2_p":
                        return GetPrefix(c.nField013UnitUID);
                    case "freq2_u":
                        return GetBaseUnit(c.nField013UnitUID);
                    case "i_imped":
                        return GetFormattedValue(c.nField014, c.nField014FormatUID);
                    case "i_imped_p":
                        return GetPrefix(c.nField014UnitUID);
                    case "i_imped_u":
                        return GetBaseUnit(c.nField014UnitUID);
                    case "nominal":
                        return GetFormattedValue(c.nField015, c.nField015FormatUID);
                    case "nominal_p":
                        return GetPrefix(c.nField015UnitUID);
                    case "nominal_u":
                        return GetBaseUnit(c.nField015UnitUID);
                    case "o_imped1":
                        return GetFormattedValue(c.nField016, c.nField016FormatUID);
                    case "o_imped1_p":
                        return GetPrefix(c.nField016UnitUID);
                    case "o_imped1_u":
                        return GetBaseUnit(c.nField016UnitUID);
                    case "o_imped2":
                        return GetFormattedValue(c.nField017, c.nField017FormatUID);
                    case "o_imped2_p":
                        return GetPrefix(c.nField017UnitUID);
                    case "o_imped2_u":
                        return GetBaseUnit(c.nField017UnitUID);
                    case "per1":
                        return GetFormattedValue(c.nField018, c.nField018FormatUID);
                    case "per1_p":
                        return GetPrefix(c.nField018UnitUID);
                    case "per1_u":
                        return GetBaseUnit(c.nField018UnitUID);
                    case "per2":
                        return GetFormattedValue(c.nField019, c.nField019FormatUID);
                    case "per2_p":
                        return GetPrefix(c.nField019UnitUID);
                    case "per2_u":
                        return GetBaseUnit(c.nField019UnitUID);
                    case "phase":
                        return GetFormattedValue(c.nField020, c.nField020FormatUID);
                    case "phase_p":
                        return GetPrefix(c.nField020UnitUID);
                    case "phase_u":
                        return GetBaseUnit(c.nField020UnitUID);
                    case "phase_dev":
                        return GetFormattedValue(c.nField021, c.nField021FormatUID);
                    case "phase_dev_p":
                        return GetPrefix(c.nField021UnitUID);
                    case "phase_dev_u":
                        return GetBaseUnit(c.nField021UnitUID);
                    case "power":
                        return GetFormattedValue(c.nField022, c.nField022FormatUID);
                    case "power_p":
                        return GetPrefix(c.nField022UnitUID);
                    case "power_u":
                        return GetBaseUnit(c.nField022UnitUID);
                    case "pulse_width":
                        return GetFormattedValue(c.nField023, c.nField023FormatUID);
                    case "pulse_width_p":
                        return GetPrefix(c.nField023UnitUID);
                    case "pulse_width_u":
                        return GetBaseUnit(c.nField023UnitUID);
                    case "rise":
                        return GetFormattedValue(c.nField024, c.nField024FormatUID);
                    case "rise_p":
                        return GetPrefix(c.nField024UnitUID);
                    case "rise_u":
                        return GetBaseUnit(c.nField024UnitUID);
                    case "rtd_nom_res":
                        return GetFormattedValue(c.nField025, c.nField025FormatUID);
                    case "rtd_nom_res_p":
                        return GetPrefix(c.nField025UnitUID);
                    case "rtd_nom_res_u":
                        return GetBaseUnit(c.nField025UnitUID);
                    case "trigger_skew":
                        return GetFormattedValue(c.nField026, c.nField026FormatUID);
                    case "trigger_skew_p":
                        return GetPrefix(c.nField026UnitUID);
                    case "trigger_skew_u":
                        return GetBaseUnit(c.nField026UnitUID);
                    case "uut_ind":
                        return GetFormattedValue(c.nField027, c.nField027FormatUID);
                    case "uut_ind_p":
                        return GetPrefix(c.nField027UnitUID);
                    case "uut_ind_u":
                        return GetBaseUnit(c.nField027UnitUID);
                    case "uut_res":
                        return GetFormattedValue(c.nField028, c.nField028FormatUID);
                    case "uut_res_p":
                        return GetPrefix(c.nField028UnitUID);
                    case "uut_res_u":
                        return GetBaseUnit(c.nField028UnitUID);
                    case "varq":
                        return GetFormattedValue(c.nField029, c.nField029FormatUID);
                    case "varq_p":
                        return GetPrefix(c.nField029UnitUID);
                    case "varq_u":
                        return GetBaseUnit(c.nField029UnitUID);
                    // Keys not listed here, including misspellings, return an empty string.
                    default:
                        return string.Empty;
                }
            }
            catch (Exception ex){
                LogException(ex, "GetPointExNumericsValueAsString");
                throw;
            }
        }

        /// <summary>
        /// Maps three flag keys onto the integer columns lField001 to lField003 and returns them
        /// through GetIntValueAsString. Logical fields have no prefix or unit keys.
        /// </summary>
        private string GetPointExLogicalsValueAsString(Guid nPointUID, string field)
        {
            try{
                PointExLogical c = dataContext.PointExLogicals
                                    .Where(p => p.nPointUID == nPointUID && p.lDeleted == 0 && p.lActive != 0)
                                    .FirstOrDefault();
                if (c == null)
                {
                    // As in the other readers, a missing row and an unknown key both give an empty
                    // string.
                    return string.Empty;
                }
                switch (field.ToLower())
                {
                    case "corr_flag":
                        return GetIntValueAsString(c.lField001);
                    case "meas_flag":
                        return GetIntValueAsString(c.lField002);
                    case "ws_flag":
                        return GetIntValueAsString(c.lField003);
                    default:
                        return string.Empty;
                }
            }
            catch (Exception ex){
                LogException(ex, "GetPointExLogicalsValueAsString");
                throw;
            }
        }

        /// <summary>
        /// Get the uncertainty related rows from the system defaults table
        /// </summary>
        /// <returns>returns the values keyed by property, or an empty dictionary</returns>
        public IDictionary<string, string> GetSystemDefaults()
        {
            // Builds a case-insensitive dictionary from the four named uncertainty properties,
            // keeping only rows with lActive != 0 and lDeleted == 0.
            StorageLogger.Log("GetSystemDefaults", Selmetra.Calibration.Metcal.Helpers.LogVerbosity.Info);
            try
            {
                // The query is deferred and only runs when the foreach enumerates it, so a service
                // failure surfaces inside the loop. That is still inside the try block. The filter
                // compares property names exactly, so a stored name in different casing is not
                // returned, even though the dictionary built below ignores case.
                var filteredSystemDefaults =
                            dataContext.SystemDefaults
                                .Where(sd => (sd.cProperty == "Uncert Coverage Factor" ||
                                            sd.cProperty == "Uncert Sign Digits" ||
                                            sd.cProperty == "Uncert Num Meas" ||
                                            sd.cProperty == "Use Student T") && sd.lActive != 0 && sd.lDeleted == 0)
                                .Select(sd => new { sd.cProperty, sd.cValue });

                // OrdinalIgnoreCase lets callers look up "use student t" or "Use Student T" with
                // the same result.
                var systemDefaults = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (var item in filteredSystemDefaults)
                {
                    // Rows with a null value are skipped, so their property is missing from the
                    // dictionary instead of mapping to null. If two active rows share a property,
                    // the one enumerated last overwrites the earlier one.
                    if (item.cValue != null)
                        systemDefaults[item.cProperty] = item.cValue;
                }

                return systemDefaults;
            }
            catch (Exception ex)
            {
                // Any failure is logged and turned into an empty dictionary, so callers see the
                // same result as when no defaults are configured.
                LogException(ex, "GetSystemDefaults");
                return new Dictionary<string, string>();
            }
        }

        /// <summary>
        /// Returns true when no license is held or when the license row is deleted and saved. It
        /// returns false when no matching row exists or when an exception occurs.
        /// </summary>
        public bool ReleaseLicense()
        {
            StorageLogger.Log("ReleaseLicense", Selmetra.Calibration.Metcal.Helpers.LogVerbosity.Info);
            // Guid.Empty in LicenceId marks that no license is held.
            if (_connectionInfo.LicenceId == Guid.Empty)
            {
                //this method may get called when no license is being held so just reset the connection
                //info and return.  Nothing to do
                StorageLogger.Log("Resetting connection info...", Selmetra.Calibration.Metcal.Helpers.LogVerbosity.Info);
                _connectionInfo.Reset();
                return true;
            }
            //get the License Detail UID
            try
            {
                // Rows whose cStatus is "LICENSE_RESERVED" are excluded, so a reserved license is
                // never deleted here. A missing or reserved row returns false, and _connectionInfo
                // is not reset, so LicenceId keeps its value.
                RaldeNor.LicenseDetail licenseDetailRow = dataContext.LicenseDetails.Where(x => x.nLicenseDetailUID == _connectionInfo.LicenceId && x.cStatus != "LICENSE_RESERVED").FirstOrDefault();
                if (licenseDetailRow == null)
                {
                    return false;
                }

                // The row is deleted through the data context and saved at once. _connectionInfo
                // is reset only after SaveChanges returns, so a failed save leaves the license id
                // in place and the call can be retried.
                dataContext.DeleteObject(licenseDetailRow);
                SaveChanges("Releasing license by deleting record");
                _connectionInfo.Reset();
                return true;
            }
            catch (Exception ex)
            {
                // On failure the exception is logged, an error dialog keyed
                // "Release_License_Failed" is shown, and the method falls through to return false.
                LogException(ex, "ReleaseLicense");
                MCMessageBox.ShowErrorDialog("Release_License_Failed", null);
            }
            return false;
        }

        /// <summary>
        /// Get an IAsset for this Id/Number
        ///
        /// check if it is the last call (caching for speed) if it is and is not expired return it and update the time
        /// Get the asset form the database
        /// if the asset does not exist create a new one
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public IAsset GetAsset(string number, bool alwaysShowIntervalDialog = false)
        {
            // Looks up the asset by barcode, creates it if absent, then converts it and applies
            // the calibration interval step in GetConAsset. The result is cached in LastAsset, and
            // any exception is logged and turned into null.
            StorageLogger.Log("GetAsset", Selmetra.Calibration.Metcal.Helpers.LogVerbosity.Info);
            StorageLogger.Log("  Barcode: " + number, Selmetra.Calibration.Metcal.Helpers.LogVerbosity.Debug);
            StorageLogger.Log(string.Format("  alwaysShowIntervalDialog: {0}", alwaysShowIntervalDialog), Selmetra.Calibration.Metcal.Helpers.LogVerbosity.Debug);
            try
            {
                // The cache is bypassed when alwaysShowIntervalDialog is set, so that the interval
                // step in GetConAsset runs again even for the asset just returned.
                if (!alwaysShowIntervalDialog)
                {
                    ConAsset asset = LastAsset?.Asset as ConAsset;
                    // A cache hit needs a ConAsset whose Number matches the barcode, ignoring case
                    // under the current culture, and an unexpired cache entry. The cached object
                    // is then returned without querying the database or running the interval step
                    // again.
                    if (asset != null && asset.Number.Equals(number, StringComparison.CurrentCultureIgnoreCase) && !LastAsset.IsExpired)
                    {
                        return asset;
                    }
                }
                //Given the Barcode number get the Asset for it.
                Asset a = dataContext.Assets.Where(ast => ast.cBarcode == number
                                                        && ast.lDeleted == 0
                                                        && ast.lActive != 0).FirstOrDefault();

                // An unknown barcode creates a new asset, and SaveChanges persists it before
                // conversion. So a later failure in GetConAsset still leaves the new asset stored.
                if (a == null)
                {
                    a = CreateAsset(number);
                    SaveChanges("Asset created.");
                }
                // LastAsset is replaced with a new AssetCache built from the converted asset and
                // MAX_ASSET_LEN. If GetConAsset returns null, the cache holds a null Asset and
                // null is returned.
                LastAsset = a == null ? null : new AssetCache(GetConAsset(a, alwaysShowIntervalDialog), MAX_ASSET_LEN);
                return LastAsset.Asset;
            }
            catch (Exception ex)
            {
                // Errors from the query, creation, save or conversion are logged and become null,
                // so callers only need to check for null.
                LogException(ex, "GetAsset");
                return null;
            }
        }

        /// <summary>
        /// Converts a database asset to an IAsset with ToConAsset and runs it through
        /// SetCalInterval. A failed conversion or a false result from SetCalInterval returns null,
        /// while exceptions are logged and rethrown to the public callers.
        /// </summary>
        private IAsset GetConAsset(Asset asset, bool alwaysShowIntervalDialog = false)
        {
            StorageLogger.Log("GetConAsset", Selmetra.Calibration.Metcal.Helpers.LogVerbosity.Info);
            StorageLogger.Log("  Asset: " + asset.cModelNumber + " " + asset.cSerialNumber + " " + asset.cBarcode, Selmetra.Calibration.Metcal.Helpers.LogVerbosity.Debug);
            StorageLogger.Log(string.Format("  alwaysShowIntervalDialog: {0}", alwaysShowIntervalDialog), Selmetra.Calibration.Metcal.Helpers.LogVerbosity.Debug);
            try
            {
                if (asset == null)
                {
                    return null;
                }

                IAsset conAsset = ToConAsset.ToAsset(asset);
                if (conAsset == null)
                {
                    return null;
                }
                // When CommonTools.AutoRun_CmmsSystem is set, the interval is fixed at "12"
                // "Months" and configuration mapping is not shown. Otherwise interval and scale
                // are null and mapping is shown, so SetCalInterval must handle both combinations.
                string interval = (CommonTools.AutoRun_CmmsSystem) ? "12" : null;
                string scale = (CommonTools.AutoRun_CmmsSystem) ? "Months" : null;
                bool showConfigurationMapping = !(CommonTools.AutoRun_CmmsSystem);

                // A false result from SetCalInterval discards the converted asset, and the caller
                // gets null.
                if (!SetCalInterval(conAsset as ConAsset, showConfigurationMapping, alwaysShowIntervalDialog, interval, scale))
                {
                    return null;
                }

                return conAsset;
            }
            catch (Exception ex)
            {
                LogException(ex, "GetConAsset");
                throw;
            }
        }

        /// <summary>
        /// Logs the barcode and returns String.Empty for any input, without querying the data
        /// context.
        /// </summary>
        public string GetSerialNumber(string number)
        {
            StorageLogger.Log("GetSerialNumber", Selmetra.Calibration.Metcal.Helpers.LogVerbosity.Info);
            StorageLogger.Log("  Barcode: " + number, Selmetra.Calibration.Metcal.Helpers.LogVerbosity.Debug);
            return String.Empty;
        }

        public IAsset GetAssetByUid(string uid, bool setDefaultProcedure = false, bool ifOneAndOnlyOne = false)
        {
            // A string that does not parse as a GUID returns null straight away, without logging
            // or querying. Valid GUID strings go to the Guid overload with the same flags.
            if (Guid.TryParse(uid, out Guid guidUid))
            {
                return GetAssetByUid(guidUid, setDefaultProcedure, ifOneAndOnlyOne);
            }

            return null;
        }
        /// <summary>
        /// Looks up an active, non-deleted asset by UID and converts it with
        /// alwaysShowIntervalDialog set to false. Unlike GetAsset, this does not read or update
        /// LastAsset and never creates a missing asset. No match or any exception returns null.
        /// </summary>
        public IAsset GetAssetByUid(Guid uid, bool setDefaultProcedure = false, bool ifOneAndOnlyOne = false)
        {
            StorageLogger.Log("GetAssetByUid", Selmetra.Calibration.Metcal.Helpers.LogVerbosity.Info);
            StorageLogger.Log(string.Format("  ID: {0}", uid), Selmetra.Calibration.Metcal.Helpers.LogVerbosity.Debug);
            try
            {
                var asset = dataContext.Assets.Where(a => a.nAssetUID == uid && a.lDeleted == 0 && a.lActive != 0).FirstOrDefault();
                return asset == null ? null : GetConAsset(asset, alwaysShowIntervalDialog: false);
            }
            catch (Exception ex)
            {
                LogException(ex, "GetAssetByUid");
                return null;
            }
        }

        /// <summary>
        /// 1) Check to see if the value is GUID, if it is call the overlaod taking the guiid
        /// 2) Retrieve the UID of the call sheet number
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public string GetPartialCalInfo(string val)
        {
            // A value that parses as a GUID is used directly as the call sheet UID, without
            // checking that the sheet exists or is open. Any other value is treated as a call
            // sheet number, for example "CS-100", and resolved by the query below.
            if (!Guid.TryParse(val, out Guid calSheetUid))
            {
                //get the call sheet from the call sheet number
                CallSheet cs = dataContext.CallSheets.Where(calSheet => calSheet.cCallSheetNumber == val &&
                                                                        calSheet.lClosed == 0 &&
                                                                        calSheet.lDeleted == 0 &&
                                                                        calSheet.lActive != 0).FirstOrDefault();
                // Only an open (lClosed == 0), active, non-deleted call sheet with that exact
                // number matches. With no match, null is returned before the Guid overload is
                // called. This method has no try block, so query exceptions reach the caller.
                if (cs == null)
                {
                    return null;
                }
                calSheetUid = cs.nCallSheetUID;
            }

            // Both paths end in the Guid overload, which produces the result for a GUID string and
            // for a resolved call sheet number.
            return GetPartialCalInfo(calSheetUid);
        }
    }
}
