/*
 * Holds one point and its detail records as plain data. PointExtendedDto bundles a PointDto with
 * optional statistic, tolerance, uncertainty and extension records, plus lists of readings and
 * reading image URLs. The detail records point back to the point through their own nPointUID, and
 * most numeric values are paired with nullable unit and format ids. The tolerance percent values,
 * the coverage factors and the sample counts have no such pair. Each record class shown ends with
 * the same block of int flags, audit user and facility ids, timestamps and an import id. The
 * classes hold only auto-properties, so no validation, linking or ordering happens here; callers
 * fill and read them directly.
 */
using System;
using System.Collections.Generic;

namespace Selmetra.Calibration.DataTransfer
{
    /// <summary>
    /// Groups one point with its detail records; any detail may be null when absent from the JSON,
    /// while PointReadings defaults to an empty list.
    /// </summary>
    public class PointExtendedDto
    {
        /// <summary>
        /// The detail records below each carry their own nPointUID, and this class never checks
        /// that those ids match Point.nPointUID, so code that builds a PointExtendedDto has to keep
        /// them in step.
        /// </summary>
        public PointDto Point { get; set; }
        public PointStatisticDto PointStatistic { get; set; }
        public PointToleranceDto PointTolerance { get; set; }
        public PointUncertaintyDto PointUncertainty { get; set; }
        /// <summary>
        /// PointExLogical, PointExNumeric and PointExString hold at most one record each per point,
        /// unlike the readings below, which are lists.
        /// </summary>
        public PointExLogicalDto PointExLogical { get; set; }
        public PointExNumericDto PointExNumeric { get; set; }
        public PointExStringDto PointExString { get; set; }
        /// <summary>
        /// The initializer only covers a fresh instance; the public setter still accepts null, so
        /// readers may meet both an empty list and a null one.
        /// </summary>
        public List<PointReadingDto> PointReadings { get; set; } = new List<PointReadingDto>();
        /// <summary>
        /// Image URL entries are kept in their own list, apart from PointReadings; this class does
        /// not link an image entry to a reading, so any pairing rests on the entry types
        /// themselves.
        /// </summary>
        public List<PointReadingImageUrlDto> PointReadingImageUrls { get; set; } = new List<PointReadingImageUrlDto>();
    }

