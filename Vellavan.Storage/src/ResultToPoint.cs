/*
 * Turns one recorded calibration result into the point records the storage layer keeps: a main
 * point plus statistics, tolerance, uncertainty and extended string, numeric and logical records.
 * The constructor allocates these records once, and TransformResult overwrites their properties in
 * place, so one instance is a reusable holder whose contents reflect its latest call. Most
 * measured quantities arrive as a number text with a unit prefix and unit. The number text goes to
 * the storage object for a double and a format id, and the prefix and unit go to it for a unit id.
 * Text fields pass through ToUtf8Enc, nullable flags and counts get fixed defaults, and a running
 * section name lets a failure be logged with its block before it is rethrown.
 */
using System;
using System.Globalization;
using Vellavan.Client;
using Metcal.Storage;
using System.Collections.Generic;

namespace Vellavan.Storage
{
  /// <summary>
  /// Maps one recorded result onto the set of point records for a calibration point. The
  /// constructor creates every record, so the properties are never null.
  /// </summary>
  public class ResultToPoint
  {
    /// <summary>
    /// The main point record. Only the constructor assigns the reference, so code that keeps this
    /// object sees the fields of whichever result was transformed last. It receives the ordinal,
    /// label, pass/fail text, function select code, the UUT, reference, cardinal point, correction,
    /// range and system accuracy values with their unit and format ids, and the add and update
    /// audit fields copied from the call sheet.
    /// </summary>
    public Point Point { get; private set; }
    /// <summary>
    /// Receives the standard deviation with its unit and format, the UUT and discarded sample
    /// counts, and the noisy and reliable flags. The reference sample count, sample rate and
    /// chi-squared are written as null on every call.
    /// </summary>
    public PointStatistic PointStatistic { get; private set; }
    /// <summary>
    /// Receives the overall, positive and negative tolerances and the error, each with unit and
    /// format ids. It also takes the reading and tolerance error percentages, which are scaled when
    /// their unit is ppm. The remaining percentage fields are cleared to null on every call.
    /// </summary>
    public PointTolerance PointTolerance { get; private set; }
    /// <summary>
    /// Receives the guard band limits, the expanded, dominant and standard uncertainties, the lower
    /// and upper limits, ten numbered parameters with matching sensitivity and degrees-of-freedom
    /// text, a modifier, S1 and S2, the two coverage factors and the method texts.
    /// </summary>
    public PointUncertainty PointUncertainty { get; private set; }
    /// <summary>
    /// Three positional flag slots, copied from the result as they are.
    /// </summary>
    public PointExLogical PointExLogical { get; private set; }
    /// <summary>
    /// Numeric extended slots filled by position. Slots 1 to 29 are written on every call, while
    /// slot 30 is written only when Tur parses as a number.
    /// </summary>
    public PointExNumeric PointExNumeric { get; private set; }
    /// <summary>
    /// String extended slots. Fourteen result text fields are written into them by position on
    /// every call.
    /// </summary>
    public PointExString PointExString { get; private set; }
    /// <summary>
    /// Created empty by the constructor. TransformResult never adds to it, so anything it holds
    /// comes from other callers.
    /// </summary>
    public List<PointReading> PointReadings { get; private set; }
    /// <summary>
    /// This is copied from the result, so callers can read it after the transform.
    /// </summary>
    public string ProcedureTag { get; set; }

    /// <summary>
    /// Allocates every record up front. TransformResult can then assign properties without null
    /// checks, and callers can hold the record references across transforms.
    /// </summary>
    public ResultToPoint() 
    {
      Point = new Point();
      PointStatistic = new PointStatistic();
      PointTolerance = new PointTolerance();
      PointUncertainty = new PointUncertainty();
      PointExLogical = new PointExLogical();
      PointExNumeric = new PointExNumeric();
      PointExString = new PointExString();
      PointReadings = new List<PointReading>();
    }

