/*
 * Writes changed calibration point results for a batch of work-order records back to storage, in
 * two phases. In the first phase, UpdateWorkOrderFullResults walks the records. For each of seven
 * per-point tables whose dirty flag is set, it loads the existing row by point UID from
 * dataContext and overwrites its columns from the record. Value strings become numbers plus unit
 * and format ids, and the row gets an update time and user before it is queued in that table's
 * list. In the second phase, each non-empty list is serialized to JSON and sent in one
 * PostUpdatedRecords call per table, in a fixed order. Exceptions inside the mapping sections and
 * the posting block are logged and make the result false instead of reaching the caller.
 */
namespace MetConnect.Storage
{
  using System;
  using System.Collections.Generic;
  using System.Data;
  using System.Data.SqlClient;
  using System.Diagnostics;
  using System.Linq;
  using System.Net.Http;
  using Selmetra.Calibration.Metcal;
  using Selmetra.Calibration.Metcal.Helpers;
  using Metcal.Storage;
  using MC = RaldeNor;

  public partial class ConMetcalStorage : IMetcalStorage, IDisposable, IMobileStorage, IExportStorage, ICalStudioStorage
  {
    /// <summary>
    /// Returns true only when every dirty section of every record was loaded and mapped and every
    /// table post succeeded; any caught exception turns the result false. Records are processed in
    /// list order, and no table post is made until every record has been mapped. A record whose
    /// flags are all clear adds nothing. An empty list posts nothing and returns true.
    /// </summary>
    public bool UpdateWorkOrderFullResults(List<Selmetra.Calibration.Metcal.WorkOrderFullResults> records)
    {
      StorageLogger.Log("UpdateWorkOrderFullResults", LogVerbosity.Normal);
      // The record count is read before any try block, so a null list throws straight to the
      // caller instead of being reported through the return value.
      StorageLogger.Log($"  record count: {records.Count}", LogVerbosity.Verbose);

      // Starts true and is only ever set to false, by any of the eight catch blocks (seven mapping
      // sections and one posting block). Nothing resets it, so one failure anywhere decides the
      // result.
      bool ok = true;

      // Times the whole call, mapping and posting together, and is read once at the end for the
      // total log line.
      var stopwatch = new Stopwatch();
      stopwatch.Start();

      // One stopwatch shared by all sections and posts. Each section restarts it after the events
      // call, so each logged figure covers only that section's lookup and mapping, or that table's
      // serialization and post.
      Stopwatch detailSW = new Stopwatch();

      // One list per table, filled during the loop and posted after it. A row is added only when
      // its whole section finished without an exception, so a partly mapped row is not queued. If
      // two records share a PointUID and both are dirty for a table, two rows for that point are
      // queued, the later one mapped from the later record.
      List<MC.PointStatistic> pointStatistics = new List<MC.PointStatistic>();
      List<MC.PointTolerance> pointTolerances = new List<MC.PointTolerance>();
      List<MC.PointUncertainty> pointUncertainties = new List<MC.PointUncertainty>();
      List<MC.PointExNumeric> pointExNumerics = new List<MC.PointExNumeric>();
      List<MC.PointExLogical> pointExLogicals = new List<MC.PointExLogical>();
      List<MC.PointExString> pointExStrings = new List<MC.PointExString>();
      List<MC.Point> points = new List<MC.Point>();

      // Update stamps use the current user when UserId parses as a GUID. Otherwise, for example
      // when it is null, empty or any non-GUID text, they fall back to GuidUsersAdmin. The value
      // is computed once and shared by every row of the batch.
      Guid updateUserUID = Guid.TryParse(this.UserId, out Guid parsedUserId) ? parsedUserId : GuidHelper.KnownGuids.GuidUsersAdmin;

      // Each record carries seven independent dirty flags, and each set flag runs one section
      // below, in the same order the tables are posted later. A failure in one section is caught
      // inside it, so the remaining sections of the same record and all later records still run.
      foreach (var record in records)
      {
        // Statistics section: eleven value fields, each mapped with the same steps, then sample
        // counts, chi-squared and two flags.
        if (record.IsPointStatisticsDirty)
        {
          try
          {
            // Make sure the UI stays responsive and events (like ESC) get handled
            EventProcessing.WpfDoEvents();

            detailSW.Restart();

            // Looks up the existing row by point UID; the row is updated here, never created. When
            // no row matches, FirstOrDefault yields null, the first property assignment throws
            // NullReferenceException, and the catch records the failure, so this table gets
            // nothing for the record. When several rows match, only the first one returned is
            // updated.
            var item = dataContext.PointStatistics.Where(x => x.nPointUID == record.PointUID).FirstOrDefault();

            // Reused by every unit field in the section. Both are out arguments, so each
            // ExtractUnitInfo call must assign them, and no value carries over from the previous
            // field.
            string unit, format;

            // Each measured quantity takes the same steps. ExtractUnitInfo derives a unit and a
            // format part from the record's unit string, and GetOrCreateUnitUID turns that pair
            // into the unit id. GetFormatUID derives the format id from the value string itself,
            // and ConvertToDouble parses that same value string into the numeric column.
            ExtractUnitInfo(record.MinimumDUTUnit, out unit, out format);
            item.nMinimumUUTUnitUID = GetOrCreateUnitUID(unit, format);
            item.nMinimumUUTFormatUID = GetFormatUID(record.MinimumDUT);
            item.nMinimumUUT = ConvertToDouble(record.MinimumDUT);

            // Each quantity reads its own Unit property, so MinimumDUT and MaximumDUT can carry
            // different units and keep them.
            ExtractUnitInfo(record.MaximumDUTUnit, out unit, out format);
            item.nMaximumUUTUnitUID = GetOrCreateUnitUID(unit, format);
            item.nMaximumUUTFormatUID = GetFormatUID(record.MaximumDUT);
            item.nMaximumUUT = ConvertToDouble(record.MaximumDUT);

            ExtractUnitInfo(record.MinimumReferenceUnit, out unit, out format);
            item.nMinimumReferenceUnitUID = GetOrCreateUnitUID(unit, format);
            item.nMinimumReferenceFormatUID = GetFormatUID(record.MinimumReference);
            item.nMinimumReference = ConvertToDouble(record.MinimumReference);

            ExtractUnitInfo(record.MaximumReferenceUnit, out unit, out format);
            item.nMaximumReferenceUnitUID = GetOrCreateUnitUID(unit, format);
            item.nMaximumReferenceFormatUID = GetFormatUID(record.MaximumReference);
            item.nMaximumReference = ConvertToDouble(record.MaximumReference);

            // Standard deviations come in processed and raw forms for the DUT, and in several
            // forms for the reference, including a second reference. Each is stored with its own
            // unit and format id.
            ExtractUnitInfo(record.DUTStandardDeviationUnit, out unit, out format);
            item.nUUTStandardDeviationUnitUID = GetOrCreateUnitUID(unit, format);
            item.nUUTStandardDeviationFormatUID = GetFormatUID(record.DUTStandardDeviation);
            item.nUUTStandardDeviation = ConvertToDouble(record.DUTStandardDeviation);

            ExtractUnitInfo(record.DUTRawStandardDeviationUnit, out unit, out format);
            item.nUUTRawStandardDeviationUnitUID = GetOrCreateUnitUID(unit, format);
            item.nUUTRawStandardDeviationFormatUID = GetFormatUID(record.DUTRawStandardDeviation);
            item.nUUTRawStandardDeviation = ConvertToDouble(record.DUTRawStandardDeviation);

            ExtractUnitInfo(record.ReferenceStandardDeviationUnit, out unit, out format);
            item.nReferenceStandardDeviationUnitUID = GetOrCreateUnitUID(unit, format);
            item.nReferenceStandardDeviationFormatUID = GetFormatUID(record.ReferenceStandardDeviation);
            item.nReferenceStandardDeviation = ConvertToDouble(record.ReferenceStandardDeviation);

            ExtractUnitInfo(record.Reference2StandardDeviationUnit, out unit, out format);
            item.nReference2StandardDeviationUnitUID = GetOrCreateUnitUID(unit, format);
            item.nReference2StandardDeviationFormatUID = GetFormatUID(record.Reference2StandardDeviation);
            item.nReference2StandardDeviation = ConvertToDouble(record.Reference2StandardDeviation);

            ExtractUnitInfo(record.ReferenceRawStandardDeviationUnit, out unit, out format);
            item.nReferenceRawStandardDeviationUnitUID = GetOrCreateUnitUID(unit, format);
            item.nReferenceRawStandardDeviationFormatUID = GetFormatUID(record.ReferenceRawStandardDeviation);
            item.nReferenceRawStandardDeviation = ConvertToDouble(record.ReferenceRawStandardDeviation);

            ExtractUnitInfo(record.ReferenceRaw2StandardDeviationUnit, out unit, out format);
            item.nReferenceRaw2StandardDeviationUnitUID = GetOrCreateUnitUID(unit, format);
            item.nReferenceRaw2StandardDeviationFormatUID = GetFormatUID(record.ReferenceRaw2StandardDeviation);
            item.nReferenceRaw2StandardDeviation = ConvertToDouble(record.ReferenceRaw2StandardDeviation);

            ExtractUnitInfo(record.SampleRateUnit, out unit, out format);
            item.nSampleRateUnitUID = GetOrCreateUnitUID(unit, format);
            item.nSampleRateFormatUID = GetFormatUID(record.SampleRate);
            item.nSampleRate = ConvertToDouble(record.SampleRate);

            // ConvertToInt returns a nullable int, as the ?? on the next two lines requires. If it
            // gives null for NumberOfSamplesDUT, nNumberOfSamplesUUT becomes 0, while a null
            // reference count is stored as null.
            item.nNumberOfSamplesReference = ConvertToInt(record.NumberOfSamplesReference); // can be null
            item.nNumberOfSamplesUUT = ConvertToInt(record.NumberOfSamplesDUT) ?? 0; // does not allow null
            item.nNumberOfSamplesDiscarded = ConvertToInt(record.NumberOfSamplesDiscarded) ?? 0; // does not allow null

            // Chi-squared is a bare number with no unit or format id. The two flags go through
            // ConvertBoolToInt into integer columns.
            item.nChiSquared = ConvertToDouble(record.ChiSquared);
            item.lNoisy = ConvertBoolToInt(record.Noisy);
            item.lReliable = ConvertBoolToInt(record.Reliable);

            // Each section reads DateTime.UtcNow itself, so the tables touched for one record can
            // carry slightly different update times, all in UTC.
            item.tUpdateTime = DateTime.UtcNow;
            item.nUpdateUserUID = updateUserUID;

            // Added only after every assignment succeeded; the queued object is the row fetched
            // above, now holding the record's values.
            pointStatistics.Add(item);
          }
          catch (Exception ex)
          {
            ok = false;
            // Logs with the table name so the failing section can be told apart; the loop goes on
            // with the next section.
            LogException(ex, "UpdateWorkOrderFullResults - PointStatistics");
          }
          finally
          {
            // Runs on success and on failure, so every entered section logs a time.
            StorageLogger.Log("UpdateWorkOrderFullResults - PointStatistics: " + detailSW.ElapsedMilliseconds.ToString() + "ms", LogVerbosity.Verbose);
          }
        }

        // Tolerances section: six unit-bearing values, then seven percentage figures and a
        // reference string.
        if (record.IsPointTolerancesDirty)
        {
          try
          {
            // Make sure the UI stays responsive and events (like ESC) get handled
            EventProcessing.WpfDoEvents();

            detailSW.Restart();

            // Same lookup rule as the statistics row: a missing row ends the section with a logged
            // failure, and only the first match is updated.
            var item = dataContext.PointTolerances.Where(x => x.nPointUID == record.PointUID).FirstOrDefault();

            string unit, format;

            // Tolerance, positive tolerance and negative tolerance are stored separately, each
            // with its own unit and format, so an asymmetric tolerance keeps both sides.
            ExtractUnitInfo(record.ToleranceUnit, out unit, out format);
            item.nToleranceUnitUID = GetOrCreateUnitUID(unit, format);
            item.nToleranceFormatUID = GetFormatUID(record.Tolerance);
            item.nTolerance = ConvertToDouble(record.Tolerance);

            ExtractUnitInfo(record.TolerancePositiveUnit, out unit, out format);
            item.nTolerancePositiveUnitUID = GetOrCreateUnitUID(unit, format);
            item.nTolerancePositiveFormatUID = GetFormatUID(record.TolerancePositive);
            item.nTolerancePositive = ConvertToDouble(record.TolerancePositive);

            ExtractUnitInfo(record.ToleranceNegativeUnit, out unit, out format);
            item.nToleranceNegativeUnitUID = GetOrCreateUnitUID(unit, format);
            item.nToleranceNegativeFormatUID = GetFormatUID(record.ToleranceNegative);
            item.nToleranceNegative = ConvertToDouble(record.ToleranceNegative);

            ExtractUnitInfo(record.ReferenceToleranceUnit, out unit, out format);
            item.nReferenceToleranceUnitUID = GetOrCreateUnitUID(unit, format);
            item.nReferenceToleranceFormatUID = GetFormatUID(record.ReferenceTolerance);
            item.nReferenceTolerance = ConvertToDouble(record.ReferenceTolerance);

            // Error and ToleranceError carry units, unlike the percentage forms further down.
            ExtractUnitInfo(record.ErrorUnit, out unit, out format);
            item.nErrorUnitUID = GetOrCreateUnitUID(unit, format);
            item.nErrorFormatUID = GetFormatUID(record.Error);
            item.nError = ConvertToDouble(record.Error);

            ExtractUnitInfo(record.ToleranceErrorUnit, out unit, out format);
            item.nToleranceErrorUnitUID = GetOrCreateUnitUID(unit, format);
            item.nToleranceErrorFormatUID = GetFormatUID(record.ToleranceError);
            item.nToleranceError = ConvertToDouble(record.ToleranceError);

            // The seven percentages are stored as plain numbers with no unit or format id.
            item.nReadingErrorPercent = ConvertToDouble(record.ReadingErrorPercent);
            item.nReadingErrorReferencePercent = ConvertToDouble(record.ReadingErrorReferencePercent);
            item.nFullScaleErrorPercent = ConvertToDouble(record.FullScaleErrorPercent);
            item.nFullScaleErrorReferencePercent = ConvertToDouble(record.FullScaleErrorReferencePercent);
            item.nSetErrorPercent = ConvertToDouble(record.SetErrorPercent);
            item.nSetFullScaleErrorPercent = ConvertToDouble(record.SetFullScaleErrorPercent);
            item.nToleranceErrorPercent = ConvertToDouble(record.ToleranceErrorPercent);
            // Copied as a string without conversion.
            item.cToleranceReference = record.ToleranceReference;

            item.tUpdateTime = DateTime.UtcNow;
            item.nUpdateUserUID = updateUserUID;

            pointTolerances.Add(item);
          }
          catch (Exception ex)
          {
            ok = false;
            LogException(ex, "UpdateWorkOrderFullResults - PointTolerances");
          }
          finally
          {
            StorageLogger.Log("UpdateWorkOrderFullResults - PointTolerances: " + detailSW.ElapsedMilliseconds.ToString() + "ms", LogVerbosity.Verbose);
          }
        }

        // Uncertainties section, the largest one. It maps twenty-two unit-bearing values: guard
        // bands, uncertainties, limits, ten numbered parameters, two modifiers and S1, S2. Then
        // come method names, coverage factors, confidence level, numbered sensitivity and
        // degrees-of-freedom strings, and three flags.
        if (record.IsPointUncertaintiesDirty)
        {
          try
          {
            // Make sure the UI stays responsive and events (like ESC) get handled
            EventProcessing.WpfDoEvents();

            detailSW.Restart();

            // Same lookup rule as the other sections: null on no match ends the section with a
            // logged failure.
            var item = dataContext.PointUncertainties.Where(x => x.nPointUID == record.PointUID).FirstOrDefault();

            string unit, format;

            // The record's Guardband properties map to the GuardBand columns of the row.
            ExtractUnitInfo(record.GuardbandLowerLimitUnit, out unit, out format);
            item.nGuardBandLowerUnitUID = GetOrCreateUnitUID(unit, format);
            item.nGuardBandLowerFormatUID = GetFormatUID(record.GuardbandLowerLimit);
            item.nGuardBandLower = ConvertToDouble(record.GuardbandLowerLimit);

            ExtractUnitInfo(record.GuardbandUpperLimitUnit, out unit, out format);
            item.nGuardBandUpperUnitUID = GetOrCreateUnitUID(unit, format);
            item.nGuardBandUpperFormatUID = GetFormatUID(record.GuardbandUpperLimit);
            item.nGuardBandUpper = ConvertToDouble(record.GuardbandUpperLimit);

            ExtractUnitInfo(record.UncertaintyUnit, out unit, out format);
            item.nUncertaintyUnitUID = GetOrCreateUnitUID(unit, format);
            item.nUncertaintyFormatUID = GetFormatUID(record.Uncertainty);
            item.nUncertainty = ConvertToDouble(record.Uncertainty);

            ExtractUnitInfo(record.ExpandedUncertaintyUnit, out unit, out format);
            item.nUncertaintyExpandedUnitUID = GetOrCreateUnitUID(unit, format);
            item.nUncertaintyExpandedFormatUID = GetFormatUID(record.ExpandedUncertainty);
            item.nUncertaintyExpanded = ConvertToDouble(record.ExpandedUncertainty);

            ExtractUnitInfo(record.DominantUncertaintyUnit, out unit, out format);
            item.nUncertaintyDominantUnitUID = GetOrCreateUnitUID(unit, format);
            item.nUncertaintyDominantFormatUID = GetFormatUID(record.DominantUncertainty);
            item.nUncertaintyDominant = ConvertToDouble(record.DominantUncertainty);

            ExtractUnitInfo(record.StandardUncertaintyUnit, out unit, out format);
            item.nUncertaintyStandardUnitUID = GetOrCreateUnitUID(unit, format);
            item.nUncertaintyStandardFormatUID = GetFormatUID(record.StandardUncertainty);
            item.nUncertaintyStandard = ConvertToDouble(record.StandardUncertainty);

            ExtractUnitInfo(record.LowerLimitUnit, out unit, out format);
            item.nLowerLimitUnitUID = GetOrCreateUnitUID(unit, format);
            item.nLowerLimitFormatUID = GetFormatUID(record.LowerLimit);
            item.nLowerLimit = ConvertToDouble(record.LowerLimit);

            ExtractUnitInfo(record.UpperLimitUnit, out unit, out format);
            item.nUpperLimitUnitUID = GetOrCreateUnitUID(unit, format);
            item.nUpperLimitFormatUID = GetFormatUID(record.UpperLimit);
            item.nUpperLimit = ConvertToDouble(record.UpperLimit);

            // Parameter numbers must stay paired: the unit, format and value of parameter N all
            // come from UncertaintyParameterN, for N from 1 to 10. Mixing two numbers would store
            // one parameter's unit beside another's value.
            ExtractUnitInfo(record.UncertaintyParameter1Unit, out unit, out format);
            item.nUncertaintyParameter1UnitUID = GetOrCreateUnitUID(unit, format);
            item.nUncertaintyParameter1FormatUID = GetFormatUID(record.UncertaintyParameter1);
            item.nUncertaintyParameter1 = ConvertToDouble(record.UncertaintyParameter1);

            ExtractUnitInfo(record.UncertaintyParameter2Unit, out unit, out format);
            item.nUncertaintyParameter2UnitUID = GetOrCreateUnitUID(unit, format);
            item.nUncertaintyParameter2FormatUID = GetFormatUID(record.UncertaintyParameter2);
            item.nUncertaintyParameter2 = ConvertToDouble(record.UncertaintyParameter2);

            ExtractUnitInfo(record.UncertaintyParameter3Unit, out unit, out format);
            item.nUncertaintyParameter3UnitUID = GetOrCreateUnitUID(unit, format);
            item.nUncertaintyParameter3FormatUID = GetFormatUID(record.UncertaintyParameter3);
            item.nUncertaintyParameter3 = ConvertToDouble(record.UncertaintyParameter3);

            ExtractUnitInfo(record.UncertaintyParameter4Unit, out unit, out format);
            item.nUncertaintyParameter4UnitUID = GetOrCreateUnitUID(unit, format);
            item.nUncertaintyParameter4FormatUID = GetFormatUID(record.UncertaintyParameter4);
            item.nUncertaintyParameter4 = ConvertToDouble(record.UncertaintyParameter4);

            ExtractUnitInfo(record.UncertaintyParameter5Unit, out unit, out format);
            item.nUncertaintyParameter5UnitUID = GetOrCreateUnitUID(unit, format);
            item.nUncertaintyParameter5FormatUID = GetFormatUID(record.UncertaintyParameter5);
            item.nUncertaintyParameter5 = ConvertToDouble(record.UncertaintyParameter5);

            ExtractUnitInfo(record.UncertaintyParameter6Unit, out unit, out format);
            item.nUncertaintyParameter6UnitUID = GetOrCreateUnitUID(unit, format);
            item.nUncertaintyParameter6FormatUID = GetFormatUID(record.UncertaintyParameter6);
            item.nUncertaintyParameter6 = ConvertToDouble(record.UncertaintyParameter6);

            ExtractUnitInfo(record.UncertaintyParameter7Unit, out unit, out format);
            item.nUncertaintyParameter7UnitUID = GetOrCreateUnitUID(unit, format);
            item.nUncertaintyParameter7FormatUID = GetFormatUID(record.UncertaintyParameter7);
            item.nUncertaintyParameter7 = ConvertToDouble(record.UncertaintyParameter7);

            ExtractUnitInfo(record.UncertaintyParameter8Unit, out unit, out format);
            item.nUncertaintyParameter8UnitUID = GetOrCreateUnitUID(unit, format);
            item.nUncertaintyParameter8FormatUID = GetFormatUID(record.UncertaintyParameter8);
            item.nUncertaintyParameter8 = ConvertToDouble(record.UncertaintyParameter8);

            ExtractUnitInfo(record.UncertaintyParameter9Unit, out unit, out format);
            item.nUncertaintyParameter9UnitUID = GetOrCreateUnitUID(unit, format);
            item.nUncertaintyParameter9FormatUID = GetFormatUID(record.UncertaintyParameter9);
            item.nUncertaintyParameter9 = ConvertToDouble(record.UncertaintyParameter9);

            ExtractUnitInfo(record.UncertaintyParameter10Unit, out unit, out format);
            item.nUncertaintyParameter10UnitUID = GetOrCreateUnitUID(unit, format);
            item.nUncertaintyParameter10FormatUID = GetFormatUID(record.UncertaintyParameter10);
            item.nUncertaintyParameter10 = ConvertToDouble(record.UncertaintyParameter10);

            ExtractUnitInfo(record.Modifier1Unit, out unit, out format);
            item.nModifier1UnitUID = GetOrCreateUnitUID(unit, format);
            item.nModifier1FormatUID = GetFormatUID(record.Modifier1);
            item.nModifier1 = ConvertToDouble(record.Modifier1);

            ExtractUnitInfo(record.Modifier2Unit, out unit, out format);
            item.nModifier2UnitUID = GetOrCreateUnitUID(unit, format);
            item.nModifier2FormatUID = GetFormatUID(record.Modifier2);
            item.nModifier2 = ConvertToDouble(record.Modifier2);

            ExtractUnitInfo(record.S1Unit, out unit, out format);
            item.nS1UnitUID = GetOrCreateUnitUID(unit, format);
            item.nS1FormatUID = GetFormatUID(record.S1);
            item.nS1 = ConvertToDouble(record.S1);

            ExtractUnitInfo(record.S2Unit, out unit, out format);
            item.nS2UnitUID = GetOrCreateUnitUID(unit, format);
            item.nS2FormatUID = GetFormatUID(record.S2);
            item.nS2 = ConvertToDouble(record.S2);

            // Method names are copied as strings, with no conversion.
            item.cGuardBandMethod = record.GuardbandMethod;
            item.cUncertaintyMethod = record.UncertaintyMethod;

            // Coverage factors and confidence level are bare numbers with no unit or format id.
            item.nCoverageFactor = ConvertToDouble(record.CoverageFactor);
            item.nSystemCoverageFactor = ConvertToDouble(record.SystemCoverageFactor);
            item.nConfidenceLevel = ConvertToDouble(record.ConfidenceLevel);

            // Sensitivities and degrees of freedom are copied as strings, one column per numbered
            // entry from 1 to 10, matching the numbered parameters above.
            item.cStudentsT = record.StudentsT;
            item.cSensitivity1 = record.Sensitivity1;
            item.cSensitivity2 = record.Sensitivity2;
            item.cSensitivity3 = record.Sensitivity3;
            item.cSensitivity4 = record.Sensitivity4;
            item.cSensitivity5 = record.Sensitivity5;
            item.cSensitivity6 = record.Sensitivity6;
            item.cSensitivity7 = record.Sensitivity7;
            item.cSensitivity8 = record.Sensitivity8;
            item.cSensitivity9 = record.Sensitivity9;
            item.cSensitivity10 = record.Sensitivity10;
            item.cDegreesOfFreedom1 = record.DegreesOfFreedom1;
            item.cDegreesOfFreedom2 = record.DegreesOfFreedom2;
            item.cDegreesOfFreedom3 = record.DegreesOfFreedom3;
            item.cDegreesOfFreedom4 = record.DegreesOfFreedom4;
            item.cDegreesOfFreedom5 = record.DegreesOfFreedom5;
            item.cDegreesOfFreedom6 = record.DegreesOfFreedom6;
            item.cDegreesOfFreedom7 = record.DegreesOfFreedom7;
            item.cDegreesOfFreedom8 = record.DegreesOfFreedom8;
            item.cDegreesOfFreedom9 = record.DegreesOfFreedom9;
            item.cDegreesOfFreedom10 = record.DegreesOfFreedom10;
            item.cEquilibrationParameters = record.EquilibrationParameters;
            // The record's Flag properties go through ConvertBoolToInt into the l-prefixed integer
            // columns.
            item.lStudentsT = ConvertBoolToInt(record.StudentsTFlag);
            item.lDominant = ConvertBoolToInt(record.DominantFlag);
            item.lWelchSatterthwaite = ConvertBoolToInt(record.WelchSatterthwaiteFlag);

            item.tUpdateTime = DateTime.UtcNow;
            item.nUpdateUserUID = updateUserUID;

            pointUncertainties.Add(item);
          }
          catch (Exception ex)
          {
            ok = false;
            LogException(ex, "UpdateWorkOrderFullResults - PointUncertainties");
          }
          finally
          {
            StorageLogger.Log("UpdateWorkOrderFullResults - PointUncertainties: " + detailSW.ElapsedMilliseconds.ToString() + "ms", LogVerbosity.Verbose);
          }
        }

        // Extended numeric section: the record's named quantities go into generic numbered columns
        // nField001 to nField030. The column number is defined only by this mapping, so moving a
        // line changes which quantity a column holds.
        if (record.IsPointExNumericsDirty)
        {
          try
          {
            // Make sure the UI stays responsive and events (like ESC) get handled
            EventProcessing.WpfDoEvents();

            detailSW.Restart();

            var item = dataContext.PointExNumerics.Where(x => x.nPointUID == record.PointUID).FirstOrDefault();

            string unit, format;

            // Field001 to Field029 each take a value with unit and format ids, using the same
            // steps as the other sections. For example, AmDepth fills Field001 and
            // VariableQuantity fills Field029.
            ExtractUnitInfo(record.AmDepthUnit, out unit, out format);
            item.nField001UnitUID = GetOrCreateUnitUID(unit, format);
            item.nField001FormatUID = GetFormatUID(record.AmDepth);
            item.nField001 = ConvertToDouble(record.AmDepth);

            ExtractUnitInfo(record.Ampl1Unit, out unit, out format);
            item.nField002UnitUID = GetOrCreateUnitUID(unit, format);
            item.nField002FormatUID = GetFormatUID(record.Ampl1);
            item.nField002 = ConvertToDouble(record.Ampl1);

            ExtractUnitInfo(record.Ampl2Unit, out unit, out format);
            item.nField003UnitUID = GetOrCreateUnitUID(unit, format);
            item.nField003FormatUID = GetFormatUID(record.Ampl2);
            item.nField003 = ConvertToDouble(record.Ampl2);

            ExtractUnitInfo(record.CorrectionUncertaintyUnit, out unit, out format);
            item.nField004UnitUID = GetOrCreateUnitUID(unit, format);
            item.nField004FormatUID = GetFormatUID(record.CorrectionUncertainty);
            item.nField004 = ConvertToDouble(record.CorrectionUncertainty);

            ExtractUnitInfo(record.DcOffsetUnit, out unit, out format);
            item.nField005UnitUID = GetOrCreateUnitUID(unit, format);
            item.nField005FormatUID = GetFormatUID(record.DcOffset);
            item.nField005 = ConvertToDouble(record.DcOffset);

            ExtractUnitInfo(record.DeviationUnit, out unit, out format);
            item.nField006UnitUID = GetOrCreateUnitUID(unit, format);
            item.nField006FormatUID = GetFormatUID(record.Deviation);
            item.nField006 = ConvertToDouble(record.Deviation);

            ExtractUnitInfo(record.DutyCycleUnit, out unit, out format);
            item.nField007UnitUID = GetOrCreateUnitUID(unit, format);
            item.nField007FormatUID = GetFormatUID(record.DutyCycle);
            item.nField007 = ConvertToDouble(record.DutyCycle);

            ExtractUnitInfo(record.ExpectedValueUnit, out unit, out format);
            item.nField008UnitUID = GetOrCreateUnitUID(unit, format);
            item.nField008FormatUID = GetFormatUID(record.ExpectedValue);
            item.nField008 = ConvertToDouble(record.ExpectedValue);

            ExtractUnitInfo(record.FallUnit, out unit, out format);
            item.nField009UnitUID = GetOrCreateUnitUID(unit, format);
            item.nField009FormatUID = GetFormatUID(record.Fall);
            item.nField009 = ConvertToDouble(record.Fall);

            ExtractUnitInfo(record.FixedQuantityUnit, out unit, out format);
            item.nField010UnitUID = GetOrCreateUnitUID(unit, format);
            item.nField010FormatUID = GetFormatUID(record.FixedQuantity);
            item.nField010 = ConvertToDouble(record.FixedQuantity);

            ExtractUnitInfo(record.FmDevUnit, out unit, out format);
            item.nField011UnitUID = GetOrCreateUnitUID(unit, format);
            item.nField011FormatUID = GetFormatUID(record.FmDev);
            item.nField011 = ConvertToDouble(record.FmDev);

            ExtractUnitInfo(record.Freq1Unit, out unit, out format);
            item.nField012UnitUID = GetOrCreateUnitUID(unit, format);
            item.nField012FormatUID = GetFormatUID(record.Freq1);
            item.nField012 = ConvertToDouble(record.Freq1);

            ExtractUnitInfo(record.Freq2Unit, out unit, out format);
            item.nField013UnitUID = GetOrCreateUnitUID(unit, format);
            item.nField013FormatUID = GetFormatUID(record.Freq2);
            item.nField013 = ConvertToDouble(record.Freq2);

            ExtractUnitInfo(record.IImpedUnit, out unit, out format);
            item.nField014UnitUID = GetOrCreateUnitUID(unit, format);
            item.nField014FormatUID = GetFormatUID(record.IImped);
            item.nField014 = ConvertToDouble(record.IImped);

            ExtractUnitInfo(record.NominalUnit, out unit, out format);
            item.nField015UnitUID = GetOrCreateUnitUID(unit, format);
            item.nField015FormatUID = GetFormatUID(record.Nominal);
            item.nField015 = ConvertToDouble(record.Nominal);

            ExtractUnitInfo(record.OImped1Unit, out unit, out format);
            item.nField016UnitUID = GetOrCreateUnitUID(unit, format);
            item.nField016FormatUID = GetFormatUID(record.OImped1);
            item.nField016 = ConvertToDouble(record.OImped1);

            ExtractUnitInfo(record.OImped2Unit, out unit, out format);
            item.nField017UnitUID = GetOrCreateUnitUID(unit, format);
            item.nField017FormatUID = GetFormatUID(record.OImped2);
            item.nField017 = ConvertToDouble(record.OImped2);

            ExtractUnitInfo(record.Per1Unit, out unit, out format);
            item.nField018UnitUID = GetOrCreateUnitUID(unit, format);
            item.nField018FormatUID = GetFormatUID(record.Per1);
            item.nField018 = ConvertToDouble(record.Per1);

            ExtractUnitInfo(record.Per2Unit, out unit, out format);
            item.nField019UnitUID = GetOrCreateUnitUID(unit, format);
            item.nField019FormatUID = GetFormatUID(record.Per2);
            item.nField019 = ConvertToDouble(record.Per2);

            ExtractUnitInfo(record.PhaseUnit, out unit, out format);
            item.nField020UnitUID = GetOrCreateUnitUID(unit, format);
            item.nField020FormatUID = GetFormatUID(record.Phase);
            item.nField020 = ConvertToDouble(record.Phase);

            ExtractUnitInfo(record.PhaseDevUnit, out unit, out format);
            item.nField021UnitUID = GetOrCreateUnitUID(unit, format);
            item.nField021FormatUID = GetFormatUID(record.PhaseDev);
            item.nField021 = ConvertToDouble(record.PhaseDev);

            ExtractUnitInfo(record.PowerUnit, out unit, out format);
            item.nField022UnitUID = GetOrCreateUnitUID(unit, format);
            item.nField022FormatUID = GetFormatUID(record.Power);
            item.nField022 = ConvertToDouble(record.Power);

            ExtractUnitInfo(record.PulseWidthUnit, out unit, out format);
            item.nField023UnitUID = GetOrCreateUnitUID(unit, format);
            item.nField023FormatUID = GetFormatUID(record.PulseWidth);
            item.nField023 = ConvertToDouble(record.PulseWidth);

            ExtractUnitInfo(record.RiseUnit, out unit, out format);
            item.nField024UnitUID = GetOrCreateUnitUID(unit, format);
            item.nField024FormatUID = GetFormatUID(record.Rise);
            item.nField024 = ConvertToDouble(record.Rise);

            ExtractUnitInfo(record.RtdNomResUnit, out unit, out format);
            item.nField025UnitUID = GetOrCreateUnitUID(unit, format);
            item.nField025FormatUID = GetFormatUID(record.RtdNomRes);
            item.nField025 = ConvertToDouble(record.RtdNomRes);

            ExtractUnitInfo(record.TriggerSkewUnit, out unit, out format);
            item.nField026UnitUID = GetOrCreateUnitUID(unit, format);
            item.nField026FormatUID = GetFormatUID(record.TriggerSkew);
            item.nField026 = ConvertToDouble(record.TriggerSkew);

            ExtractUnitInfo(record.DUTIndUnit, out unit, out format);
            item.nField027UnitUID = GetOrCreateUnitUID(unit, format);
            item.nField027FormatUID = GetFormatUID(record.DUTInd);
            item.nField027 = ConvertToDouble(record.DUTInd);

            ExtractUnitInfo(record.DUTResolutionUnit, out unit, out format);
            item.nField028UnitUID = GetOrCreateUnitUID(unit, format);
            item.nField028FormatUID = GetFormatUID(record.DUTResolution);
            item.nField028 = ConvertToDouble(record.DUTResolution);

            ExtractUnitInfo(record.VariableQuantityUnit, out unit, out format);
            item.nField029UnitUID = GetOrCreateUnitUID(unit, format);
            item.nField029FormatUID = GetFormatUID(record.VariableQuantity);
            item.nField029 = ConvertToDouble(record.VariableQuantity);

            // Field030 holds TUR as a bare number with no unit or format id; the string sTur goes
            // to column 011 of the string table.
            item.nField030 = ConvertToDouble(record.TUR);

            item.tUpdateTime = DateTime.UtcNow;
            item.nUpdateUserUID = updateUserUID;

            pointExNumerics.Add(item);
          }
          catch (Exception ex)
          {
            ok = false;
            LogException(ex, "UpdateWorkOrderFullResults - PointExNumerics");
          }
          finally
          {
            StorageLogger.Log("UpdateWorkOrderFullResults - PointExNumerics: " + detailSW.ElapsedMilliseconds.ToString() + "ms", LogVerbosity.Verbose);
          }
        }

        // Logical section: three flags and no unit handling.
        if (record.IsPointExLogicalsDirty)
        {
          try
          {
            // Make sure the UI stays responsive and events (like ESC) get handled
            EventProcessing.WpfDoEvents();

            detailSW.Restart();

            var item = dataContext.PointExLogicals.Where(x => x.nPointUID == record.PointUID).FirstOrDefault();

            // CorrectionFlag, MeasurementFlag and WsFlag go to lField001, lField002 and lField003
            // in that order.
            item.lField001 = ConvertBoolToInt(record.CorrectionFlag);
            item.lField002 = ConvertBoolToInt(record.MeasurementFlag);
            item.lField003 = ConvertBoolToInt(record.WsFlag);

            item.tUpdateTime = DateTime.UtcNow;
            item.nUpdateUserUID = updateUserUID;

            pointExLogicals.Add(item);
          }
          catch (Exception ex)
          {
            ok = false;
            LogException(ex, "UpdateWorkOrderFullResults - PointExLogicals");
          }
          finally
          {
            StorageLogger.Log("UpdateWorkOrderFullResults - PointExLogicals: " + detailSW.ElapsedMilliseconds.ToString() + "ms", LogVerbosity.Verbose);
          }
        }

        // String section: thirteen values copied without conversion into numbered cField columns.
        if (record.IsPointExStringsDirty)
        {
          try
          {
            // Make sure the UI stays responsive and events (like ESC) get handled
            EventProcessing.WpfDoEvents();

            detailSW.Restart();

            var item = dataContext.PointExStrings.Where(x => x.nPointUID == record.PointUID).FirstOrDefault();

            // cField009 is not assigned, so that column keeps whatever the loaded row already
            // held. Columns 001 to 008 and 010 to 014 take the record values in the order listed.
            item.cField001 = record.DegFree;
            item.cField002 = record.Dpf;
            item.cField003 = record.DpfPolarity;
            item.cField004 = record.ModSource;
            item.cField005 = record.Polarity;
            item.cField006 = record.RtdType;
            item.cField007 = record.Sense;
            item.cField008 = record.TcType;
            item.cField010 = record.TestStep2;
            item.cField011 = record.sTur;
            item.cField012 = record.Video;
            item.cField013 = record.Wave1;
            item.cField014 = record.Wave2;

            item.tUpdateTime = DateTime.UtcNow;
            item.nUpdateUserUID = updateUserUID;

            pointExStrings.Add(item);
          }
          catch (Exception ex)
          {
            ok = false;
            LogException(ex, "UpdateWorkOrderFullResults - PointExStrings");
          }
          finally
          {
            StorageLogger.Log("UpdateWorkOrderFullResults - PointExStrings: " + detailSW.ElapsedMilliseconds.ToString() + "ms", LogVerbosity.Verbose);
          }
        }

        // Points section: the main row of each point, with six unit-bearing values, then labels,
        // status strings, remarks and flags.
        if (record.IsPointsDirty)
        {
          try
          {
            // Make sure the UI stays responsive and events (like ESC) get handled
            EventProcessing.WpfDoEvents();

            detailSW.Restart();

            // Same lookup rule: a point without a row here fails this section only, and the other
            // tables for the record are unaffected.
            var item = dataContext.Points.Where(x => x.nPointUID == record.PointUID).FirstOrDefault();

            string unit, format;

            // The record's DUT properties go to the UUT columns of the row, here and in the
            // statistics section.
            ExtractUnitInfo(record.DUTUnit, out unit, out format);
            item.nUUTUnitUID = GetOrCreateUnitUID(unit, format);
            item.nUUTFormatUID = GetFormatUID(record.DUT);
            item.nUUT = ConvertToDouble(record.DUT);

            ExtractUnitInfo(record.ReferenceUnit, out unit, out format);
            item.nReferenceUnitUID = GetOrCreateUnitUID(unit, format);
            item.nReferenceFormatUID = GetFormatUID(record.Reference);
            item.nReference = ConvertToDouble(record.Reference);

            ExtractUnitInfo(record.CardinalPointUnit, out unit, out format);
            item.nCardinalPointUnitUID = GetOrCreateUnitUID(unit, format);
            item.nCardinalPointFormatUID = GetFormatUID(record.CardinalPoint);
            item.nCardinalPoint = ConvertToDouble(record.CardinalPoint);

            ExtractUnitInfo(record.CorrectionUnit, out unit, out format);
            item.nCorrectionUnitUID = GetOrCreateUnitUID(unit, format);
            item.nCorrectionFormatUID = GetFormatUID(record.Correction);
            item.nCorrection = ConvertToDouble(record.Correction);

            ExtractUnitInfo(record.DUTRangeUnit, out unit, out format);
            item.nUUTRangeUnitUID = GetOrCreateUnitUID(unit, format);
            item.nUUTRangeFormatUID = GetFormatUID(record.DUTRange);
            item.nUUTRange = ConvertToDouble(record.DUTRange);

            ExtractUnitInfo(record.SystemAccuracyUnit, out unit, out format);
            item.nSystemAccuracyUnitUID = GetOrCreateUnitUID(unit, format);
            item.nSystemAccuracyFormatUID = GetFormatUID(record.SystemAccuracy);
            item.nSystemAccuracy = ConvertToDouble(record.SystemAccuracy);

            // Text fields are copied as strings. PointPassFail goes to cPointPassFailStatus, and
            // PointStatusFlags is stored as text, not converted.
            item.cPointLabel = record.PointLabel;
            item.cPointStatusFlags = record.PointStatusFlags;
            item.cPointPassFailStatus = record.PointPassFail;
            item.cPointDescription = record.PointDescription;
            item.cRemarks = record.Remarks;
            item.cOverrideRemarks = record.OverrideRemarks;
            item.cDesignation = record.Designation;
            item.cTagId = record.TagId;
            // SetTime is a bare number with no unit lookup.
            item.nSetTime = ConvertToDouble(record.SetTime);
            item.cCondition = record.Condition;
            // Claim is the only value in this method converted with ConvertToDecimal rather than
            // ConvertToDouble.
            item.nClaim = ConvertToDecimal(record.Claim);
            // Five flags go through ConvertBoolToInt into integer columns; DUTIsFixed maps to
            // lUUTIsFixed.
            item.lAccredited = ConvertBoolToInt(record.Accredited);
            item.lPrinted = ConvertBoolToInt(record.Printed);
            item.lUUTIsFixed = ConvertBoolToInt(record.DUTIsFixed);
            item.lOverride = ConvertBoolToInt(record.Override);
            item.lHeader = ConvertBoolToInt(record.Header);

            item.tUpdateTime = DateTime.UtcNow;
            item.nUpdateUserUID = updateUserUID;

            points.Add(item);
          }
          catch (Exception ex)
          {
            ok = false;
            LogException(ex, "UpdateWorkOrderFullResults - Points");
          }
          finally
          {
            StorageLogger.Log("UpdateWorkOrderFullResults - Points: " + detailSW.ElapsedMilliseconds.ToString() + "ms", LogVerbosity.Verbose);
          }
        }

      }


      // The posts run in a fixed order. One try block covers all of them, so the first post that
      // throws skips every later table, while tables already posted stay saved. This catch logs
      // the exception, so the failure is recorded.
      try
      {
        // Empty lists are skipped. A table that no record marked dirty, or whose sections all
        // failed, gets no post.
        if (pointStatistics.Any())
        {
          // Make sure the UI stays responsive and events (like ESC) get handled
          EventProcessing.WpfDoEvents();

          detailSW.Restart();

          // The whole list is serialized by Newtonsoft.Json into one JSON array and sent in a
          // single call with the table name. For example, 40 queued statistics rows go out as one
          // array of 40 objects.
          PostUpdatedRecords(string.Empty, "PointStatistics", Newtonsoft.Json.JsonConvert.SerializeObject(pointStatistics));
          // The logged time covers serialization and the post together, since the stopwatch was
          // restarted just before both.
          StorageLogger.Log("UpdateWorkOrderFullResults - PointStatistics update: " + detailSW.ElapsedMilliseconds.ToString() + "ms", LogVerbosity.Verbose);
        }
        if (pointTolerances.Any())
        {
          // Make sure the UI stays responsive and events (like ESC) get handled
          EventProcessing.WpfDoEvents();

          detailSW.Restart();

          PostUpdatedRecords(string.Empty, "PointTolerances", Newtonsoft.Json.JsonConvert.SerializeObject(pointTolerances));
          StorageLogger.Log("UpdateWorkOrderFullResults - PointTolerances update: " + detailSW.ElapsedMilliseconds.ToString() + "ms", LogVerbosity.Verbose);
        }
        if (pointUncertainties.Any())
        {
          // Make sure the UI stays responsive and events (like ESC) get handled
          EventProcessing.WpfDoEvents();

          detailSW.Restart();

          PostUpdatedRecords(string.Empty, "PointUncertainties", Newtonsoft.Json.JsonConvert.SerializeObject(pointUncertainties));
          StorageLogger.Log("UpdateWorkOrderFullResults - PointUncertainties update: " + detailSW.ElapsedMilliseconds.ToString() + "ms", LogVerbosity.Verbose);
        }
        // The extended tables are posted after the three core result tables and before Points.
        if (pointExNumerics.Any())
        {
          // Make sure the UI stays responsive and events (like ESC) get handled
          EventProcessing.WpfDoEvents();

          detailSW.Restart();

          PostUpdatedRecords(string.Empty, "PointExNumerics", Newtonsoft.Json.JsonConvert.SerializeObject(pointExNumerics));
          StorageLogger.Log("UpdateWorkOrderFullResults - PointExNumerics update: " + detailSW.ElapsedMilliseconds.ToString() + "ms", LogVerbosity.Verbose);
        }
        if (pointExLogicals.Any())
        {
          // Make sure the UI stays responsive and events (like ESC) get handled
          EventProcessing.WpfDoEvents();

          detailSW.Restart();

          PostUpdatedRecords(string.Empty, "PointExLogicals", Newtonsoft.Json.JsonConvert.SerializeObject(pointExLogicals));
          StorageLogger.Log("UpdateWorkOrderFullResults - PointExLogicals update: " + detailSW.ElapsedMilliseconds.ToString() + "ms", LogVerbosity.Verbose);
        }
        if (pointExStrings.Any())
        {
          // Make sure the UI stays responsive and events (like ESC) get handled
          EventProcessing.WpfDoEvents();

          detailSW.Restart();

          PostUpdatedRecords(string.Empty, "PointExStrings", Newtonsoft.Json.JsonConvert.SerializeObject(pointExStrings));
          StorageLogger.Log("UpdateWorkOrderFullResults - PointExStrings update: " + detailSW.ElapsedMilliseconds.ToString() + "ms", LogVerbosity.Verbose);
        }
        if (points.Any())
        {
          // Make sure the UI stays responsive and events (like ESC) get handled
          EventProcessing.WpfDoEvents();

          detailSW.Restart();

          // Points is posted last, so a failure in any earlier post leaves all queued point rows
          // unsent even though their mapping succeeded.
          PostUpdatedRecords(string.Empty, "Points", Newtonsoft.Json.JsonConvert.SerializeObject(points));
          StorageLogger.Log("UpdateWorkOrderFullResults - Points update: " + detailSW.ElapsedMilliseconds.ToString() + "ms", LogVerbosity.Verbose);
        }
      }
      catch (Exception ex)
      {
        // The failure is reported through the return value and the exception is logged.
        ok = false;
        // The lists are neither retried nor returned, so the caller learns only that something
        // failed, not which rows or tables.
        LogException(ex, "UpdateWorkOrderFullResults - batch update (later tables not posted)");
      }

      // Logged whether or not anything failed, covering both phases from the first stopwatch
      // start.
      StorageLogger.Log("UpdateWorkOrderFullResults - Total: " + stopwatch.ElapsedMilliseconds.ToString() + "ms", LogVerbosity.Verbose);

      // A false result can sit beside tables that were already posted. Calling again with the same
      // records reloads each dirty row and maps and posts it again.
      return ok;
    }

  }
}