    /// <summary>
    /// Point record as exchanged; nullable members may be omitted, while non-nullable ones fall
    /// back to default values when missing.
    /// </summary>
    public class PointDto
    {
        /// <summary>
        /// nPointUID and nCallSheetResultUID are non-nullable, so a PointDto always carries a value
        /// for both; only the nullable ids that follow can express a missing link with null.
        /// </summary>
        public Guid nPointUID { get; set; }
        public Guid nCallSheetResultUID { get; set; }
        public Guid? nManualTemplateRowUID { get; set; }
        /// <summary>
        /// Unit and format ids come in pairs, one pair per numeric value: nUUT goes with
        /// nUUTUnitUID and nUUTFormatUID, nReference with the Reference pair, and so on through
        /// CardinalPoint, Correction, UUTRange and SystemAccuracy; each id in a pair can be null on
        /// its own.
        /// </summary>
        public Guid? nUUTUnitUID { get; set; }
        public Guid? nUUTFormatUID { get; set; }
        public Guid? nReferenceUnitUID { get; set; }
        public Guid? nReferenceFormatUID { get; set; }
        public Guid? nCardinalPointUnitUID { get; set; }
        public Guid? nCardinalPointFormatUID { get; set; }
        public Guid? nCorrectionUnitUID { get; set; }
        public Guid? nCorrectionFormatUID { get; set; }
        public Guid? nUUTRangeUnitUID { get; set; }
        public Guid? nUUTRangeFormatUID { get; set; }
        public Guid? nSystemAccuracyUnitUID { get; set; }
        public Guid? nSystemAccuracyFormatUID { get; set; }
        public Guid? nTemplateItemUID { get; set; }
        /// <summary>
        /// In C#, comparing a null Int32? with &lt; or &gt; yields false, so code that orders
        /// points by nPointOrdinal has to handle null entries explicitly.
        /// </summary>
        public Int32? nPointOrdinal { get; set; }
        /// <summary>
        /// tPointDateTime is optional, unlike the non-nullable audit times such as tAddTime further
        /// down.
        /// </summary>
        public DateTime? tPointDateTime { get; set; }
        public string cPointLabel { get; set; }
        /// <summary>
        /// cPointStatusFlags and cPointPassFailStatus are free strings; no allowed values are
        /// defined or checked here.
        /// </summary>
        public string cPointStatusFlags { get; set; }
        public string cPointPassFailStatus { get; set; }
        public string cFunctionSelectCode { get; set; }
        /// <summary>
        /// The measured and nominal values are Double?, so null means no value and stays distinct
        /// from 0.0.
        /// </summary>
        public Double? nUUT { get; set; }
        public Double? nReference { get; set; }
        public Double? nCardinalPoint { get; set; }
        public Double? nCorrection { get; set; }
        public string cPointDescription { get; set; }
        public string cRemarks { get; set; }
        public string cOverrideRemarks { get; set; }
        public string cDesignation { get; set; }
        public string cTagId { get; set; }
        public Double? nUUTRange { get; set; }
        public Double? nSetTime { get; set; }
        public string cCondition { get; set; }
        public Double? nSystemAccuracy { get; set; }
        /// <summary>
        /// nClaim is the only Decimal? in this class; C# has no implicit conversion between decimal
        /// and double, so combining it with the Double? values above needs an explicit cast.
        /// </summary>
        public Decimal? nClaim { get; set; }
        /// <summary>
        /// The l-prefixed members are ints rather than bools, so they serialize as numbers and must
        /// stay Int32 for the receiving side to read them.
        /// </summary>
        public Int32 lAccredited { get; set; }
        /// <summary>
        /// Because these flags are plain Int32, nothing limits them to 0 and 1; a value such as 2
        /// or -1 can be stored, so a reader testing for true has to choose a rule such as != 0.
        /// </summary>
        public Int32 lPrinted { get; set; }
        public Int32 lUUTIsFixed { get; set; }
        public Int32 lOverride { get; set; }
        public Int32 lHeader { get; set; }
        /// <summary>
        /// lActive and lDeleted are separate ints, so a record can hold both set, both clear, or
        /// just one; this class does not tie them together.
        /// </summary>
        public Int32 lActive { get; set; }
        public Int32 lDeleted { get; set; }
        public Int32 lApproved { get; set; }
        public Int32 lAdded { get; set; }
        /// <summary>
        /// Audit members are non-nullable, so a missing value deserializes as Guid.Empty or
        /// DateTime.MinValue rather than null.
        /// </summary>
        public Guid nAddFacilityUID { get; set; }
        public Guid nAddUserUID { get; set; }
        /// <summary>
        /// DateTime kind and offset follow Newtonsoft's default handling; changing the date
        /// settings changes the text that is exchanged.
        /// </summary>
        public DateTime tAddTime { get; set; }
        public Guid nUpdateFacilityUID { get; set; }
        public Guid nUpdateUserUID { get; set; }
        /// <summary>
        /// tUpdateTime and tMobileTime are non-nullable like tAddTime, while tSystemUpdateTime
        /// below is the one audit time that can be null.
        /// </summary>
        public DateTime tUpdateTime { get; set; }
        public DateTime tMobileTime { get; set; }
        public DateTime? tSystemUpdateTime { get; set; }
        /// <summary>
        /// nImportUID is optional; null leaves the record without an import link, while any Guid
        /// ties it to one.
        /// </summary>
        public Guid? nImportUID { get; set; }
    }