    /// <summary>
    /// Fills the point records already held by this instance from one result, stamping them with
    /// the call sheet's audit fields. The same objects are overwritten on each call, so one
    /// instance holds the output of the last result transformed. Any exception is logged with the
    /// name of the section being processed and then rethrown.
    /// </summary>
    public void TransformResult(CallSheet calibration, Result result, MtsMetcalStorage vellavanStorage)
    {
      // Row, step and function select code are logged first, so the result being transformed can
      // be found in the log even if it fails.
      StorageLogger.Log(string.Format("TransformResult for: Row: {0} Step: {1} Step2: {2} FSC: {3} Description: {4}", result.RowNum, result.TestStep, result.TestStep2, result.Fsc, result.TestDesc));

      // Holds the name of the block now being filled. It must be reassigned before each block so
      // the catch below reports the right part.
      string section = "calibration";

      // Everything from here runs inside the try block, so an exception from a storage lookup, a
      // conversion or a null sub-object of the result is logged with the current section name.
      // Blocks filled before the failure keep their new values, while later blocks still hold the
      // previous call's values.
      try
      {
        // Point records
        section = "storage";

        section = "tag";
        // Copied as it is, without the ToUtf8Enc step the other text fields go through.
        ProcedureTag = result.ProcedureTag;

        section = "date/time";
        // The point time comes from the result's test start time, not from the call sheet, so
        // points under one call sheet can carry different times.
        Point.tPointDateTime = result.TestStartTime;

        section = "Point";
        // The manual template row link is cleared on every call, so no link survives from an
        // earlier result.
        Point.nManualTemplateRowUID = null;
        // Each value's unit is looked up by its prefix and name. Any unit that has to be created
        // is recorded against the call sheet's adding facility and user. The format is taken from
        // the number text.
        Point.nUUTUnitUID = vellavanStorage.GetOrCreateUnitUID(result.UutInd.UnitPrefix, result.UutInd.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        // The format id is derived from the number text itself, the same text ConvertToDouble
        // reads further down, rather than from the converted double.
        Point.nUUTFormatUID = vellavanStorage.GetFormatUID(result.UutInd.Number);
        // The reference value's unit and format come from the same two lookups as the UUT value,
        // keyed on the system actual quantity.
        Point.nReferenceUnitUID = vellavanStorage.GetOrCreateUnitUID(result.SysActual.UnitPrefix, result.SysActual.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        Point.nReferenceFormatUID = vellavanStorage.GetFormatUID(result.SysActual.Number);
        // Cardinal point unit and format, resolved from the Cpt quantity in the same way.
        Point.nCardinalPointUnitUID = vellavanStorage.GetOrCreateUnitUID(result.Cpt.UnitPrefix, result.Cpt.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        Point.nCardinalPointFormatUID = vellavanStorage.GetFormatUID(result.Cpt.Number);
        // Correction unit and format. The correction value itself stays null further down when its
        // text does not convert.
        Point.nCorrectionUnitUID = vellavanStorage.GetOrCreateUnitUID(result.Corr.UnitPrefix, result.Corr.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        Point.nCorrectionFormatUID = vellavanStorage.GetFormatUID(result.Corr.Number);
        // UUT range unit and format. The numeric range is converted later from the same UutRange
        // text.
        Point.nUUTRangeUnitUID = vellavanStorage.GetOrCreateUnitUID(result.UutRange.UnitPrefix, result.UutRange.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        Point.nUUTRangeFormatUID = vellavanStorage.GetFormatUID(result.UutRange.Number);
        // System accuracy unit and format. Its value is converted further down and stays null when
        // the text is missing.
        Point.nSystemAccuracyUnitUID = vellavanStorage.GetOrCreateUnitUID(result.SysAcc.UnitPrefix, result.SysAcc.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        Point.nSystemAccuracyFormatUID = vellavanStorage.GetFormatUID(result.SysAcc.Number);

        // A result without a row number gets ordinal 0.
        Point.nPointOrdinal = result.RowNum ?? 0;
        // The label is the result type, sent through ToUtf8Enc like the pass/fail status, function
        // select code, description, remarks and condition below.
        Point.cPointLabel = result.ResultType.ToUtf8Enc();
        // Status flags, tag id and set time are set to null on each call, not carried over from an
        // earlier result.
        Point.cPointStatusFlags = null;
        // The pass/fail text is copied from the result's test status with no check of its content.
        Point.cPointPassFailStatus = result.TestStatus.ToUtf8Enc();
        Point.cFunctionSelectCode = result.Fsc.ToUtf8Enc();
        // Unlike the reference, cardinal point and correction values, the UUT value never stays
        // null. A missing or unconvertible number is stored as 0.
        Point.nUUT = vellavanStorage.ConvertToDouble(result.UutInd.Number) ?? 0;
        // Left null when ConvertToDouble gives no value, so a missing reference stays distinct
        // from a reading of zero. The same holds for the cardinal point and the correction.
        Point.nReference = vellavanStorage.ConvertToDouble(result.SysActual.Number);
        Point.nCardinalPoint = vellavanStorage.ConvertToDouble(result.Cpt.Number);
        Point.nCorrection = vellavanStorage.ConvertToDouble(result.Corr.Number);
        Point.cPointDescription = result.TestDesc.ToUtf8Enc();
        Point.cRemarks = result.Remark.ToUtf8Enc();
        Point.cTagId = null;
        // The range stays null when its text does not convert, unlike the UUT value, which falls
        // back to 0.
        Point.nUUTRange = vellavanStorage.ConvertToDouble(result.UutRange.Number);
        Point.nSetTime = null;
        Point.cCondition = result.Condition.ToUtf8Enc();
        // System accuracy is stored as converted, with null when missing.
        Point.nSystemAccuracy = vellavanStorage.ConvertToDouble(result.SysAcc.Number);
        // Claim, printed, override and header are written as 0 on every call, whatever the result
        // holds.
        Point.nClaim = 0;
        // Accreditation and the fixed flag take the result's value when present and 0 otherwise.
        // For example, a result with no Accred value stores 0, the cleared state.
        Point.lAccredited = result.Accred ?? 0;
        Point.lPrinted = 0;
        Point.lUUTIsFixed = result.FixFlag ?? 0;
        Point.lOverride = 0;
        Point.lHeader = 0;
        // These flags hold 0 or -1. A new point is stored as active, and every other state flag
        // starts cleared.
        Point.lActive = -1;
        // Deleted, approved and added start at 0, the cleared value. TransformResult never sets
        // them to -1.
        Point.lDeleted = 0;
        Point.lApproved = 0;
        Point.lAdded = 0;

        // add copy override information
        Point.nAddFacilityUID = calibration.nAddFacilityUID;
        // The add audit fields are copied from the call sheet rather than stamped with the current
        // time, so points built from the same call sheet share these values.
        Point.nAddUserUID = calibration.nAddUserUID;
        Point.tAddTime = calibration.tAddTime;

        // The update audit fields also come from the call sheet, so a point's update stamp matches
        // the call sheet's, not the moment of the transform.
        Point.nUpdateFacilityUID = calibration.nUpdateFacilityUID;
        Point.nUpdateUserUID = calibration.nUpdateUserUID;
        Point.tUpdateTime = calibration.tUpdateTime;

        // The mobile time is copied from the call sheet with the other audit fields.
        Point.tMobileTime = calibration.tMobileTime;

        //
        // Statistics
        //
        section = "Statistics";
        // The standard deviation unit and format are resolved in the same way as the main point
        // values.
        PointStatistic.nUUTStandardDeviationUnitUID = vellavanStorage.GetOrCreateUnitUID(result.Sdev.UnitPrefix, result.Sdev.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        // The standard deviation format comes from its number text, as with every other quantity.
        PointStatistic.nUUTStandardDeviationFormatUID = vellavanStorage.GetFormatUID(result.Sdev.Number);
        // Stays null when the standard deviation text is missing or does not convert.
        PointStatistic.nUUTStandardDeviation = vellavanStorage.ConvertToDouble(result.Sdev.Number);
        // The reference sample count is written as null on every call.
        PointStatistic.nNumberOfSamplesReference = null;
        // Sample counts default to 0 when the result leaves them out.
        PointStatistic.nNumberOfSamplesUUT = result.NumMeas ?? 0;
        // For example, a result with 10 measurements, 2 discarded and no noisy flag stores 10, 2
        // and 0.
        PointStatistic.nNumberOfSamplesDiscarded = result.Nthrow ?? 0;
        // Sample rate and chi-squared are written as null on every call.
        PointStatistic.nSampleRate = null;
        PointStatistic.nChiSquared = null;
        // The noisy flag defaults to the cleared value 0 when the result leaves it out.
        PointStatistic.lNoisy = result.NoisyFlag ?? 0;
        // This defaults to -1 when the result gives no value, while the noisy flag defaults to 0,
        // so a point is reliable unless the result says otherwise.
        PointStatistic.lReliable = result.ReliableFlag ?? -1;

        //
        // Tolerances
        //
        section = "Tolerances";
        // Each tolerance quantity gets a unit id from its prefix and unit and a format id from its
        // number text, using the same call sheet facility and user as the point block.
        PointTolerance.nToleranceUnitUID = vellavanStorage.GetOrCreateUnitUID(result.Tol.UnitPrefix, result.Tol.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointTolerance.nToleranceFormatUID = vellavanStorage.GetFormatUID(result.Tol.Number);
        PointTolerance.nTolerancePositiveUnitUID = vellavanStorage.GetOrCreateUnitUID(result.TolPos.UnitPrefix, result.TolPos.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointTolerance.nTolerancePositiveFormatUID = vellavanStorage.GetFormatUID(result.TolPos.Number);
        PointTolerance.nToleranceNegativeUnitUID = vellavanStorage.GetOrCreateUnitUID(result.TolNeg.UnitPrefix, result.TolNeg.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointTolerance.nToleranceNegativeFormatUID = vellavanStorage.GetFormatUID(result.TolNeg.Number);
        PointTolerance.nErrorUnitUID = vellavanStorage.GetOrCreateUnitUID(result.Error.UnitPrefix, result.Error.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointTolerance.nErrorFormatUID = vellavanStorage.GetFormatUID(result.Error.Number);

        // The three tolerance values stay null when their text is missing or does not convert. No
        // fallback to 0 is applied here.
        PointTolerance.nTolerance = vellavanStorage.ConvertToDouble(result.Tol.Number);
        PointTolerance.nTolerancePositive = vellavanStorage.ConvertToDouble(result.TolPos.Number);
        PointTolerance.nToleranceNegative = vellavanStorage.ConvertToDouble(result.TolNeg.Number);
        // The tolerance reference is stored as text. The numeric reference tolerance on the next
        // line is written as null on every call.
        PointTolerance.cToleranceReference = result.TolRef.ToUtf8Enc();
        PointTolerance.nReferenceTolerance = null;

        // The unit match ignores surrounding spaces and letter case, so " PPM " also counts. A
        // null unit falls through to the plain conversion. Since 1 % is 10,000 ppm, a reading of
        // 50 ppm corresponds to 0.005 %.
        if (result.RelErr.Unit != null && result.RelErr.Unit.Trim().ToLower() == "ppm")
        {
          // Only the ppm case goes through this conversion. A percent unit, any other unit or a
          // null unit is stored as the plain number.
          PointTolerance.nReadingErrorPercent = vellavanStorage.ConvertToDoublePpmToPercent(result.RelErr.Number);
        }
        else
        {
          // Any unit other than ppm, or no unit at all, keeps the number as written, with no
          // scaling.
          PointTolerance.nReadingErrorPercent = vellavanStorage.ConvertToDouble(result.RelErr.Number);
        }
        
        // These reference, full scale and set error percentages are cleared to null on each call,
        // so none of them keeps a value from an earlier result.
        PointTolerance.nReadingErrorReferencePercent = null;
        PointTolerance.nFullScaleErrorPercent = null;
        PointTolerance.nFullScaleErrorReferencePercent = null;
        PointTolerance.nSetErrorPercent = null;
        PointTolerance.nSetFullScaleErrorPercent = null;
        
        // This uses the same ppm rule as the reading error above, applied to the tolerance error.
        if (result.TolErr.Unit != null && result.TolErr.Unit.Trim().ToLower() == "ppm")
        {
          // For a ppm tolerance error, the scaled value is stored, so the field holds a percent
          // whichever unit the result used.
          PointTolerance.nToleranceErrorPercent = vellavanStorage.ConvertToDoublePpmToPercent(result.TolErr.Number);
        }
        else
        {
          // Any other unit, or none, stores the number unscaled.
          PointTolerance.nToleranceErrorPercent = vellavanStorage.ConvertToDouble(result.TolErr.Number);
        }
        
        // The error value is stored unconverted. Its unit and format were resolved at the top of
        // this block from the same Error quantity.
        PointTolerance.nError = vellavanStorage.ConvertToDouble(result.Error.Number);

        //
        // Uncertainty
        //
        section = "Uncertainty";
        // The unit and format ids for all uncertainty quantities are resolved first, and their
        // numbers are converted afterwards from the same result fields. A slot must keep the same
        // source quantity in both places.
        PointUncertainty.nGuardBandLowerUnitUID = vellavanStorage.GetOrCreateUnitUID(result.GuardbandLl.UnitPrefix, result.GuardbandLl.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointUncertainty.nGuardBandLowerFormatUID = vellavanStorage.GetFormatUID(result.GuardbandLl.Number);
        PointUncertainty.nGuardBandUpperUnitUID = vellavanStorage.GetOrCreateUnitUID(result.GuardbandUl.UnitPrefix, result.GuardbandUl.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointUncertainty.nGuardBandUpperFormatUID = vellavanStorage.GetFormatUID(result.GuardbandUl.Number);
        PointUncertainty.nUncertaintyExpandedUnitUID = vellavanStorage.GetOrCreateUnitUID(result.ExpUncert.UnitPrefix, result.ExpUncert.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointUncertainty.nUncertaintyExpandedFormatUID = vellavanStorage.GetFormatUID(result.ExpUncert.Number);
        PointUncertainty.nUncertaintyDominantUnitUID = vellavanStorage.GetOrCreateUnitUID(result.DomUncert.UnitPrefix, result.DomUncert.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointUncertainty.nUncertaintyDominantFormatUID = vellavanStorage.GetFormatUID(result.DomUncert.Number);
        PointUncertainty.nUncertaintyStandardUnitUID = vellavanStorage.GetOrCreateUnitUID(result.StdUncert.UnitPrefix, result.StdUncert.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointUncertainty.nUncertaintyStandardFormatUID = vellavanStorage.GetFormatUID(result.StdUncert.Number);
        PointUncertainty.nLowerLimitUnitUID = vellavanStorage.GetOrCreateUnitUID(result.LowerLimit.UnitPrefix, result.LowerLimit.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointUncertainty.nLowerLimitFormatUID = vellavanStorage.GetFormatUID(result.LowerLimit.Number);
        PointUncertainty.nUpperLimitUnitUID = vellavanStorage.GetOrCreateUnitUID(result.UpperLimit.UnitPrefix, result.UpperLimit.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointUncertainty.nUpperLimitFormatUID = vellavanStorage.GetFormatUID(result.UpperLimit.Number);
        // The ten parameter slots map one to one onto U1 to U10. The same index is used again for
        // the parameter values, sensitivities and degrees of freedom further down.
        PointUncertainty.nUncertaintyParameter1UnitUID = vellavanStorage.GetOrCreateUnitUID(result.U1.UnitPrefix, result.U1.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointUncertainty.nUncertaintyParameter1FormatUID = vellavanStorage.GetFormatUID(result.U1.Number);
        PointUncertainty.nUncertaintyParameter2UnitUID = vellavanStorage.GetOrCreateUnitUID(result.U2.UnitPrefix, result.U2.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointUncertainty.nUncertaintyParameter2FormatUID = vellavanStorage.GetFormatUID(result.U2.Number);
        PointUncertainty.nUncertaintyParameter3UnitUID = vellavanStorage.GetOrCreateUnitUID(result.U3.UnitPrefix, result.U3.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointUncertainty.nUncertaintyParameter3FormatUID = vellavanStorage.GetFormatUID(result.U3.Number);
        PointUncertainty.nUncertaintyParameter4UnitUID = vellavanStorage.GetOrCreateUnitUID(result.U4.UnitPrefix, result.U4.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointUncertainty.nUncertaintyParameter4FormatUID = vellavanStorage.GetFormatUID(result.U4.Number);
        PointUncertainty.nUncertaintyParameter5UnitUID = vellavanStorage.GetOrCreateUnitUID(result.U5.UnitPrefix, result.U5.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointUncertainty.nUncertaintyParameter5FormatUID = vellavanStorage.GetFormatUID(result.U5.Number);
        PointUncertainty.nUncertaintyParameter6UnitUID = vellavanStorage.GetOrCreateUnitUID(result.U6.UnitPrefix, result.U6.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointUncertainty.nUncertaintyParameter6FormatUID = vellavanStorage.GetFormatUID(result.U6.Number);
        PointUncertainty.nUncertaintyParameter7UnitUID = vellavanStorage.GetOrCreateUnitUID(result.U7.UnitPrefix, result.U7.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointUncertainty.nUncertaintyParameter7FormatUID = vellavanStorage.GetFormatUID(result.U7.Number);
        PointUncertainty.nUncertaintyParameter8UnitUID = vellavanStorage.GetOrCreateUnitUID(result.U8.UnitPrefix, result.U8.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointUncertainty.nUncertaintyParameter8FormatUID = vellavanStorage.GetFormatUID(result.U8.Number);
        PointUncertainty.nUncertaintyParameter9UnitUID = vellavanStorage.GetOrCreateUnitUID(result.U9.UnitPrefix, result.U9.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointUncertainty.nUncertaintyParameter9FormatUID = vellavanStorage.GetFormatUID(result.U9.Number);
        PointUncertainty.nUncertaintyParameter10UnitUID = vellavanStorage.GetOrCreateUnitUID(result.U10.UnitPrefix, result.U10.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointUncertainty.nUncertaintyParameter10FormatUID = vellavanStorage.GetFormatUID(result.U10.Number);
        // The modifier and the S1 and S2 quantities get their unit and format here and their
        // numeric values near the end of this block.
        PointUncertainty.nModifier1UnitUID = vellavanStorage.GetOrCreateUnitUID(result.Mod1.UnitPrefix, result.Mod1.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointUncertainty.nModifier1FormatUID = vellavanStorage.GetFormatUID(result.Mod1.Number);
        PointUncertainty.nS1UnitUID = vellavanStorage.GetOrCreateUnitUID(result.S1.UnitPrefix, result.S1.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointUncertainty.nS1FormatUID = vellavanStorage.GetFormatUID(result.S1.Number);
        PointUncertainty.nS2UnitUID = vellavanStorage.GetOrCreateUnitUID(result.S2.UnitPrefix, result.S2.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointUncertainty.nS2FormatUID = vellavanStorage.GetFormatUID(result.S2.Number);

        // The guard band method is stored as text, and the guard band limits that follow as
        // numbers that stay null when missing.
        PointUncertainty.cGuardBandMethod = result.GuardbandMeth.ToUtf8Enc();
        PointUncertainty.nGuardBandLower = vellavanStorage.ConvertToDouble(result.GuardbandLl.Number);
        PointUncertainty.nGuardBandUpper = vellavanStorage.ConvertToDouble(result.GuardbandUl.Number);
        // The uncertainty method is text and gets no default.
        PointUncertainty.cUncertaintyMethod = result.UncertMethod.ToUtf8Enc();
        // The expanded, dominant and standard uncertainties and the two limits stay null when
        // their text does not convert.
        PointUncertainty.nUncertaintyExpanded = vellavanStorage.ConvertToDouble(result.ExpUncert.Number);
        PointUncertainty.nUncertaintyDominant = vellavanStorage.ConvertToDouble(result.DomUncert.Number);
        PointUncertainty.nUncertaintyStandard = vellavanStorage.ConvertToDouble(result.StdUncert.Number);
        PointUncertainty.nLowerLimit = vellavanStorage.ConvertToDouble(result.LowerLimit.Number);
        PointUncertainty.nUpperLimit = vellavanStorage.ConvertToDouble(result.UpperLimit.Number);
        // Coverage factors default to 0 when missing or unconvertible, while the other uncertainty
        // numbers stay null.
        PointUncertainty.nCoverageFactor = vellavanStorage.ConvertToDouble(result.CovFac) ?? 0;
        PointUncertainty.nSystemCoverageFactor = vellavanStorage.ConvertToDouble(result.SysCovFac) ?? 0;
        // The confidence level is written as null on every call.
        PointUncertainty.nConfidenceLevel = null;
        // The Student's t text goes here. Its flag is stored separately in lStudentsT, with a
        // default of 0.
        PointUncertainty.cStudentsT = result.StT.ToUtf8Enc();
        // Each parameter value is converted from the same U field whose unit and format were
        // resolved above. The value stays null when that text does not convert.
        PointUncertainty.nUncertaintyParameter1 = vellavanStorage.ConvertToDouble(result.U1.Number);
        PointUncertainty.nUncertaintyParameter2 = vellavanStorage.ConvertToDouble(result.U2.Number);
        PointUncertainty.nUncertaintyParameter3 = vellavanStorage.ConvertToDouble(result.U3.Number);
        PointUncertainty.nUncertaintyParameter4 = vellavanStorage.ConvertToDouble(result.U4.Number);
        PointUncertainty.nUncertaintyParameter5 = vellavanStorage.ConvertToDouble(result.U5.Number);
        PointUncertainty.nUncertaintyParameter6 = vellavanStorage.ConvertToDouble(result.U6.Number);
        PointUncertainty.nUncertaintyParameter7 = vellavanStorage.ConvertToDouble(result.U7.Number);
        PointUncertainty.nUncertaintyParameter8 = vellavanStorage.ConvertToDouble(result.U8.Number);
        PointUncertainty.nUncertaintyParameter9 = vellavanStorage.ConvertToDouble(result.U9.Number);
        PointUncertainty.nUncertaintyParameter10 = vellavanStorage.ConvertToDouble(result.U10.Number);
        // Sensitivities are stored as text and not converted to numbers, so they keep whatever
        // form the result gives them.
        PointUncertainty.cSensitivity1 = result.C1.ToUtf8Enc();
        PointUncertainty.cSensitivity2 = result.C2.ToUtf8Enc();
        PointUncertainty.cSensitivity3 = result.C3.ToUtf8Enc();
        PointUncertainty.cSensitivity4 = result.C4.ToUtf8Enc();
        PointUncertainty.cSensitivity5 = result.C5.ToUtf8Enc();
        PointUncertainty.cSensitivity6 = result.C6.ToUtf8Enc();
        PointUncertainty.cSensitivity7 = result.C7.ToUtf8Enc();
        PointUncertainty.cSensitivity8 = result.C8.ToUtf8Enc();
        PointUncertainty.cSensitivity9 = result.C9.ToUtf8Enc();
        PointUncertainty.cSensitivity10 = result.C10.ToUtf8Enc();
        // Degrees of freedom per parameter are also text. The result's overall DegFree value is
        // stored separately, in string slot 1.
        PointUncertainty.cDegreesOfFreedom1 = result.Df1.ToUtf8Enc();
        PointUncertainty.cDegreesOfFreedom2 = result.Df2.ToUtf8Enc();
        PointUncertainty.cDegreesOfFreedom3 = result.Df3.ToUtf8Enc();
        PointUncertainty.cDegreesOfFreedom4 = result.Df4.ToUtf8Enc();
        PointUncertainty.cDegreesOfFreedom5 = result.Df5.ToUtf8Enc();
        PointUncertainty.cDegreesOfFreedom6 = result.Df6.ToUtf8Enc();
        PointUncertainty.cDegreesOfFreedom7 = result.Df7.ToUtf8Enc();
        PointUncertainty.cDegreesOfFreedom8 = result.Df8.ToUtf8Enc();
        PointUncertainty.cDegreesOfFreedom9 = result.Df9.ToUtf8Enc();
        PointUncertainty.cDegreesOfFreedom10 = result.Df10.ToUtf8Enc();
        // The modifier, S1 and S2 stay null when missing, matching their unit and format slots
        // above.
        PointUncertainty.nModifier1 = vellavanStorage.ConvertToDouble(result.Mod1.Number);
        PointUncertainty.nS1 = vellavanStorage.ConvertToDouble(result.S1.Number);
        PointUncertainty.nS2 = vellavanStorage.ConvertToDouble(result.S2.Number);
        // The equilibration parameters are written as null on every call.
        PointUncertainty.cEquilibrationParameters = null;
        // The Student's t and dominant flags default to 0 when missing.
        PointUncertainty.lStudentsT = result.StTFlag ?? 0;
        PointUncertainty.lDominant = result.Dominant ?? 0;
        // Welch-Satterthwaite is written as 0 on every call, whatever the result holds.
        PointUncertainty.lWelchSatterthwaite = 0;
        

        // Extended Results
        section = "Point extended string fields";
        // The extended string slots are positional. Changing which result field goes into which
        // slot changes what is already stored in that column.
        PointExString.cField001 = result.DegFree.ToUtf8Enc();
        // The string slots follow the order of the result fields listed here, slot 2 to slot 14.
        PointExString.cField002 = result.Dpf.ToUtf8Enc();
        PointExString.cField003 = result.DpfPolarity.ToUtf8Enc();
        PointExString.cField004 = result.ModSource.ToUtf8Enc();
        PointExString.cField005 = result.Polarity.ToUtf8Enc();
        PointExString.cField006 = result.RtdType.ToUtf8Enc();
        PointExString.cField007 = result.Sense.ToUtf8Enc();
        PointExString.cField008 = result.TcType.ToUtf8Enc();
        // The two test steps are stored as text. They are the same values written to the log at
        // the start of the transform.
        PointExString.cField009 = result.TestStep.ToUtf8Enc();
        PointExString.cField010 = result.TestStep2.ToUtf8Enc();
        // Tur is kept here as text in any form. A numeric copy is tried at the end of the numeric
        // block.
        PointExString.cField011 = result.Tur.ToUtf8Enc();
        PointExString.cField012 = result.Video.ToUtf8Enc();
        PointExString.cField013 = result.Wave1.ToUtf8Enc();
        PointExString.cField014 = result.Wave2.ToUtf8Enc();

        section = "Point extended numeric fields";
        // Each numeric slot gets a value, a unit and a format taken from the same result field, so
        // these three lines must move together.
        PointExNumeric.nField001 = vellavanStorage.ConvertToDouble(result.AmDepth.Number);
        // All three lines of a slot read the same result field, AmDepth for slot 1.
        PointExNumeric.nField001UnitUID = vellavanStorage.GetOrCreateUnitUID(result.AmDepth.UnitPrefix, result.AmDepth.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointExNumeric.nField001FormatUID = vellavanStorage.GetFormatUID(result.AmDepth.Number);
        // Numbered result pairs such as Ampl1 and Ampl2, Freq1 and Freq2, or Per1 and Per2 sit in
        // adjacent slots.
        PointExNumeric.nField002 = vellavanStorage.ConvertToDouble(result.Ampl1.Number);
        PointExNumeric.nField002UnitUID = vellavanStorage.GetOrCreateUnitUID(result.Ampl1.UnitPrefix, result.Ampl1.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointExNumeric.nField002FormatUID = vellavanStorage.GetFormatUID(result.Ampl1.Number);
        PointExNumeric.nField003 = vellavanStorage.ConvertToDouble(result.Ampl2.Number);
        PointExNumeric.nField003UnitUID = vellavanStorage.GetOrCreateUnitUID(result.Ampl2.UnitPrefix, result.Ampl2.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointExNumeric.nField003FormatUID = vellavanStorage.GetFormatUID(result.Ampl2.Number);
        // Slot 4 holds the correction uncertainty quantity. Its value stays null when the text
        // does not convert, as in every numeric slot.
        PointExNumeric.nField004 = vellavanStorage.ConvertToDouble(result.CorrUnc.Number);
        PointExNumeric.nField004UnitUID = vellavanStorage.GetOrCreateUnitUID(result.CorrUnc.UnitPrefix, result.CorrUnc.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointExNumeric.nField004FormatUID = vellavanStorage.GetFormatUID(result.CorrUnc.Number);
        PointExNumeric.nField005 = vellavanStorage.ConvertToDouble(result.DcOffset.Number);
        PointExNumeric.nField005UnitUID = vellavanStorage.GetOrCreateUnitUID(result.DcOffset.UnitPrefix, result.DcOffset.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointExNumeric.nField005FormatUID = vellavanStorage.GetFormatUID(result.DcOffset.Number);
        PointExNumeric.nField006 = vellavanStorage.ConvertToDouble(result.Dev.Number);
        PointExNumeric.nField006UnitUID = vellavanStorage.GetOrCreateUnitUID(result.Dev.UnitPrefix, result.Dev.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointExNumeric.nField006FormatUID = vellavanStorage.GetFormatUID(result.Dev.Number);
        PointExNumeric.nField007 = vellavanStorage.ConvertToDouble(result.DutyCycle.Number);
        PointExNumeric.nField007UnitUID = vellavanStorage.GetOrCreateUnitUID(result.DutyCycle.UnitPrefix, result.DutyCycle.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointExNumeric.nField007FormatUID = vellavanStorage.GetFormatUID(result.DutyCycle.Number);
        PointExNumeric.nField008 = vellavanStorage.ConvertToDouble(result.Expv.Number);
        PointExNumeric.nField008UnitUID = vellavanStorage.GetOrCreateUnitUID(result.Expv.UnitPrefix, result.Expv.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointExNumeric.nField008FormatUID = vellavanStorage.GetFormatUID(result.Expv.Number);
        PointExNumeric.nField009 = vellavanStorage.ConvertToDouble(result.Fall.Number);
        PointExNumeric.nField009UnitUID = vellavanStorage.GetOrCreateUnitUID(result.Fall.UnitPrefix, result.Fall.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointExNumeric.nField009FormatUID = vellavanStorage.GetFormatUID(result.Fall.Number);
        // Slot 10 takes Fixq and slot 29 takes Varq, each with its own unit lookup.
        PointExNumeric.nField010 = vellavanStorage.ConvertToDouble(result.Fixq.Number);
        PointExNumeric.nField010UnitUID = vellavanStorage.GetOrCreateUnitUID(result.Fixq.UnitPrefix, result.Fixq.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointExNumeric.nField010FormatUID = vellavanStorage.GetFormatUID(result.Fixq.Number);
        PointExNumeric.nField011 = vellavanStorage.ConvertToDouble(result.FmDev.Number);
        PointExNumeric.nField011UnitUID = vellavanStorage.GetOrCreateUnitUID(result.FmDev.UnitPrefix, result.FmDev.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointExNumeric.nField011FormatUID = vellavanStorage.GetFormatUID(result.FmDev.Number);
        PointExNumeric.nField012 = vellavanStorage.ConvertToDouble(result.Freq1.Number);
        PointExNumeric.nField012UnitUID = vellavanStorage.GetOrCreateUnitUID(result.Freq1.UnitPrefix, result.Freq1.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointExNumeric.nField012FormatUID = vellavanStorage.GetFormatUID(result.Freq1.Number);
        PointExNumeric.nField013 = vellavanStorage.ConvertToDouble(result.Freq2.Number);
        PointExNumeric.nField013UnitUID = vellavanStorage.GetOrCreateUnitUID(result.Freq2.UnitPrefix, result.Freq2.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointExNumeric.nField013FormatUID = vellavanStorage.GetFormatUID(result.Freq2.Number);
        PointExNumeric.nField014 = vellavanStorage.ConvertToDouble(result.IImped.Number);
        PointExNumeric.nField014UnitUID = vellavanStorage.GetOrCreateUnitUID(result.IImped.UnitPrefix, result.IImped.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointExNumeric.nField014FormatUID = vellavanStorage.GetFormatUID(result.IImped.Number);
        // The nominal value is slot 15. Moving it would change what that stored column means.
        PointExNumeric.nField015 = vellavanStorage.ConvertToDouble(result.Nominal.Number);
        PointExNumeric.nField015UnitUID = vellavanStorage.GetOrCreateUnitUID(result.Nominal.UnitPrefix, result.Nominal.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointExNumeric.nField015FormatUID = vellavanStorage.GetFormatUID(result.Nominal.Number);
        PointExNumeric.nField016 = vellavanStorage.ConvertToDouble(result.OImped1.Number);
        PointExNumeric.nField016UnitUID = vellavanStorage.GetOrCreateUnitUID(result.OImped1.UnitPrefix, result.OImped1.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointExNumeric.nField016FormatUID = vellavanStorage.GetFormatUID(result.OImped1.Number);
        PointExNumeric.nField017 = vellavanStorage.ConvertToDouble(result.OImped2.Number);
        PointExNumeric.nField017UnitUID = vellavanStorage.GetOrCreateUnitUID(result.OImped2.UnitPrefix, result.OImped2.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointExNumeric.nField017FormatUID = vellavanStorage.GetFormatUID(result.OImped2.Number);
        PointExNumeric.nField018 = vellavanStorage.ConvertToDouble(result.Per1.Number);
        PointExNumeric.nField018UnitUID = vellavanStorage.GetOrCreateUnitUID(result.Per1.UnitPrefix, result.Per1.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointExNumeric.nField018FormatUID = vellavanStorage.GetFormatUID(result.Per1.Number);
        PointExNumeric.nField019 = vellavanStorage.ConvertToDouble(result.Per2.Number);
        PointExNumeric.nField019UnitUID = vellavanStorage.GetOrCreateUnitUID(result.Per2.UnitPrefix, result.Per2.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointExNumeric.nField019FormatUID = vellavanStorage.GetFormatUID(result.Per2.Number);
        PointExNumeric.nField020 = vellavanStorage.ConvertToDouble(result.Phase.Number);
        PointExNumeric.nField020UnitUID = vellavanStorage.GetOrCreateUnitUID(result.Phase.UnitPrefix, result.Phase.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointExNumeric.nField020FormatUID = vellavanStorage.GetFormatUID(result.Phase.Number);
        PointExNumeric.nField021 = vellavanStorage.ConvertToDouble(result.PhaseDev.Number);
        PointExNumeric.nField021UnitUID = vellavanStorage.GetOrCreateUnitUID(result.PhaseDev.UnitPrefix, result.PhaseDev.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointExNumeric.nField021FormatUID = vellavanStorage.GetFormatUID(result.PhaseDev.Number);
        PointExNumeric.nField022 = vellavanStorage.ConvertToDouble(result.Power.Number);
        PointExNumeric.nField022UnitUID = vellavanStorage.GetOrCreateUnitUID(result.Power.UnitPrefix, result.Power.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointExNumeric.nField022FormatUID = vellavanStorage.GetFormatUID(result.Power.Number);
        PointExNumeric.nField023 = vellavanStorage.ConvertToDouble(result.PulseWidth.Number);
        PointExNumeric.nField023UnitUID = vellavanStorage.GetOrCreateUnitUID(result.PulseWidth.UnitPrefix, result.PulseWidth.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointExNumeric.nField023FormatUID = vellavanStorage.GetFormatUID(result.PulseWidth.Number);
        PointExNumeric.nField024 = vellavanStorage.ConvertToDouble(result.Rise.Number);
        PointExNumeric.nField024UnitUID = vellavanStorage.GetOrCreateUnitUID(result.Rise.UnitPrefix, result.Rise.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointExNumeric.nField024FormatUID = vellavanStorage.GetFormatUID(result.Rise.Number);
        PointExNumeric.nField025 = vellavanStorage.ConvertToDouble(result.RtdNomRes.Number);
        PointExNumeric.nField025UnitUID = vellavanStorage.GetOrCreateUnitUID(result.RtdNomRes.UnitPrefix, result.RtdNomRes.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointExNumeric.nField025FormatUID = vellavanStorage.GetFormatUID(result.RtdNomRes.Number);
        PointExNumeric.nField026 = vellavanStorage.ConvertToDouble(result.TriggerSkew.Number);
        PointExNumeric.nField026UnitUID = vellavanStorage.GetOrCreateUnitUID(result.TriggerSkew.UnitPrefix, result.TriggerSkew.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointExNumeric.nField026FormatUID = vellavanStorage.GetFormatUID(result.TriggerSkew.Number);
        // The UUT indication is written both to the main point and to this extended field, and
        // each place runs its own unit lookup.
        PointExNumeric.nField027 = vellavanStorage.ConvertToDouble(result.UutInd.Number);
        // The unit lookup repeats the one done for the main point's UUT unit, with the same
        // prefix, unit, facility and user.
        PointExNumeric.nField027UnitUID = vellavanStorage.GetOrCreateUnitUID(result.UutInd.UnitPrefix, result.UutInd.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointExNumeric.nField027FormatUID = vellavanStorage.GetFormatUID(result.UutInd.Number);
        // Slot 28 takes UutRes, the last slot filled from a full quantity with unit and format
        // lookups.
        PointExNumeric.nField028 = vellavanStorage.ConvertToDouble(result.UutRes.Number);
        PointExNumeric.nField028UnitUID = vellavanStorage.GetOrCreateUnitUID(result.UutRes.UnitPrefix, result.UutRes.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointExNumeric.nField028FormatUID = vellavanStorage.GetFormatUID(result.UutRes.Number);
        PointExNumeric.nField029 = vellavanStorage.ConvertToDouble(result.Varq.Number);
        PointExNumeric.nField029UnitUID = vellavanStorage.GetOrCreateUnitUID(result.Varq.UnitPrefix, result.Varq.Unit, calibration.nAddFacilityUID, calibration.nAddUserUID);
        PointExNumeric.nField029FormatUID = vellavanStorage.GetFormatUID(result.Varq.Number);

        // Tur is also stored as text in cField011. It is only stored as a number here if it
        // parses, using the invariant culture. If it does not parse, nField030 and its unit and
        // format are left unset.
        double tur;
        // NumberStyles.Float allows a sign, a decimal point, an exponent and surrounding spaces,
        // but no thousands separator. So "4.5" stores 4.5 and "1e3" stores 1000, while "4:1",
        // "4,5" or a null Tur fails the parse.
        if(Double.TryParse(result.Tur, NumberStyles.Float, CultureInfo.InvariantCulture, out tur))
        {
          // The parsed double is stored directly, not through ConvertToDouble, because the parse
          // has already given the value.
          PointExNumeric.nField030 = tur;
          // The value is a plain ratio and carries no unit of its own, so the blank unit is used
          // instead of a lookup.
          PointExNumeric.nField030UnitUID = GuidHelper.KnownGuids.GuidUnitsBlank;
          // The format is still derived from the Tur text, just as the other slots take theirs
          // from the number text.
          PointExNumeric.nField030FormatUID = vellavanStorage.GetFormatUID(result.Tur);
        }

        
        // The logical fields are copied straight through, with no default applied.
        section = "Point extended logical fields";
        // Unlike most flags in this method, these three get no ?? default, so the result's values
        // reach storage unchanged.
        PointExLogical.lField001 = result.CorrFlag;
        PointExLogical.lField002 = result.MeasFlag;
        PointExLogical.lField003 = result.WsFlag;
      }
      catch (Exception ex)
      {
        // The message carries the last section name that was set, so the log shows which block
        // failed. A failure in the log call on line 38 happens before the try block and is not
        // logged here.
        vellavanStorage.LogException(ex, "ResultToPoint::TransformResult " + section);

        // A bare throw keeps the original stack trace for the caller.
        throw;
      }
    }
  }
}
