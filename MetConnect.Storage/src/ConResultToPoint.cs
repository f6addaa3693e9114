/*
 * Converts one calibration result record into a set of seven storage records that describe a
 * single measurement point. The constructor builds the records up front: they share one point UID,
 * one UTC timestamp, the same status flags and default facility and user UIDs. TransformResult
 * then fills in the measurement fields from a Result. Each quantity's unit UID, format UID and
 * numeric value are resolved through the ConMetcalStorage instance passed in. Callers construct an
 * instance, call TransformResult once, and read the public record properties. If any step fails,
 * the exception is logged with the name of the section that was being filled and then rethrown.
 */
using System;
using System.Collections.Generic;

using Metcal.Storage;
using RaldeNor;

namespace MetConnect.Storage
{
    /// <summary>
    /// Each instance carries one fixed set of record UIDs from construction. Calling
    /// TransformResult again overwrites the same records in place rather than producing a new
    /// point.
    /// </summary>
    public class ConResultToPoint
    {
        /// <summary>
        /// Assigned from the TransformResult argument; no other member of this class reads it.
        /// </summary>
        private CallSheet calibration;
        /// <summary>
        /// Assigned from the TransformResult argument. TransformResult itself uses its parameter,
        /// not this field, for every lookup.
        /// </summary>
        private ConMetcalStorage conStorage;

        /// <summary>
        /// Starts as an empty list, and nothing in this class adds to it. The private setter stops
        /// callers replacing the list, but they can still add readings to it.
        /// </summary>
        public List<PointReading> PointReadings { get; private set; } = new List<PointReading>();
        /// <summary>
        /// Also starts empty and is not filled by this class; the same private-setter rule as
        /// PointReadings applies.
        /// </summary>
        public List<PointReadingImageUrls> PointReadingImageUrls { get; private set; } = new List<PointReadingImageUrls>();
        /// <summary>
        /// The parent record. Every other record here links back to it by copying its nPointUID.
        /// </summary>
        public Point Point { get; private set; }
        public PointStatistic PointStatistic { get; private set; }
        public PointTolerance PointTolerance { get; private set; }
        public PointUncertainty PointUncertainty { get; private set; }
        public PointExLogical PointExLogical { get; private set; }
        public PointExNumeric PointExNumeric { get; private set; }
        public PointExString PointExString { get; private set; }
        /// <summary>
        /// Publicly settable, but TransformResult overwrites it with the result's ProcedureTag.
        /// </summary>
        public string ProcedureTag { get; set; }