    /// <summary>
    /// Statistics for one point, tied to it through nPointUID; each value has its own nullable unit
    /// and format id.
    /// </summary>
    public class PointStatisticDto
    {
        /// <summary>
        /// nPointStatisticUID identifies this record and nPointUID names the PointDto it belongs
        /// to; both are non-nullable.
        /// </summary>
        public Guid nPointStatisticUID { get; set; }
        public Guid nPointUID { get; set; }
        /// <summary>
        /// Minimum and maximum values for the UUT and the reference each have their own unit and
        /// format pair, so a minimum and a maximum of the same quantity may carry different units.
        /// </summary>
        public Guid? nMinimumUUTUnitUID { get; set; }
        public Guid? nMinimumUUTFormatUID { get; set; }
        public Guid? nMaximumUUTUnitUID { get; set; }
        public Guid? nMaximumUUTFormatUID { get; set; }
        public Guid? nMinimumReferenceUnitUID { get; set; }
        public Guid? nMinimumReferenceFormatUID { get; set; }
        public Guid? nMaximumReferenceUnitUID { get; set; }
        public Guid? nMaximumReferenceFormatUID { get; set; }
        public Guid? nUUTStandardDeviationUnitUID { get; set; }
        public Guid? nUUTStandardDeviationFormatUID { get; set; }
        /// <summary>
        /// Raw and non-raw standard deviations are separate members with separate unit and format
        /// ids; this class does not derive one from the other.
        /// </summary>
        public Guid? nUUTRawStandardDeviationUnitUID { get; set; }
        public Guid? nUUTRawStandardDeviationFormatUID { get; set; }
        public Guid? nReferenceStandardDeviationUnitUID { get; set; }
        public Guid? nReferenceStandardDeviationFormatUID { get; set; }
        /// <summary>
        /// Reference2 and ReferenceRaw2 add a second reference deviation next to the first, each
        /// with its own unit and format pair.
        /// </summary>
        public Guid? nReference2StandardDeviationUnitUID { get; set; }
        public Guid? nReference2StandardDeviationFormatUID { get; set; }
        public Guid? nReferenceRawStandardDeviationUnitUID { get; set; }
        public Guid? nReferenceRawStandardDeviationFormatUID { get; set; }
        public Guid? nReferenceRaw2StandardDeviationUnitUID { get; set; }
        public Guid? nReferenceRaw2StandardDeviationFormatUID { get; set; }
        public Guid? nSampleRateUnitUID { get; set; }
        public Guid? nSampleRateFormatUID { get; set; }
        public Double? nMinimumUUT { get; set; }
        public Double? nMaximumUUT { get; set; }
        public Double? nMinimumReference { get; set; }
        public Double? nMaximumReference { get; set; }
        public Double? nUUTStandardDeviation { get; set; }
        public Double? nUUTRawStandardDeviation { get; set; }
        public Double? nReferenceStandardDeviation { get; set; }
        public Double? nReference2StandardDeviation { get; set; }
        public Double? nReferenceRawStandardDeviation { get; set; }
        public Double? nReferenceRaw2StandardDeviation { get; set; }
        public Int32? nNumberOfSamplesReference { get; set; }
        /// <summary>
        /// Sample counts for the UUT and discarded samples are non-nullable and default to zero
        /// when absent, unlike nNumberOfSamplesReference.
        /// </summary>
        public Int32 nNumberOfSamplesUUT { get; set; }
        public Int32 nNumberOfSamplesDiscarded { get; set; }
        public Double? nSampleRate { get; set; }
        /// <summary>
        /// nChiSquared is stored, not computed; nothing here ties it to the sample counts or
        /// deviations.
        /// </summary>
        public Double? nChiSquared { get; set; }
        /// <summary>
        /// lNoisy and lReliable are separate int flags, so a record can be marked as both, either
        /// or neither.
        /// </summary>
        public Int32 lNoisy { get; set; }
        public Int32 lReliable { get; set; }
        /// <summary>
        /// From lActive to nImportUID this record repeats PointDto's flag and audit members with
        /// the same types, so a change to that pattern has to be made in each record class.
        /// </summary>
        public Int32 lActive { get; set; }
        public Int32 lDeleted { get; set; }
        public Int32 lApproved { get; set; }
        public Int32 lAdded { get; set; }
        public Guid nAddFacilityUID { get; set; }
        public Guid nAddUserUID { get; set; }
        public DateTime tAddTime { get; set; }
        public Guid nUpdateFacilityUID { get; set; }
        public Guid nUpdateUserUID { get; set; }
        public DateTime tUpdateTime { get; set; }
        public DateTime tMobileTime { get; set; }
        public DateTime? tSystemUpdateTime { get; set; }
        public Guid? nImportUID { get; set; }
    }

    /// <summary>
    /// Tolerance data for one point; each tolerance and error value has its own optional unit and
    /// format id.
    /// </summary>
    public class PointToleranceDto
    {
        /// <summary>
        /// nPointToleranceUID identifies this record and nPointUID links it to its point.
        /// </summary>
        public Guid nPointToleranceUID { get; set; }
        public Guid nPointUID { get; set; }
        public Guid? nToleranceUnitUID { get; set; }
        public Guid? nToleranceFormatUID { get; set; }
        /// <summary>
        /// Positive and negative tolerances carry their own unit and format pairs apart from
        /// nTolerance, so one point can hold a single tolerance, a split pair, or both.
        /// </summary>
        public Guid? nTolerancePositiveUnitUID { get; set; }
        public Guid? nTolerancePositiveFormatUID { get; set; }
        public Guid? nToleranceNegativeUnitUID { get; set; }
        public Guid? nToleranceNegativeFormatUID { get; set; }
        public Guid? nReferenceToleranceUnitUID { get; set; }
        public Guid? nReferenceToleranceFormatUID { get; set; }
        public Guid? nErrorUnitUID { get; set; }
        public Guid? nErrorFormatUID { get; set; }
        public Guid? nToleranceErrorUnitUID { get; set; }
        public Guid? nToleranceErrorFormatUID { get; set; }
        public Double? nTolerance { get; set; }
        public Double? nTolerancePositive { get; set; }
        public Double? nToleranceNegative { get; set; }
        /// <summary>
        /// cToleranceReference is the only string among the tolerance values; no format for it is
        /// defined here.
        /// </summary>
        public string cToleranceReference { get; set; }
        public Double? nReferenceTolerance { get; set; }
        /// <summary>
        /// The percent members are plain Double? with no unit or format ids, unlike nError and
        /// nToleranceError below, which have their own pairs declared above.
        /// </summary>
        public Double? nReadingErrorPercent { get; set; }
        public Double? nReadingErrorReferencePercent { get; set; }
        public Double? nFullScaleErrorPercent { get; set; }
        public Double? nFullScaleErrorReferencePercent { get; set; }
        public Double? nSetErrorPercent { get; set; }
        public Double? nSetFullScaleErrorPercent { get; set; }
        public Double? nToleranceErrorPercent { get; set; }
        public Double? nError { get; set; }
        public Double? nToleranceError { get; set; }
        /// <summary>
        /// Flags here default to 0 on a new instance and the Guid and DateTime audit values cannot
        /// be null; only tSystemUpdateTime and nImportUID can.
        /// </summary>
        public Int32 lActive { get; set; }
        public Int32 lDeleted { get; set; }
        public Int32 lApproved { get; set; }
        public Int32 lAdded { get; set; }
        public Guid nAddFacilityUID { get; set; }
        public Guid nAddUserUID { get; set; }
        public DateTime tAddTime { get; set; }
        public Guid nUpdateFacilityUID { get; set; }
        public Guid nUpdateUserUID { get; set; }
        public DateTime tUpdateTime { get; set; }
        public DateTime tMobileTime { get; set; }
        public DateTime? tSystemUpdateTime { get; set; }
        public Guid? nImportUID { get; set; }
    }
    /// <summary>
    /// Uncertainty data for one point; the ten parameter slots line up by number with the ten
    /// sensitivity and degrees of freedom strings.
    /// </summary>
    public class PointUncertaintyDto
    {
        /// <summary>
        /// nPointUncertaintyUID identifies this record and nPointUID links it to its point.
        /// </summary>
        public Guid nPointUncertaintyUID { get; set; }
        public Guid nPointUID { get; set; }
        /// <summary>
        /// Guard band lower and upper bounds have separate unit and format pairs; the method that
        /// produced them is kept as plain text in cGuardBandMethod.
        /// </summary>
        public Guid? nGuardBandLowerUnitUID { get; set; }
        public Guid? nGuardBandLowerFormatUID { get; set; }
        public Guid? nGuardBandUpperUnitUID { get; set; }
        public Guid? nGuardBandUpperFormatUID { get; set; }
        /// <summary>
        /// Uncertainty, expanded, dominant and standard values each get their own unit and format
        /// pair, so they may be stored in different units.
        /// </summary>
        public Guid? nUncertaintyUnitUID { get; set; }
        public Guid? nUncertaintyFormatUID { get; set; }
        public Guid? nUncertaintyExpandedUnitUID { get; set; }
        public Guid? nUncertaintyExpandedFormatUID { get; set; }
        public Guid? nUncertaintyDominantUnitUID { get; set; }
        public Guid? nUncertaintyDominantFormatUID { get; set; }
        public Guid? nUncertaintyStandardUnitUID { get; set; }
        public Guid? nUncertaintyStandardFormatUID { get; set; }
        public Guid? nLowerLimitUnitUID { get; set; }
        public Guid? nLowerLimitFormatUID { get; set; }
        public Guid? nUpperLimitUnitUID { get; set; }
        public Guid? nUpperLimitFormatUID { get; set; }
        /// <summary>
        /// Slots are separate properties, not arrays; slot 3, for example, is
        /// nUncertaintyParameter3 with its unit and format ids, cSensitivity3 and
        /// cDegreesOfFreedom3, so adding an eleventh slot means adding all five members by hand.
        /// </summary>
        public Guid? nUncertaintyParameter1UnitUID { get; set; }
        public Guid? nUncertaintyParameter1FormatUID { get; set; }
        public Guid? nUncertaintyParameter2UnitUID { get; set; }
        public Guid? nUncertaintyParameter2FormatUID { get; set; }
        public Guid? nUncertaintyParameter3UnitUID { get; set; }
        public Guid? nUncertaintyParameter3FormatUID { get; set; }
        public Guid? nUncertaintyParameter4UnitUID { get; set; }
        public Guid? nUncertaintyParameter4FormatUID { get; set; }
        public Guid? nUncertaintyParameter5UnitUID { get; set; }
        public Guid? nUncertaintyParameter5FormatUID { get; set; }
        public Guid? nUncertaintyParameter6UnitUID { get; set; }
        public Guid? nUncertaintyParameter6FormatUID { get; set; }
        public Guid? nUncertaintyParameter7UnitUID { get; set; }
        public Guid? nUncertaintyParameter7FormatUID { get; set; }
        public Guid? nUncertaintyParameter8UnitUID { get; set; }
        public Guid? nUncertaintyParameter8FormatUID { get; set; }
        public Guid? nUncertaintyParameter9UnitUID { get; set; }
        public Guid? nUncertaintyParameter9FormatUID { get; set; }
        public Guid? nUncertaintyParameter10UnitUID { get; set; }
        public Guid? nUncertaintyParameter10FormatUID { get; set; }
        /// <summary>
        /// Modifier1, Modifier2, S1 and S2 each pair a Double? value declared further down with the
        /// unit and format ids here.
        /// </summary>
        public Guid? nModifier1UnitUID { get; set; }
        public Guid? nModifier1FormatUID { get; set; }
        public Guid? nModifier2UnitUID { get; set; }
        public Guid? nModifier2FormatUID { get; set; }
        public Guid? nS1UnitUID { get; set; }
        public Guid? nS1FormatUID { get; set; }
        public Guid? nS2UnitUID { get; set; }
        public Guid? nS2FormatUID { get; set; }
        public string cGuardBandMethod { get; set; }
        public Double? nGuardBandLower { get; set; }
        public Double? nGuardBandUpper { get; set; }
        /// <summary>
        /// cUncertaintyMethod is free text; no set of method names is defined or checked here.
        /// </summary>
        public string cUncertaintyMethod { get; set; }
        public Double? nUncertainty { get; set; }
        public Double? nUncertaintyExpanded { get; set; }
        public Double? nUncertaintyDominant { get; set; }
        public Double? nUncertaintyStandard { get; set; }
        public Double? nLowerLimit { get; set; }
        public Double? nUpperLimit { get; set; }
        /// <summary>
        /// nCoverageFactor, nSystemCoverageFactor and nConfidenceLevel are all stored and optional;
        /// nothing here computes one from another.
        /// </summary>
        public Double? nCoverageFactor { get; set; }
        public Double? nSystemCoverageFactor { get; set; }
        public Double? nConfidenceLevel { get; set; }
        /// <summary>
        /// Held as text, separate from the lStudentsT int flag.
        /// </summary>
        public string cStudentsT { get; set; }
        public Double? nUncertaintyParameter1 { get; set; }
        public Double? nUncertaintyParameter2 { get; set; }
        public Double? nUncertaintyParameter3 { get; set; }
        public Double? nUncertaintyParameter4 { get; set; }
        public Double? nUncertaintyParameter5 { get; set; }
        public Double? nUncertaintyParameter6 { get; set; }
        public Double? nUncertaintyParameter7 { get; set; }
        public Double? nUncertaintyParameter8 { get; set; }
        public Double? nUncertaintyParameter9 { get; set; }
        public Double? nUncertaintyParameter10 { get; set; }
        /// <summary>
        /// Sensitivities and degrees of freedom are strings, so numeric parsing is left to the
        /// consumer.
        /// </summary>
        public string cSensitivity1 { get; set; }
        public string cSensitivity2 { get; set; }
        public string cSensitivity3 { get; set; }
        public string cSensitivity4 { get; set; }
        public string cSensitivity5 { get; set; }
        public string cSensitivity6 { get; set; }
        public string cSensitivity7 { get; set; }
        public string cSensitivity8 { get; set; }
        public string cSensitivity9 { get; set; }
        public string cSensitivity10 { get; set; }
        public string cDegreesOfFreedom1 { get; set; }
        public string cDegreesOfFreedom2 { get; set; }
        public string cDegreesOfFreedom3 { get; set; }
        public string cDegreesOfFreedom4 { get; set; }
        public string cDegreesOfFreedom5 { get; set; }
        public string cDegreesOfFreedom6 { get; set; }
        public string cDegreesOfFreedom7 { get; set; }
        public string cDegreesOfFreedom8 { get; set; }
        public string cDegreesOfFreedom9 { get; set; }
        public string cDegreesOfFreedom10 { get; set; }
        public Double? nModifier1 { get; set; }
        public Double? nModifier2 { get; set; }
        public Double? nS1 { get; set; }
        public Double? nS2 { get; set; }
        /// <summary>
        /// cEquilibrationParameters is a single string with no inner structure defined here; any
        /// layout inside it is set by whoever writes it.
        /// </summary>
        public string cEquilibrationParameters { get; set; }
        /// <summary>
        /// lStudentsT, lDominant and lWelchSatterthwaite are int flags like the rest: 0 on a new
        /// instance, and any int is accepted.
        /// </summary>
        public Int32 lStudentsT { get; set; }
        public Int32 lDominant { get; set; }
        public Int32 lWelchSatterthwaite { get; set; }
        public Int32 lActive { get; set; }
        public Int32 lDeleted { get; set; }
        public Int32 lApproved { get; set; }
        public Int32 lAdded { get; set; }
        public Guid nAddFacilityUID { get; set; }
        public Guid nAddUserUID { get; set; }
        public DateTime tAddTime { get; set; }
        public Guid nUpdateFacilityUID { get; set; }
        public Guid nUpdateUserUID { get; set; }
        public DateTime tUpdateTime { get; set; }
        public DateTime tMobileTime { get; set; }
        public DateTime? tSystemUpdateTime { get; set; }
        public Guid? nImportUID { get; set; }
    }