        /// <summary>
        /// Creates all seven records with identity and audit fields only; measurement fields stay
        /// at their defaults until TransformResult runs.
        /// </summary>
        public ConResultToPoint()
        {
            // Generated once so the parent and all six child records carry the same nPointUID,
            // which is what ties them together.
            Guid pointUid = Guid.NewGuid();
            // Captured once so add, update and mobile times are identical across every record,
            // rather than differing by a few ticks.
            DateTime now = DateTime.UtcNow;
            // These four flag values are stamped unchanged onto every record below.
            int lActive = -1;
            int lDeleted = 0;
            int lApproved = 0;
            int lAdded = 0;
            // Add and update audit UIDs are fetched in separate calls to DefaultRecords, one call
            // per field.
            Guid addFacilityUID = DefaultRecords.GetDefaultFacilityUID();
            Guid addUserUID = DefaultRecords.GetDefaultUserUID();
            DateTime addTime = now;
            Guid updateFacilityUID = DefaultRecords.GetDefaultFacilityUID();
            Guid updateUserUID = DefaultRecords.GetDefaultUserUID();
            DateTime updateTime = now;
            DateTime mobileTime = now;
            // Both start as null on every record; nothing in this class sets them later.
            DateTime? systemUpdateTime = null;
            Guid? importUID = null;

            // All records must exist before the shared fields are assigned below, because each
            // block writes straight into them.
            Point = new Point();
            PointStatistic = new PointStatistic();
            PointTolerance = new PointTolerance();
            PointUncertainty = new PointUncertainty();
            PointExLogical = new PointExLogical();
            PointExNumeric = new PointExNumeric();
            PointExString = new PointExString();

            // The parent record's own UID is the shared pointUid; the child records get fresh UIDs
            // of their own.
            Point.nPointUID= pointUid;
            Point.lActive = lActive;
            Point.lDeleted = lDeleted;
            Point.lApproved = lApproved;
            Point.lAdded = lAdded;
            Point.nAddFacilityUID = addFacilityUID;
            Point.nAddUserUID = addUserUID;
            Point.tAddTime = addTime;
            Point.nUpdateFacilityUID = updateFacilityUID;
            Point.nUpdateUserUID = updateUserUID;
            Point.tUpdateTime = updateTime;
            Point.tMobileTime = mobileTime;
            Point.tSystemUpdateTime = systemUpdateTime;
            Point.nImportUID = importUID;

            // Each child record gets its own new primary UID, and its nPointUID is set to the
            // shared pointUid. The same pattern repeats for the five child blocks that follow.
            PointStatistic.nPointStatisticUID = Guid.NewGuid();
            PointStatistic.nPointUID = pointUid;
            PointStatistic.lActive = lActive;
            PointStatistic.lDeleted = lDeleted;
            PointStatistic.lApproved = lApproved;
            PointStatistic.lAdded = lAdded;
            PointStatistic.nAddFacilityUID = addFacilityUID;
            PointStatistic.nAddUserUID = addUserUID;
            PointStatistic.tAddTime = addTime;
            PointStatistic.nUpdateFacilityUID = updateFacilityUID;
            PointStatistic.nUpdateUserUID = updateUserUID;
            PointStatistic.tUpdateTime = updateTime;
            PointStatistic.tMobileTime = mobileTime;
            PointStatistic.tSystemUpdateTime = systemUpdateTime;
            PointStatistic.nImportUID = importUID;

            // Same audit stamping as the statistic record, so a change to one block usually needs
            // the same change in all seven.
            PointTolerance.nPointToleranceUID = Guid.NewGuid();
            PointTolerance.nPointUID = pointUid;
            PointTolerance.lActive = lActive;
            PointTolerance.lDeleted = lDeleted;
            PointTolerance.lApproved = lApproved;
            PointTolerance.lAdded = lAdded;
            PointTolerance.nAddFacilityUID = addFacilityUID;
            PointTolerance.nAddUserUID = addUserUID;
            PointTolerance.tAddTime = addTime;
            PointTolerance.nUpdateFacilityUID = updateFacilityUID;
            PointTolerance.nUpdateUserUID = updateUserUID;
            PointTolerance.tUpdateTime = updateTime;
            PointTolerance.tMobileTime = mobileTime;
            PointTolerance.tSystemUpdateTime = systemUpdateTime;
            PointTolerance.nImportUID = importUID;

            // Uncertainty child record: new own UID, shared parent UID and audit fields.
            PointUncertainty.nPointUncertaintyUID = Guid.NewGuid();
            PointUncertainty.nPointUID = pointUid;
            PointUncertainty.lActive = lActive;
            PointUncertainty.lDeleted = lDeleted;
            PointUncertainty.lApproved = lApproved;
            PointUncertainty.lAdded = lAdded;
            PointUncertainty.nAddFacilityUID = addFacilityUID;
            PointUncertainty.nAddUserUID = addUserUID;
            PointUncertainty.tAddTime = addTime;
            PointUncertainty.nUpdateFacilityUID = updateFacilityUID;
            PointUncertainty.nUpdateUserUID = updateUserUID;
            PointUncertainty.tUpdateTime = updateTime;
            PointUncertainty.tMobileTime = mobileTime;
            PointUncertainty.tSystemUpdateTime = systemUpdateTime;
            PointUncertainty.nImportUID = importUID;

            // Logical extension record, filled later from three result flags.
            PointExLogical.nPointExLogicalUID = Guid.NewGuid();
            PointExLogical.nPointUID = pointUid;
            PointExLogical.lActive = lActive;
            PointExLogical.lDeleted = lDeleted;
            PointExLogical.lApproved = lApproved;
            PointExLogical.lAdded = lAdded;
            PointExLogical.nAddFacilityUID = addFacilityUID;
            PointExLogical.nAddUserUID = addUserUID;
            PointExLogical.tAddTime = addTime;
            PointExLogical.nUpdateFacilityUID = updateFacilityUID;
            PointExLogical.nUpdateUserUID = updateUserUID;
            PointExLogical.tUpdateTime = updateTime;
            PointExLogical.tMobileTime = mobileTime;
            PointExLogical.tSystemUpdateTime = systemUpdateTime;
            PointExLogical.nImportUID = importUID;

            // Numeric extension record, filled later with value, unit and format triplets.
            PointExNumeric.nPointExNumericUID = Guid.NewGuid();
            PointExNumeric.nPointUID = pointUid;
            PointExNumeric.lActive = lActive;
            PointExNumeric.lDeleted = lDeleted;
            PointExNumeric.lApproved = lApproved;
            PointExNumeric.lAdded = lAdded;
            PointExNumeric.nAddFacilityUID = addFacilityUID;
            PointExNumeric.nAddUserUID = addUserUID;
            PointExNumeric.tAddTime = addTime;
            PointExNumeric.nUpdateFacilityUID = updateFacilityUID;
            PointExNumeric.nUpdateUserUID = updateUserUID;
            PointExNumeric.tUpdateTime = updateTime;
            PointExNumeric.tMobileTime = mobileTime;
            PointExNumeric.tSystemUpdateTime = systemUpdateTime;
            PointExNumeric.nImportUID = importUID;

            // String extension record, filled later with fourteen text fields.
            PointExString.nPointExStringUID = Guid.NewGuid();
            PointExString.nPointUID = pointUid;
            PointExString.lActive = lActive;
            PointExString.lDeleted = lDeleted;
            PointExString.lApproved = lApproved;
            PointExString.lAdded = lAdded;
            PointExString.nAddFacilityUID = addFacilityUID;
            PointExString.nAddUserUID = addUserUID;
            PointExString.tAddTime = addTime;
            PointExString.nUpdateFacilityUID = updateFacilityUID;
            PointExString.nUpdateUserUID = updateUserUID;
            PointExString.tUpdateTime = updateTime;
            PointExString.tMobileTime = mobileTime;
            PointExString.tSystemUpdateTime = systemUpdateTime;
            PointExString.nImportUID = importUID;
        }

        /// <summary>
        /// Fills every record from one Result. For most quantities, three calls go to conStorage:
        /// GetOrCreateUnitUID on the unit prefix and unit, GetFormatUID on the Number, and
        /// ConvertToDouble on the same Number. The nested value objects on result (UutInd,
        /// SysActual, Tol and the others) are dereferenced without null checks, so a missing one
        /// throws inside the try block. That exception is logged with the current section name and
        /// rethrown.
        /// </summary>
        public void TransformResult(CallSheet calibration, Result result, ConMetcalStorage conStorage)
        {
            ///Logs each Con result as it gets translated to MetConnect Point
            StorageLogger.Log($"Con::TransformResult for: Row: {result.RowNum} Step: {result.TestStep} Step2: {result.TestStep2} FSC: {result.Fsc} Description: {result.TestDesc}", Selmetra.Calibration.Metcal.Helpers.LogVerbosity.D);

            // Updated before each group of assignments so that the catch block can report which
            // group was being filled when an exception was thrown.
            string section = "calibration";

            try
            {
                // Both references are stored before any conversion runs, so they are set even if a
                // later step throws.
                this.calibration = calibration;
                
                section = "storage";
                this.conStorage = conStorage;

                section = "tag";
                // Replaces any value a caller set on ProcedureTag before this call.
                ProcedureTag = result.ProcedureTag;

                section = "date/time";
                // The point's timestamp comes from the result's test start, not from the
                // constructor's creation time.
                Point.tPointDateTime = result.TestStartTime;

                section = "Point";
                // Columns set to null or 0 in this group have no source in Result and are written
                // explicitly so that every column has a known value.
                Point.nManualTemplateRowUID = null;
                // The Point block stores six quantities (UUT indication, reference actual,
                // cardinal point, correction, UUT range and system accuracy). Each one gets its
                // own unit UID and format UID.
                Point.nUUTUnitUID = conStorage.GetOrCreateUnitUID(result.UutInd.UnitPrefix, result.UutInd.Unit);
                Point.nUUTFormatUID = conStorage.GetFormatUID(result.UutInd.Number);
                Point.nReferenceUnitUID = conStorage.GetOrCreateUnitUID(result.SysActual.UnitPrefix, result.SysActual.Unit);
                Point.nReferenceFormatUID = conStorage.GetFormatUID(result.SysActual.Number);
                Point.nCardinalPointUnitUID = conStorage.GetOrCreateUnitUID(result.Cpt.UnitPrefix, result.Cpt.Unit);
                Point.nCardinalPointFormatUID = conStorage.GetFormatUID(result.Cpt.Number);
                Point.nCorrectionUnitUID = conStorage.GetOrCreateUnitUID(result.Corr.UnitPrefix, result.Corr.Unit);
                Point.nCorrectionFormatUID = conStorage.GetFormatUID(result.Corr.Number);
                Point.nUUTRangeUnitUID = conStorage.GetOrCreateUnitUID(result.UutRange.UnitPrefix, result.UutRange.Unit);
                Point.nUUTRangeFormatUID = conStorage.GetFormatUID(result.UutRange.Number);
                Point.nSystemAccuracyUnitUID = conStorage.GetOrCreateUnitUID(result.SysAcc.UnitPrefix, result.SysAcc.Unit);
                Point.nSystemAccuracyFormatUID = conStorage.GetFormatUID(result.SysAcc.Number);
                // A missing row number becomes ordinal 0, so several rows without numbers would
                // share that ordinal.
                Point.nPointOrdinal = result.RowNum ?? 0;
                // Every text column goes through ToUtf8Enc before it is stored; the same call is
                // used for all string fields below.
                Point.cPointLabel = EncodingHelper.ToUtf8Enc(result.ResultType);
                Point.cPointStatusFlags = null;
                Point.cPointPassFailStatus = EncodingHelper.ToUtf8Enc(result.TestStatus);
                Point.cFunctionSelectCode = EncodingHelper.ToUtf8Enc(result.Fsc);
                // The values are assigned as ConvertToDouble returns them, with no fallback, so an
                // unconvertible number reaches the record as whatever that method returns.
                Point.nUUT = conStorage.ConvertToDouble(result.UutInd.Number);
                Point.nReference = conStorage.ConvertToDouble(result.SysActual.Number);
                Point.nCardinalPoint = conStorage.ConvertToDouble(result.Cpt.Number);
                Point.nCorrection = conStorage.ConvertToDouble(result.Corr.Number);
                Point.cPointDescription = EncodingHelper.ToUtf8Enc(result.TestDesc);
                Point.cRemarks = EncodingHelper.ToUtf8Enc(result.Remark);
                Point.cTagId = null;
                Point.nUUTRange = conStorage.ConvertToDouble(result.UutRange.Number);
                Point.nSetTime = null;
                Point.cCondition = EncodingHelper.ToUtf8Enc(result.Condition);

                // Unlike the coverage factors in the Uncertainty block, system accuracy has no ??
                // 0 fallback.
                Point.nSystemAccuracy = conStorage.ConvertToDouble(result.SysAcc.Number);
                Point.nClaim = 0;
                // Missing accreditation and fixed-UUT flags default to 0.
                Point.lAccredited = result.Accred ?? 0;
                Point.lPrinted = 0;
                Point.lUUTIsFixed = result.FixFlag ?? 0;
                Point.lOverride = 0;
                Point.lHeader = 0;

                section = "Statistics";
                // Standard deviation follows the same unit, format and value triplet as the Point
                // quantities.
                PointStatistic.nUUTStandardDeviationUnitUID = conStorage.GetOrCreateUnitUID(result.Sdev.UnitPrefix, result.Sdev.Unit);
                PointStatistic.nUUTStandardDeviationFormatUID = conStorage.GetFormatUID(result.Sdev.Number);
                PointStatistic.nUUTStandardDeviation = conStorage.ConvertToDouble(result.Sdev.Number);
                PointStatistic.nNumberOfSamplesReference = null;
                // Missing sample counts become 0 rather than null, while the reference sample
                // count and sample rate are always null.
                PointStatistic.nNumberOfSamplesUUT = result.NumMeas ?? 0;
                PointStatistic.nNumberOfSamplesDiscarded = result.Nthrow ?? 0;
                PointStatistic.nSampleRate = null;
                PointStatistic.nChiSquared = null;
                PointStatistic.lNoisy = result.NoisyFlag ?? 0;
                // This is the only flag here that defaults to -1 when missing, the same value the
                // constructor uses for lActive; the others default to 0.
                PointStatistic.lReliable = result.ReliableFlag ?? -1;

                section = "Tolerances";
                // Four tolerance quantities get unit and format UIDs: overall, positive, negative
                // and error.
                PointTolerance.nToleranceUnitUID = conStorage.GetOrCreateUnitUID(result.Tol.UnitPrefix, result.Tol.Unit);
                PointTolerance.nToleranceFormatUID = conStorage.GetFormatUID(result.Tol.Number);
                PointTolerance.nTolerancePositiveUnitUID = conStorage.GetOrCreateUnitUID(result.TolPos.UnitPrefix, result.TolPos.Unit);
                PointTolerance.nTolerancePositiveFormatUID = conStorage.GetFormatUID(result.TolPos.Number);
                PointTolerance.nToleranceNegativeUnitUID = conStorage.GetOrCreateUnitUID(result.TolNeg.UnitPrefix, result.TolNeg.Unit);
                PointTolerance.nToleranceNegativeFormatUID = conStorage.GetFormatUID(result.TolNeg.Number);
                PointTolerance.nErrorUnitUID = conStorage.GetOrCreateUnitUID(result.Error.UnitPrefix, result.Error.Unit);
                PointTolerance.nErrorFormatUID = conStorage.GetFormatUID(result.Error.Number);
                PointTolerance.nTolerance = conStorage.ConvertToDouble(result.Tol.Number);
                PointTolerance.nTolerancePositive = conStorage.ConvertToDouble(result.TolPos.Number);
                PointTolerance.nToleranceNegative = conStorage.ConvertToDouble(result.TolNeg.Number);
                // The tolerance reference is stored as text, while nReferenceTolerance is left
                // null.
                PointTolerance.cToleranceReference = EncodingHelper.ToUtf8Enc(result.TolRef);
                PointTolerance.nReferenceTolerance = null;

                // The ppm test trims the unit and lowercases it, so " PPM " and "ppm" both take
                // the ppm conversion. A null unit, "%" or any other unit takes the plain
                // conversion, which stores the number unchanged as a percent.
                if (result.RelErr.Unit != null && result.RelErr.Unit.Trim().ToLower() == "ppm")
                {
                    PointTolerance.nReadingErrorPercent = conStorage.ConvertToDoublePpmToPercent(result.RelErr.Number);
                }
                else
                {
                    PointTolerance.nReadingErrorPercent = conStorage.ConvertToDouble(result.RelErr.Number);
                }

                // These percent columns have no source in Result and are always null.
                PointTolerance.nReadingErrorReferencePercent = null;
                PointTolerance.nFullScaleErrorPercent = null;
                PointTolerance.nFullScaleErrorReferencePercent = null;
                PointTolerance.nSetErrorPercent = null;
                PointTolerance.nSetFullScaleErrorPercent = null;
                // Same unit test as the reading error: "ppm" in any case and with surrounding
                // spaces selects the ppm conversion; anything else, including null, is converted
                // as is.
                if (result.TolErr.Unit != null && result.TolErr.Unit.Trim().ToLower() == "ppm")
                {
                    PointTolerance.nToleranceErrorPercent = conStorage.ConvertToDoublePpmToPercent(result.TolErr.Number);
                }
                else
                {
                    PointTolerance.nToleranceErrorPercent = conStorage.ConvertToDouble(result.TolErr.Number);
                }
                // The error value is assigned last in this group, although its unit and format
                // UIDs were set earlier.
                PointTolerance.nError = conStorage.ConvertToDouble(result.Error.Number);


                section = "Uncertainty";
                // Guard bands, uncertainties, limits, the ten uncertainty parameters, the modifier
                // and S1 and S2 each get their unit and format UIDs first. Their numeric values
                // are assigned further down.
                PointUncertainty.nGuardBandLowerUnitUID = conStorage.GetOrCreateUnitUID(result.GuardbandLl.UnitPrefix, result.GuardbandLl.Unit);
                PointUncertainty.nGuardBandLowerFormatUID = conStorage.GetFormatUID(result.GuardbandLl.Number);
                PointUncertainty.nGuardBandUpperUnitUID = conStorage.GetOrCreateUnitUID(result.GuardbandUl.UnitPrefix, result.GuardbandUl.Unit);
                PointUncertainty.nGuardBandUpperFormatUID = conStorage.GetFormatUID(result.GuardbandUl.Number);
                PointUncertainty.nUncertaintyExpandedUnitUID = conStorage.GetOrCreateUnitUID(result.ExpUncert.UnitPrefix, result.ExpUncert.Unit);
                PointUncertainty.nUncertaintyExpandedFormatUID = conStorage.GetFormatUID(result.ExpUncert.Number);
                PointUncertainty.nUncertaintyDominantUnitUID = conStorage.GetOrCreateUnitUID(result.DomUncert.UnitPrefix, result.DomUncert.Unit);
                PointUncertainty.nUncertaintyDominantFormatUID = conStorage.GetFormatUID(result.DomUncert.Number);
                PointUncertainty.nUncertaintyStandardUnitUID = conStorage.GetOrCreateUnitUID(result.StdUncert.UnitPrefix, result.StdUncert.Unit);
                PointUncertainty.nUncertaintyStandardFormatUID = conStorage.GetFormatUID(result.StdUncert.Number);
                PointUncertainty.nLowerLimitUnitUID = conStorage.GetOrCreateUnitUID(result.LowerLimit.UnitPrefix, result.LowerLimit.Unit);
                PointUncertainty.nLowerLimitFormatUID = conStorage.GetFormatUID(result.LowerLimit.Number);
                PointUncertainty.nUpperLimitUnitUID = conStorage.GetOrCreateUnitUID(result.UpperLimit.UnitPrefix, result.UpperLimit.Unit);
                PointUncertainty.nUpperLimitFormatUID = conStorage.GetFormatUID(result.UpperLimit.Number);
                PointUncertainty.nUncertaintyParameter1UnitUID = conStorage.GetOrCreateUnitUID(result.U1.UnitPrefix, result.U1.Unit);
                PointUncertainty.nUncertaintyParameter1FormatUID = conStorage.GetFormatUID(result.U1.Number);
                PointUncertainty.nUncertaintyParameter2UnitUID = conStorage.GetOrCreateUnitUID(result.U2.UnitPrefix, result.U2.Unit);
                PointUncertainty.nUncertaintyParameter2FormatUID = conStorage.GetFormatUID(result.U2.Number);
                PointUncertainty.nUncertaintyParameter3UnitUID = conStorage.GetOrCreateUnitUID(result.U3.UnitPrefix, result.U3.Unit);
                PointUncertainty.nUncertaintyParameter3FormatUID = conStorage.GetFormatUID(result.U3.Number);
                PointUncertainty.nUncertaintyParameter4UnitUID = conStorage.GetOrCreateUnitUID(result.U4.UnitPrefix, result.U4.Unit);
                PointUncertainty.nUncertaintyParameter4FormatUID = conStorage.GetFormatUID(result.U4.Number);
                PointUncertainty.nUncertaintyParameter5UnitUID = conStorage.GetOrCreateUnitUID(result.U5.UnitPrefix, result.U5.Unit);
                PointUncertainty.nUncertaintyParameter5FormatUID = conStorage.GetFormatUID(result.U5.Number);
                PointUncertainty.nUncertaintyParameter6UnitUID = conStorage.GetOrCreateUnitUID(result.U6.UnitPrefix, result.U6.Unit);
                PointUncertainty.nUncertaintyParameter6FormatUID = conStorage.GetFormatUID(result.U6.Number);
                PointUncertainty.nUncertaintyParameter7UnitUID = conStorage.GetOrCreateUnitUID(result.U7.UnitPrefix, result.U7.Unit);
                PointUncertainty.nUncertaintyParameter7FormatUID = conStorage.GetFormatUID(result.U7.Number);
                PointUncertainty.nUncertaintyParameter8UnitUID = conStorage.GetOrCreateUnitUID(result.U8.UnitPrefix, result.U8.Unit);
                PointUncertainty.nUncertaintyParameter8FormatUID = conStorage.GetFormatUID(result.U8.Number);
                PointUncertainty.nUncertaintyParameter9UnitUID = conStorage.GetOrCreateUnitUID(result.U9.UnitPrefix, result.U9.Unit);
                PointUncertainty.nUncertaintyParameter9FormatUID = conStorage.GetFormatUID(result.U9.Number);
                PointUncertainty.nUncertaintyParameter10UnitUID = conStorage.GetOrCreateUnitUID(result.U10.UnitPrefix, result.U10.Unit);
                PointUncertainty.nUncertaintyParameter10FormatUID = conStorage.GetFormatUID(result.U10.Number);
                PointUncertainty.nModifier1UnitUID = conStorage.GetOrCreateUnitUID(result.Mod1.UnitPrefix, result.Mod1.Unit);
                PointUncertainty.nModifier1FormatUID = conStorage.GetFormatUID(result.Mod1.Number);
                PointUncertainty.nS1UnitUID = conStorage.GetOrCreateUnitUID(result.S1.UnitPrefix, result.S1.Unit);
                PointUncertainty.nS1FormatUID = conStorage.GetFormatUID(result.S1.Number);
                PointUncertainty.nS2UnitUID = conStorage.GetOrCreateUnitUID(result.S2.UnitPrefix, result.S2.Unit);
                PointUncertainty.nS2FormatUID = conStorage.GetFormatUID(result.S2.Number);
                // The guard band and uncertainty methods are stored as text next to their numeric
                // values.
                PointUncertainty.cGuardBandMethod = EncodingHelper.ToUtf8Enc(result.GuardbandMeth);
                PointUncertainty.nGuardBandLower = conStorage.ConvertToDouble(result.GuardbandLl.Number);
                PointUncertainty.nGuardBandUpper = conStorage.ConvertToDouble(result.GuardbandUl.Number);
                PointUncertainty.cUncertaintyMethod = EncodingHelper.ToUtf8Enc(result.UncertMethod);
                PointUncertainty.nUncertaintyExpanded = conStorage.ConvertToDouble(result.ExpUncert.Number);
                PointUncertainty.nUncertaintyDominant = conStorage.ConvertToDouble(result.DomUncert.Number);
                PointUncertainty.nUncertaintyStandard = conStorage.ConvertToDouble(result.StdUncert.Number);
                PointUncertainty.nLowerLimit = conStorage.ConvertToDouble(result.LowerLimit.Number);
                PointUncertainty.nUpperLimit = conStorage.ConvertToDouble(result.UpperLimit.Number);
                // The coverage factors are converted straight from the result fields, not from a
                // Number property. They fall back to 0 when the conversion yields null, so these
                // two columns are never null.
                PointUncertainty.nCoverageFactor = conStorage.ConvertToDouble(result.CovFac) ?? 0;
                PointUncertainty.nSystemCoverageFactor = conStorage.ConvertToDouble(result.SysCovFac) ?? 0;
                PointUncertainty.nConfidenceLevel = null;
                // The Student's t value is kept as text; its flag is stored separately in
                // lStudentsT.
                PointUncertainty.cStudentsT = EncodingHelper.ToUtf8Enc(result.StT);
                PointUncertainty.nUncertaintyParameter1 = conStorage.ConvertToDouble(result.U1.Number);
                PointUncertainty.nUncertaintyParameter2 = conStorage.ConvertToDouble(result.U2.Number);
                PointUncertainty.nUncertaintyParameter3 = conStorage.ConvertToDouble(result.U3.Number);
                PointUncertainty.nUncertaintyParameter4 = conStorage.ConvertToDouble(result.U4.Number);
                PointUncertainty.nUncertaintyParameter5 = conStorage.ConvertToDouble(result.U5.Number);
                PointUncertainty.nUncertaintyParameter6 = conStorage.ConvertToDouble(result.U6.Number);
                PointUncertainty.nUncertaintyParameter7 = conStorage.ConvertToDouble(result.U7.Number);
                PointUncertainty.nUncertaintyParameter8 = conStorage.ConvertToDouble(result.U8.Number);
                PointUncertainty.nUncertaintyParameter9 = conStorage.ConvertToDouble(result.U9.Number);
                PointUncertainty.nUncertaintyParameter10 = conStorage.ConvertToDouble(result.U10.Number);
                // Sensitivities and degrees of freedom are stored as text, unconverted, one per
                // uncertainty parameter 1 to 10.
                PointUncertainty.cSensitivity1 = EncodingHelper.ToUtf8Enc(result.C1);
                PointUncertainty.cSensitivity2 = EncodingHelper.ToUtf8Enc(result.C2);
                PointUncertainty.cSensitivity3 = EncodingHelper.ToUtf8Enc(result.C3);
                PointUncertainty.cSensitivity4 = EncodingHelper.ToUtf8Enc(result.C4);
                PointUncertainty.cSensitivity5 = EncodingHelper.ToUtf8Enc(result.C5);
                PointUncertainty.cSensitivity6 = EncodingHelper.ToUtf8Enc(result.C6);
                PointUncertainty.cSensitivity7 = EncodingHelper.ToUtf8Enc(result.C7);
                PointUncertainty.cSensitivity8 = EncodingHelper.ToUtf8Enc(result.C8);
                PointUncertainty.cSensitivity9 = EncodingHelper.ToUtf8Enc(result.C9);
                PointUncertainty.cSensitivity10 = EncodingHelper.ToUtf8Enc(result.C10);
                PointUncertainty.cDegreesOfFreedom1 = EncodingHelper.ToUtf8Enc(result.Df1);
                PointUncertainty.cDegreesOfFreedom2 = EncodingHelper.ToUtf8Enc(result.Df2);
                PointUncertainty.cDegreesOfFreedom3 = EncodingHelper.ToUtf8Enc(result.Df3);
                PointUncertainty.cDegreesOfFreedom4 = EncodingHelper.ToUtf8Enc(result.Df4);
                PointUncertainty.cDegreesOfFreedom5 = EncodingHelper.ToUtf8Enc(result.Df5);
                PointUncertainty.cDegreesOfFreedom6 = EncodingHelper.ToUtf8Enc(result.Df6);
                PointUncertainty.cDegreesOfFreedom7 = EncodingHelper.ToUtf8Enc(result.Df7);
                PointUncertainty.cDegreesOfFreedom8 = EncodingHelper.ToUtf8Enc(result.Df8);
                PointUncertainty.cDegreesOfFreedom9 = EncodingHelper.ToUtf8Enc(result.Df9);
                PointUncertainty.cDegreesOfFreedom10 = EncodingHelper.ToUtf8Enc(result.Df10);
                PointUncertainty.nModifier1 = conStorage.ConvertToDouble(result.Mod1.Number);
                PointUncertainty.nS1 = conStorage.ConvertToDouble(result.S1.Number);
                PointUncertainty.nS2 = conStorage.ConvertToDouble(result.S2.Number);
                // No Result field maps to equilibration parameters, so this is always null.
                PointUncertainty.cEquilibrationParameters = null;
                // Missing flags become 0; Welch-Satterthwaite is always 0 because Result supplies
                // no value for it.
                PointUncertainty.lStudentsT = result.StTFlag ?? 0;
                PointUncertainty.lDominant = result.Dominant ?? 0;
                PointUncertainty.lWelchSatterthwaite = 0;


                section = "Point extended string fields";
                // The meaning of each numbered cField column is defined only by this ordering.
                // Moving an assignment changes what an existing column holds for stored data.
                PointExString.cField001 = EncodingHelper.ToUtf8Enc(result.DegFree);
                PointExString.cField002 = EncodingHelper.ToUtf8Enc(result.Dpf);
                PointExString.cField003 = EncodingHelper.ToUtf8Enc(result.DpfPolarity);
                PointExString.cField004 = EncodingHelper.ToUtf8Enc(result.ModSource);
                PointExString.cField005 = EncodingHelper.ToUtf8Enc(result.Polarity);
                PointExString.cField006 = EncodingHelper.ToUtf8Enc(result.RtdType);
                PointExString.cField007 = EncodingHelper.ToUtf8Enc(result.Sense);
                PointExString.cField008 = EncodingHelper.ToUtf8Enc(result.TcType);
                // The test step values are also written into the log line at the start of this
                // method.
                PointExString.cField009 = EncodingHelper.ToUtf8Enc(result.TestStep);
                PointExString.cField010 = EncodingHelper.ToUtf8Enc(result.TestStep2);
                // Tur is stored here as text and again, if it parses, as a number in nField030
                // below.
                PointExString.cField011 = EncodingHelper.ToUtf8Enc(result.Tur);
                PointExString.cField012 = EncodingHelper.ToUtf8Enc(result.Video);
                PointExString.cField013 = EncodingHelper.ToUtf8Enc(result.Wave1);
                PointExString.cField014 = EncodingHelper.ToUtf8Enc(result.Wave2);



                section = "Point extended numeric fields";
                // Each numbered field gets a value, unit UID and format UID from the same result
                // quantity. The field numbers follow this listing order, so inserting a quantity
                // shifts nothing only if it is appended at the end.
                PointExNumeric.nField001 = conStorage.ConvertToDouble(result.AmDepth.Number);
                PointExNumeric.nField001UnitUID = conStorage.GetOrCreateUnitUID(result.AmDepth.UnitPrefix, result.AmDepth.Unit);
                PointExNumeric.nField001FormatUID = conStorage.GetFormatUID(result.AmDepth.Number);
                PointExNumeric.nField002 = conStorage.ConvertToDouble(result.Ampl1.Number);
                PointExNumeric.nField002UnitUID = conStorage.GetOrCreateUnitUID(result.Ampl1.UnitPrefix, result.Ampl1.Unit);
                PointExNumeric.nField002FormatUID = conStorage.GetFormatUID(result.Ampl1.Number);
                PointExNumeric.nField003 = conStorage.ConvertToDouble(result.Ampl2.Number);
                PointExNumeric.nField003UnitUID = conStorage.GetOrCreateUnitUID(result.Ampl2.UnitPrefix, result.Ampl2.Unit);
                PointExNumeric.nField003FormatUID = conStorage.GetFormatUID(result.Ampl2.Number);
                PointExNumeric.nField004 = conStorage.ConvertToDouble(result.CorrUnc.Number);
                PointExNumeric.nField004UnitUID = conStorage.GetOrCreateUnitUID(result.CorrUnc.UnitPrefix, result.CorrUnc.Unit);
                PointExNumeric.nField004FormatUID = conStorage.GetFormatUID(result.CorrUnc.Number);
                PointExNumeric.nField005 = conStorage.ConvertToDouble(result.DcOffset.Number);
                PointExNumeric.nField005UnitUID = conStorage.GetOrCreateUnitUID(result.DcOffset.UnitPrefix, result.DcOffset.Unit);
                PointExNumeric.nField005FormatUID = conStorage.GetFormatUID(result.DcOffset.Number);
                PointExNumeric.nField006 = conStorage.ConvertToDouble(result.Dev.Number);
                PointExNumeric.nField006UnitUID = conStorage.GetOrCreateUnitUID(result.Dev.UnitPrefix, result.Dev.Unit);
                PointExNumeric.nField006FormatUID = conStorage.GetFormatUID(result.Dev.Number);
                PointExNumeric.nField007 = conStorage.ConvertToDouble(result.DutyCycle.Number);
                PointExNumeric.nField007UnitUID = conStorage.GetOrCreateUnitUID(result.DutyCycle.UnitPrefix, result.DutyCycle.Unit);
                PointExNumeric.nField007FormatUID = conStorage.GetFormatUID(result.DutyCycle.Number);
                PointExNumeric.nField008 = conStorage.ConvertToDouble(result.Expv.Number);
                PointExNumeric.nField008UnitUID = conStorage.GetOrCreateUnitUID(result.Expv.UnitPrefix, result.Expv.Unit);
                PointExNumeric.nField008FormatUID = conStorage.GetFormatUID(result.Expv.Number);
                PointExNumeric.nField009 = conStorage.ConvertToDouble(result.Fall.Number);
                PointExNumeric.nField009UnitUID = conStorage.GetOrCreateUnitUID(result.Fall.UnitPrefix, result.Fall.Unit);
                PointExNumeric.nField009FormatUID = conStorage.GetFormatUID(result.Fall.Number);
                PointExNumeric.nField010 = conStorage.ConvertToDouble(result.Fixq.Number);
                PointExNumeric.nField010UnitUID = conStorage.GetOrCreateUnitUID(result.Fixq.UnitPrefix, result.Fixq.Unit);
                PointExNumeric.nField010FormatUID = conStorage.GetFormatUID(result.Fixq.Number);
                PointExNumeric.nField011 = conStorage.ConvertToDouble(result.FmDev.Number);
                PointExNumeric.nField011UnitUID = conStorage.GetOrCreateUnitUID(result.FmDev.UnitPrefix, result.FmDev.Unit);
                PointExNumeric.nField011FormatUID = conStorage.GetFormatUID(result.FmDev.Number);
                PointExNumeric.nField012 = conStorage.ConvertToDouble(result.Freq1.Number);
                PointExNumeric.nField012UnitUID = conStorage.GetOrCreateUnitUID(result.Freq1.UnitPrefix, result.Freq1.Unit);
                PointExNumeric.nField012FormatUID = conStorage.GetFormatUID(result.Freq1.Number);
                PointExNumeric.nField013 = conStorage.ConvertToDouble(result.Freq2.Number);
                PointExNumeric.nField013UnitUID = conStorage.GetOrCreateUnitUID(result.Freq2.UnitPrefix, result.Freq2.Unit);
                PointExNumeric.nField013FormatUID = conStorage.GetFormatUID(result.Freq2.Number);
                PointExNumeric.nField014 = conStorage.ConvertToDouble(result.IImped.Number);
                PointExNumeric.nField014UnitUID = conStorage.GetOrCreateUnitUID(result.IImped.UnitPrefix, result.IImped.Unit);
                PointExNumeric.nField014FormatUID = conStorage.GetFormatUID(result.IImped.Number);
                PointExNumeric.nField015 = conStorage.ConvertToDouble(result.Nominal.Number);
                PointExNumeric.nField015UnitUID = conStorage.GetOrCreateUnitUID(result.Nominal.UnitPrefix, result.Nominal.Unit);
                PointExNumeric.nField015FormatUID = conStorage.GetFormatUID(result.Nominal.Number);
                PointExNumeric.nField016 = conStorage.ConvertToDouble(result.OImped1.Number);
                PointExNumeric.nField016UnitUID = conStorage.GetOrCreateUnitUID(result.OImped1.UnitPrefix, result.OImped1.Unit);
                PointExNumeric.nField016FormatUID = conStorage.GetFormatUID(result.OImped1.Number);
                PointExNumeric.nField017 = conStorage.ConvertToDouble(result.OImped2.Number);
                PointExNumeric.nField017UnitUID = conStorage.GetOrCreateUnitUID(result.OImped2.UnitPrefix, result.OImped2.Unit);
                PointExNumeric.nField017FormatUID = conStorage.GetFormatUID(result.OImped2.Number);
                PointExNumeric.nField018 = conStorage.ConvertToDouble(result.Per1.Number);
                PointExNumeric.nField018UnitUID = conStorage.GetOrCreateUnitUID(result.Per1.UnitPrefix, result.Per1.Unit);
                PointExNumeric.nField018FormatUID = conStorage.GetFormatUID(result.Per1.Number);
                PointExNumeric.nField019 = conStorage.ConvertToDouble(result.Per2.Number);
                PointExNumeric.nField019UnitUID = conStorage.GetOrCreateUnitUID(result.Per2.UnitPrefix, result.Per2.Unit);
                PointExNumeric.nField019FormatUID = conStorage.GetFormatUID(result.Per2.Number);
                PointExNumeric.nField020 = conStorage.ConvertToDouble(result.Phase.Number);
                PointExNumeric.nField020UnitUID = conStorage.GetOrCreateUnitUID(result.Phase.UnitPrefix, result.Phase.Unit);
                PointExNumeric.nField020FormatUID = conStorage.GetFormatUID(result.Phase.Number);
                PointExNumeric.nField021 = conStorage.ConvertToDouble(result.PhaseDev.Number);
                PointExNumeric.nField021UnitUID = conStorage.GetOrCreateUnitUID(result.PhaseDev.UnitPrefix, result.PhaseDev.Unit);
                PointExNumeric.nField021FormatUID = conStorage.GetFormatUID(result.PhaseDev.Number);
                PointExNumeric.nField022 = conStorage.ConvertToDouble(result.Power.Number);
                PointExNumeric.nField022UnitUID = conStorage.GetOrCreateUnitUID(result.Power.UnitPrefix, result.Power.Unit);
                PointExNumeric.nField022FormatUID = conStorage.GetFormatUID(result.Power.Number);
                PointExNumeric.nField023 = conStorage.ConvertToDouble(result.PulseWidth.Number);
                PointExNumeric.nField023UnitUID = conStorage.GetOrCreateUnitUID(result.PulseWidth.UnitPrefix, result.PulseWidth.Unit);
                PointExNumeric.nField023FormatUID = conStorage.GetFormatUID(result.PulseWidth.Number);
                PointExNumeric.nField024 = conStorage.ConvertToDouble(result.Rise.Number);
                PointExNumeric.nField024UnitUID = conStorage.GetOrCreateUnitUID(result.Rise.UnitPrefix, result.Rise.Unit);
                PointExNumeric.nField024FormatUID = conStorage.GetFormatUID(result.Rise.Number);
                PointExNumeric.nField025 = conStorage.ConvertToDouble(result.RtdNomRes.Number);
                PointExNumeric.nField025UnitUID = conStorage.GetOrCreateUnitUID(result.RtdNomRes.UnitPrefix, result.RtdNomRes.Unit);
                PointExNumeric.nField025FormatUID = conStorage.GetFormatUID(result.RtdNomRes.Number);
                PointExNumeric.nField026 = conStorage.ConvertToDouble(result.TriggerSkew.Number);
                PointExNumeric.nField026UnitUID = conStorage.GetOrCreateUnitUID(result.TriggerSkew.UnitPrefix, result.TriggerSkew.Unit);
                PointExNumeric.nField026FormatUID = conStorage.GetFormatUID(result.TriggerSkew.Number);
                // The UUT indication is stored here a second time; Point.nUUT and its unit and
                // format already hold the same conversion.
                PointExNumeric.nField027 = conStorage.ConvertToDouble(result.UutInd.Number);
                PointExNumeric.nField027UnitUID = conStorage.GetOrCreateUnitUID(result.UutInd.UnitPrefix, result.UutInd.Unit);
                PointExNumeric.nField027FormatUID = conStorage.GetFormatUID(result.UutInd.Number);
                PointExNumeric.nField028 = conStorage.ConvertToDouble(result.UutRes.Number);
                PointExNumeric.nField028UnitUID = conStorage.GetOrCreateUnitUID(result.UutRes.UnitPrefix, result.UutRes.Unit);
                PointExNumeric.nField028FormatUID = conStorage.GetFormatUID(result.UutRes.Number);
                PointExNumeric.nField029 = conStorage.ConvertToDouble(result.Varq.Number);
                PointExNumeric.nField029UnitUID = conStorage.GetOrCreateUnitUID(result.Varq.UnitPrefix, result.Varq.Unit);
                PointExNumeric.nField029FormatUID = conStorage.GetFormatUID(result.Varq.Number);
                // Tur is parsed with double.TryParse under the current culture, not through
                // conStorage. For example, "4.5" gives 4.5 and fills all three field-030 columns.
                // A non-numeric value such as "n/a" fails, and all three columns keep the defaults
                // they had after construction.
                if (double.TryParse(result.Tur, out double turValue))
                {
                    PointExNumeric.nField030 = turValue;
                    // No unit is looked up for Tur; the known blank-unit UID is used instead.
                    PointExNumeric.nField030UnitUID = GuidHelper.KnownGuids.GuidUnitsBlank;  //empty unit uid
                    // The format UID is computed from the raw Tur string, the same text that was
                    // just parsed.
                    PointExNumeric.nField030FormatUID = conStorage.GetFormatUID(result.Tur);
                }

                section = "Point extended logical fields";
                // These three flags are copied as they are, with no ?? default, unlike the flags
                // in the other groups.
                PointExLogical.lField001 = result.CorrFlag;
                PointExLogical.lField002 = result.MeasFlag;
                PointExLogical.lField003 = result.WsFlag;
            }
            catch (Exception ex)
            {
                // The label names the group that was being filled, for example
                // "ConResultToPoint::TransformResult Tolerances". Because of the rethrow below,
                // the caller still receives the original exception with its stack trace.
                conStorage.LogException(ex, "ConResultToPoint::TransformResult " + section);
                throw;
            }

        }

    }
}