    /// <summary>
    /// Sixty generic nullable int slots per point; null marks an unset slot, kept distinct from
    /// zero.
    /// </summary>
    public class PointExLogicalDto
    {
        /// <summary>
        /// nPointExLogicalUID identifies this record and nPointUID links it to its point.
        /// </summary>
        public Guid nPointExLogicalUID { get; set; }
        public Guid nPointUID { get; set; }
        /// <summary>
        /// The slot names are zero-padded to three digits, so sorted as text they keep numeric
        /// order: lField009 comes before lField010, which would not hold for lField9 and lField10.
        /// </summary>
        public Int32? lField001 { get; set; }
        public Int32? lField002 { get; set; }
        public Int32? lField003 { get; set; }
        public Int32? lField004 { get; set; }
        public Int32? lField005 { get; set; }
        public Int32? lField006 { get; set; }
        public Int32? lField007 { get; set; }
        public Int32? lField008 { get; set; }
        public Int32? lField009 { get; set; }
        /// <summary>
        /// Slots are Int32? rather than bool?, so a set slot can hold any int; code that reads a
        /// slot as a flag has to decide how to treat values other than 0 and 1.
        /// </summary>
        public Int32? lField010 { get; set; }
        public Int32? lField011 { get; set; }
        public Int32? lField012 { get; set; }
        public Int32? lField013 { get; set; }
        public Int32? lField014 { get; set; }
        public Int32? lField015 { get; set; }
        public Int32? lField016 { get; set; }
        public Int32? lField017 { get; set; }
        public Int32? lField018 { get; set; }
        public Int32? lField019 { get; set; }
        public Int32? lField020 { get; set; }
        public Int32? lField021 { get; set; }
        public Int32? lField022 { get; set; }
        public Int32? lField023 { get; set; }
        public Int32? lField024 { get; set; }
        public Int32? lField025 { get; set; }
        public Int32? lField026 { get; set; }
        public Int32? lField027 { get; set; }
        public Int32? lField028 { get; set; }
        public Int32? lField029 { get; set; }
        public Int32? lField030 { get; set; }
        public Int32? lField031 { get; set; }
        public Int32? lField032 { get; set; }
        public Int32? lField033 { get; set; }
        public Int32? lField034 { get; set; }
        public Int32? lField035 { get; set; }
        public Int32? lField036 { get; set; }
        public Int32? lField037 { get; set; }
        public Int32? lField038 { get; set; }
        public Int32? lField039 { get; set; }
        public Int32? lField040 { get; set; }
        public Int32? lField041 { get; set; }
        public Int32? lField042 { get; set; }
        public Int32? lField043 { get; set; }
        public Int32? lField044 { get; set; }
        public Int32? lField045 { get; set; }
        public Int32? lField046 { get; set; }
        public Int32? lField047 { get; set; }
        public Int32? lField048 { get; set; }
        public Int32? lField049 { get; set; }
        public Int32? lField050 { get; set; }
        public Int32? lField051 { get; set; }
        public Int32? lField052 { get; set; }
        public Int32? lField053 { get; set; }
        public Int32? lField054 { get; set; }
        public Int32? lField055 { get; set; }
        public Int32? lField056 { get; set; }
        public Int32? lField057 { get; set; }
        public Int32? lField058 { get; set; }
        public Int32? lField059 { get; set; }
        /// <summary>
        /// All sixty slots are separate properties, so code that walks them has to name each one or
        /// find them by the lField prefix.
        /// </summary>
        public Int32? lField060 { get; set; }
        /// <summary>
        /// After the slots comes the same flag and audit block as in the other records, with
        /// non-nullable int flags and audit ids.
        /// </summary>
        public Int32 lActive { get; set; }
        public Int32 lDeleted { get; set; }
        public Int32 lApproved { get; set; }
        public Int32 lAdded { get; set; }
        public Guid nAddFacilityUID { get; set; }
        public Guid nAddUserUID { get; set; }
        public DateTime tAddTime { get; set; }
        public Guid nUpdateFacilityUID { get; set; }
        public Guid nUpdateUserUID { get; set; }
        public DateTime tUpdateTime { get; set; }
        public DateTime tMobileTime { get; set; }
        public DateTime? tSystemUpdateTime { get; set; }
        /// <summary>
        /// Each detail record has its own nImportUID, so the import link can be left null or set on
        /// each record independently of the point.
        /// </summary>
        public Guid? nImportUID { get; set; }
    }
}
