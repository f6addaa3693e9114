/*
 * Turns stored calibration records and query rows into transfer objects and summaries. Every
 * method is static, reads only its arguments, and builds and returns new objects. ToTestDataDto
 * gives each of the nine parts of every ConResultToPoint to a private per-entity copier and
 * gathers the results in one TestDataDto. ToWorkOrderSummaryList folds rows into one summary per
 * result group. The other public methods map rows one-to-one, and two of them also sort by
 * ordinal. The full-result and reading mappings flatten values into strings, while the copiers
 * keep typed fields and pass only format UIDs through PreventEmptyFormatUID.
 */
using Selmetra.Calibration.DataTransfer;
using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Helpers;
using RaldeNor;
using Metcal.Storage;
using System;
using System.Collections.Generic;
using System.Linq;


namespace MetConnect.Storage
{
    /// <summary>
    /// A static extension class, so callers write rows.ToWorkOrderSummaryList() on the list itself.
    /// It holds no fields, so one call never sees values left over from another. The private
    /// extensions ToConfiguredInstrument, ToWorkOrderFullResult and ToWorkOrderResultPointReading
    /// can only be used inside this class. The per-entity copiers are plain static helpers, and
    /// only ToTestDataDto reaches them.
    /// </summary>
    public static class MetConnectExtensionFunctions
    {
        /// <summary>
        /// Builds one PointExtendedDto per ConResultToPoint, in list order. Each part of a point is
        /// converted by a helper that dereferences its argument. A null Point, PointStatistic,
        /// PointTolerance, PointUncertainty, PointExLogical, PointExNumeric or PointExString, or a
        /// null readings or image-url list, throws NullReferenceException and aborts the whole
        /// conversion. An empty list gives a TestDataDto with no points added.
        /// </summary>
        public static TestDataDto ToTestDataDto(this List<ConResultToPoint> results)
        {
            // Created before the loop, so an empty input still returns a TestDataDto rather than
            // null. If any point throws, this object is abandoned and the exception reaches the
            // caller, who never sees a partly filled result.
            var testDate = new TestDataDto();

            // Iterates the caller's list directly, so a null list throws NullReferenceException
            // here before any point is built. Changing the list elsewhere during the loop makes
            // the List<T> enumerator throw InvalidOperationException. There is no deduplication:
            // the same ConResultToPoint listed twice yields two identical PointExtendedDto
            // entries.
            foreach (var point in results)
            {
                // Initializer expressions run top to bottom, so Point is converted first and the
                // image urls last, and the first helper that meets a null stops the rest. Nothing
                // checks that the nPointUID values of the parts agree with one another, so
                // mismatched parts pass through as they are. Readings and image urls keep their
                // stored order here, unlike ToWorkOrderResultPointReadings, which sorts by
                // ordinal.
                var extendedPointDto = new PointExtendedDto
                {
                    Point = ToPointDto(point.Point),
                    PointStatistic = ToPointStatisticDto(point.PointStatistic),
                    PointTolerance = ToPointToleranceDto(point.PointTolerance),
                    PointUncertainty = ToPointUncertaintyDto(point.PointUncertainty),
                    PointExLogical = ToPointExLogicalDto(point.PointExLogical),
                    PointExNumeric = ToPointExNumericDto(point.PointExNumeric),
                    PointExString = ToPointExStringDto(point.PointExString),
                    PointReadings = ToPointReadingDtoList(point.PointReadings),
                    PointReadingImageUrls = ToPointReadingImageUrlDtoList(point.PointReadingImageUrls)
                };
                // Points are appended to the Points collection created with TestDataDto, so that
                // collection must already exist.
                testDate.Points.Add(extendedPointDto);
            }

            // For results [a, b, c], the Points collection gets a, b and c appended in that order,
            // after whatever it held when TestDataDto was constructed.
            return testDate;
        }

        /// <summary>
        /// Projects each interval row one-to-one, in input order. A null list throws
        /// ArgumentNullException from Select, and an empty list gives an empty result.
        /// </summary>
        public static List<AssetIntervalInfo> ToAssetIntervalInfo(this List<GetAssetIntervals_Result> list)
        {
            // ToList forces the deferred Select at once, so an exception from any row surfaces
            // inside this call and not later, when the caller enumerates. A null element reaches
            // ToConfiguredInstrument as a null receiver, which an extension method allows, and
            // then throws NullReferenceException on its first field read. The returned list is
            // new, and the input list is left unchanged.
            return list.Select(x => x.ToConfiguredInstrument()).ToList();
        }

        /// <summary>
        /// Copies the asset number, asset id, interval and interval unit straight across, with no
        /// trimming or conversion.
        /// </summary>
        private static AssetIntervalInfo ToConfiguredInstrument(this GetAssetIntervals_Result ci)
        {
            // Because this is an extension method, a null ci is not rejected at the call and fails
            // only when cBarcode is read. Values are assigned as they are, so a null or padded
            // cBarcode reaches AssetNumber unchanged, unlike the trimmed text of the full-result
            // mapping. Two rows with the same cBarcode give two entries.
            return new AssetIntervalInfo
            {
                AssetNumber = ci.cBarcode,
                AssetUID = ci.nAssetUID,
                Interval = ci.cInterval,
                IntervalUnits = ci.cIntervalUOM,
            };
        }

        /// <summary>
        /// Builds one WorkOrderSummary per distinct cResultGroupId, with one result summary per row
        /// of that group.
        /// </summary>
        public static List<WorkOrderSummary> ToWorkOrderSummaryList(this List<GetWorkOrderSummary_Result> list)
        {
            // Groups come out in the order each cResultGroupId first appears in the input list, so
            // the summaries follow the caller's row order, not the group id. An empty input yields
            // an empty list. A null cResultGroupId forms its own group, and that group then fails
            // on the Guid constructor below.
            var wosgroups = list.GroupBy(x => x.cResultGroupId).ToList();
            // Filled in group order, one entry per distinct result-group id. Example: rows whose
            // ids are A, B, A form group A with two rows and then group B with one row, so the
            // list ends with two summaries and A comes first.
            List<WorkOrderSummary> wosl = new List<WorkOrderSummary>();
                        
            // Each group is finished, summary and section entries, before the next starts, but an
            // exception in a later group still leaves the caller with nothing. GroupStartDateTime
            // goes through ToLocalTime, so it depends on the time zone of the host, and a null
            // time stays null. LaunchedFromCalStudio is false for null or 0 and true for any other
            // value, such as 1 or 2. new Guid throws FormatException for text that is not a valid
            // Guid, and that aborts the whole list.
            foreach (var wosg in wosgroups)
            {
                // Sections within a run are ordered by cProcedureSectionOrdinal. OrderBy is
                // stable, so sections with equal ordinals keep their input order. The first row
                // after sorting supplies every run-level field, so those fields come from the
                // lowest-ordinal section.
                var wosgr_sorted = wosg.OrderBy(g => g.cProcedureSectionOrdinal).ToList();
                // A GroupBy group always has at least one element, so this is never null here. The
                // run-level fields read from it below assume that.
                var wosgr_first = wosgr_sorted.FirstOrDefault();

                // All run-level values come from one row. If the rows of a run disagree on asset,
                // work order or procedure, the other rows' values are dropped silently.
                WorkOrderSummary wos = new WorkOrderSummary
                {
                    AssetNumber = wosgr_first.cAssetNumber,
                    AssetKey = wosgr_first.nAssetUID,
                    WorkOrderKey = wosgr_first.nWorkOrderUID,
                    GroupStartDateTime = wosgr_first.tWorkOrderResultDateTime?.ToLocalTime(),
                    WorkOrderNumber = wosgr_first.cWorkOrderNumber,
                    ProcedureName = wosgr_first.cProcedureName,
                    ResultGroupKey = new Guid(wosgr_first.cResultGroupId),
                    LaunchedFromCalStudio = wosgr_first.lLaunchedFromCalStudio != null && wosgr_first.lLaunchedFromCalStudio != 0
                };

                // One result summary is added per input row in the run, in section order.
                // Duplicate rows therefore give duplicate summaries. The list is built on
                // wos.ResultSummaries, which must already be non-null when the object is created.
                foreach (var wosgr in wosgr_sorted)
                {
                    // These three section-level values are the only ones taken from every row, not
                    // just from the first sorted row. They are copied raw, without trimming or
                    // conversion, so WorkOrderResultPassFail keeps whatever text and padding the
                    // row carries.
                    WorkOrderResultSummary wrs = new WorkOrderResultSummary
                    {
                        WorkOrderResultPassFail = wosgr.cWorkOrderResultPassFail,
                        WorkOrderResultSection = wosgr.cWorkOrderResultSection,                        
                        WorkOrderResultUID = wosgr.nWorkOrderResultUID
                    };

                    // Example: a group whose rows have section ordinals 2, 1, 2 adds three
                    // entries. The ordinal-1 row comes first, then the two ordinal-2 rows in their
                    // input order.
                    wos.ResultSummaries.Add(wrs);
                }
                
                // The summary is appended only after all its section entries are attached, so each
                // entry in wosl is complete when it is added.
                wosl.Add(wos);
            }

            // Each returned summary has had at least one result summary added, because every group
            // holds at least one row.
            return wosl;
        }

        /// <summary>
        /// Every row gets the same resultGuid, whatever result the row came from. Rows are then
        /// sorted by PointOrdinal. OrderBy is a stable sort, so rows with equal ordinals keep their
        /// input order. Null ordinals sort before all others.
        /// </summary>
        public static List<WorkOrderFullResults> ToWorkOrderFullResults(this List<udf_GetMETCAL_Results_FullData_Result> list, Guid resultGuid)
        {
            // Select converts every row first, and the sort then uses PointOrdinal, which is
            // nPointOrdinal copied unchanged, so the order matches sorting the raw rows. Example:
            // ordinals 3, 1, null, 1 come back as null, the first 1, the second 1, then 3. A null
            // list throws ArgumentNullException from Select.
            return list.Select(x => x.ToWorkOrderFullResult(resultGuid)).OrderBy(l => l.PointOrdinal).ToList();
        }

        /// <summary>
        /// Flattens one full-data row into a WorkOrderFullResults. Text fields are trimmed. Numeric
        /// fields become strings. Flag fields become booleans. Each value-with-unit string is split
        /// into a value part and a unit part. resultGuid is stored as WorkOrderResultUID instead of
        /// any id on the row.
        /// </summary>
        private static WorkOrderFullResults ToWorkOrderFullResult(this udf_GetMETCAL_Results_FullData_Result p, Guid resultGuid)
        {
            // Text columns use ?.Trim(): null stays null, a padded value such as "  A1  " becomes
            // "A1", and a blank one becomes an empty string. Numeric columns use ?.ToString() with
            // the current culture, so a null stays null instead of becoming empty text. Each
            // value-with-unit column goes separately to RemoveUnit and to ParseUnit, so every such
            // string is processed twice. Field001 to Field030, lField001 to lField003 and
            // cField001 to cField014 are tied to named properties only by position, so renumbering
            // a column moves its data into a different property.
            var pfd = new WorkOrderFullResults()
            {
                WorkOrderResultUID = resultGuid,
                PointUID = p.nPointUID,
                PointOrdinal = p.nPointOrdinal,
                
                PointDateTime = p.tPointDateTime?.ToLocalTime(),
                PointLabel = p.cPointLabel?.Trim(),
                PointStatusFlags = p.cPointStatusFlags?.Trim(),
                PointPassFail = p.cPointPassFailStatus?.Trim(),
                FSC = p.cFunctionSelectCode?.Trim(),
                PointDescription = p.cPointDescription?.Trim(),
                Remarks = p.cRemarks?.Trim(),
                OverrideRemarks = p.cOverrideRemarks?.Trim(),
                Designation = p.cDesignation?.Trim(),
                TagId = p.cTagId?.Trim(),
                SetTime = p.nSetTime?.ToString(),
                Condition = p.cCondition?.Trim(),
                Claim = p.nClaim?.ToString(),

                Accredited = Convert.ToBoolean(p.lAccredited),
                Printed = Convert.ToBoolean(p.lPrinted),
                DUTIsFixed = Convert.ToBoolean(p.lUUTIsFixed),
                Override = Convert.ToBoolean(p.lOverride),
                Header = Convert.ToBoolean(p.lHeader),

                DUT = UnitHelper.RemoveUnit(p.UUT),
                DUTUnit = UnitHelper.ParseUnit(p.UUT),
                Reference = UnitHelper.RemoveUnit(p.Reference),
                ReferenceUnit = UnitHelper.ParseUnit(p.Reference),
                CardinalPoint = UnitHelper.RemoveUnit(p.CardinalPoint),
                CardinalPointUnit = UnitHelper.ParseUnit(p.CardinalPoint),
                Correction = UnitHelper.RemoveUnit(p.Correction),
                CorrectionUnit = UnitHelper.ParseUnit(p.Correction),
                DUTRange = UnitHelper.RemoveUnit(p.UUTRange),
                DUTRangeUnit = UnitHelper.ParseUnit(p.UUTRange),
                SystemAccuracy = UnitHelper.RemoveUnit(p.SystemAccuracy),
                SystemAccuracyUnit = UnitHelper.ParseUnit(p.SystemAccuracy),
                AmDepth = UnitHelper.RemoveUnit(p.Field001),
                AmDepthUnit = UnitHelper.ParseUnit(p.Field001),
                Ampl1 = UnitHelper.RemoveUnit(p.Field002),
                Ampl1Unit = UnitHelper.ParseUnit(p.Field002),
                Ampl2 = UnitHelper.RemoveUnit(p.Field003),
                Ampl2Unit = UnitHelper.ParseUnit(p.Field003),
                CorrectionUncertainty = UnitHelper.RemoveUnit(p.Field004),
                CorrectionUncertaintyUnit = UnitHelper.ParseUnit(p.Field004),
                DcOffset = UnitHelper.RemoveUnit(p.Field005),
                DcOffsetUnit = UnitHelper.ParseUnit(p.Field005),
                Deviation = UnitHelper.RemoveUnit(p.Field006),
                DeviationUnit = UnitHelper.ParseUnit(p.Field006),
                DutyCycle = UnitHelper.RemoveUnit(p.Field007),
                DutyCycleUnit = UnitHelper.ParseUnit(p.Field007),
                ExpectedValue = UnitHelper.RemoveUnit(p.Field008),
                ExpectedValueUnit = UnitHelper.ParseUnit(p.Field008),
                Fall = UnitHelper.RemoveUnit(p.Field009),
                FallUnit = UnitHelper.ParseUnit(p.Field009),
                FixedQuantity = UnitHelper.RemoveUnit(p.Field010),
                FixedQuantityUnit = UnitHelper.ParseUnit(p.Field010),
                FmDev = UnitHelper.RemoveUnit(p.Field011),
                FmDevUnit = UnitHelper.ParseUnit(p.Field011),
                Freq1 = UnitHelper.RemoveUnit(p.Field012),
                Freq1Unit = UnitHelper.ParseUnit(p.Field012),
                Freq2 = UnitHelper.RemoveUnit(p.Field013),
                Freq2Unit = UnitHelper.ParseUnit(p.Field013),
                IImped = UnitHelper.RemoveUnit(p.Field014),
                IImpedUnit = UnitHelper.ParseUnit(p.Field014),
                Nominal = UnitHelper.RemoveUnit(p.Field015),
                NominalUnit = UnitHelper.ParseUnit(p.Field015),
                OImped1 = UnitHelper.RemoveUnit(p.Field016),
                OImped1Unit = UnitHelper.ParseUnit(p.Field016),
                OImped2 = UnitHelper.RemoveUnit(p.Field017),
                OImped2Unit = UnitHelper.ParseUnit(p.Field017),
                Per1 = UnitHelper.RemoveUnit(p.Field018),
                Per1Unit = UnitHelper.ParseUnit(p.Field018),
                Per2 = UnitHelper.RemoveUnit(p.Field019),
                Per2Unit = UnitHelper.ParseUnit(p.Field019),
                Phase = UnitHelper.RemoveUnit(p.Field020),
                PhaseUnit = UnitHelper.ParseUnit(p.Field020),
                PhaseDev = UnitHelper.RemoveUnit(p.Field021),
                PhaseDevUnit = UnitHelper.ParseUnit(p.Field021),
                Power = UnitHelper.RemoveUnit(p.Field022),
                PowerUnit = UnitHelper.ParseUnit(p.Field022),
                PulseWidth = UnitHelper.RemoveUnit(p.Field023),
                PulseWidthUnit = UnitHelper.ParseUnit(p.Field023),
                Rise = UnitHelper.RemoveUnit(p.Field024),
                RiseUnit = UnitHelper.ParseUnit(p.Field024),
                RtdNomRes = UnitHelper.RemoveUnit(p.Field025),
                RtdNomResUnit = UnitHelper.ParseUnit(p.Field025),
                TriggerSkew = UnitHelper.RemoveUnit(p.Field026),
                TriggerSkewUnit = UnitHelper.ParseUnit(p.Field026),
                DUTInd = UnitHelper.RemoveUnit(p.Field027),
                DUTIndUnit = UnitHelper.ParseUnit(p.Field027),
                DUTResolution = UnitHelper.RemoveUnit(p.Field028),
                DUTResolutionUnit = UnitHelper.ParseUnit(p.Field028),
                VariableQuantity = UnitHelper.RemoveUnit(p.Field029),
                VariableQuantityUnit = UnitHelper.ParseUnit(p.Field029),
                TUR = UnitHelper.RemoveUnit(p.Field030),
                GuardbandLowerLimit = UnitHelper.RemoveUnit(p.GuardBandLower),
                GuardbandLowerLimitUnit = UnitHelper.ParseUnit(p.GuardBandLower),
                GuardbandUpperLimit = UnitHelper.RemoveUnit(p.GuardBandUpper),
                GuardbandUpperLimitUnit = UnitHelper.ParseUnit(p.GuardBandUpper),
                Uncertainty = UnitHelper.RemoveUnit(p.Uncertainty),
                UncertaintyUnit = UnitHelper.ParseUnit(p.Uncertainty),
                ExpandedUncertainty = UnitHelper.RemoveUnit(p.UncertaintyExpanded),
                ExpandedUncertaintyUnit = UnitHelper.ParseUnit(p.UncertaintyExpanded),
                DominantUncertainty = UnitHelper.RemoveUnit(p.UncertaintyDominant),
                DominantUncertaintyUnit = UnitHelper.ParseUnit(p.UncertaintyDominant),
                StandardUncertainty = UnitHelper.RemoveUnit(p.UncertaintyStandard),
                StandardUncertaintyUnit = UnitHelper.ParseUnit(p.UncertaintyStandard),
                LowerLimit = UnitHelper.RemoveUnit(p.LOWER_LIMIT),
                LowerLimitUnit = UnitHelper.ParseUnit(p.LOWER_LIMIT),
                UpperLimit = UnitHelper.RemoveUnit(p.UPPER_LIMIT),
                UpperLimitUnit = UnitHelper.ParseUnit(p.UPPER_LIMIT),
                UncertaintyParameter1 = UnitHelper.RemoveUnit(p.UncertaintyParameter1),
                UncertaintyParameter1Unit = UnitHelper.ParseUnit(p.UncertaintyParameter1),
                UncertaintyParameter2 = UnitHelper.RemoveUnit(p.UncertaintyParameter2),
                UncertaintyParameter2Unit = UnitHelper.ParseUnit(p.UncertaintyParameter2),
                UncertaintyParameter3 = UnitHelper.RemoveUnit(p.UncertaintyParameter3),
                UncertaintyParameter3Unit = UnitHelper.ParseUnit(p.UncertaintyParameter3),
                UncertaintyParameter4 = UnitHelper.RemoveUnit(p.UncertaintyParameter4),
                UncertaintyParameter4Unit = UnitHelper.ParseUnit(p.UncertaintyParameter4),
                UncertaintyParameter5 = UnitHelper.RemoveUnit(p.UncertaintyParameter5),
                UncertaintyParameter5Unit = UnitHelper.ParseUnit(p.UncertaintyParameter5),
                UncertaintyParameter6 = UnitHelper.RemoveUnit(p.UncertaintyParameter6),
                UncertaintyParameter6Unit = UnitHelper.ParseUnit(p.UncertaintyParameter6),
                UncertaintyParameter7 = UnitHelper.RemoveUnit(p.UncertaintyParameter7),
                UncertaintyParameter7Unit = UnitHelper.ParseUnit(p.UncertaintyParameter7),
                UncertaintyParameter8 = UnitHelper.RemoveUnit(p.UncertaintyParameter8),
                UncertaintyParameter8Unit = UnitHelper.ParseUnit(p.UncertaintyParameter8),
                UncertaintyParameter9 = UnitHelper.RemoveUnit(p.UncertaintyParameter9),
                UncertaintyParameter9Unit = UnitHelper.ParseUnit(p.UncertaintyParameter9),
                UncertaintyParameter10 = UnitHelper.RemoveUnit(p.UncertaintyParameter10),
                UncertaintyParameter10Unit = UnitHelper.ParseUnit(p.UncertaintyParameter10),
                Modifier1 = UnitHelper.RemoveUnit(p.Modifier1),
                Modifier1Unit = UnitHelper.ParseUnit(p.Modifier1),
                Modifier2 = UnitHelper.RemoveUnit(p.Modifier2),
                Modifier2Unit = UnitHelper.ParseUnit(p.Modifier2),
                S1 = UnitHelper.RemoveUnit(p.S1),
                S1Unit = UnitHelper.ParseUnit(p.S1),
                S2 = UnitHelper.RemoveUnit(p.S2),
                S2Unit = UnitHelper.ParseUnit(p.S2),
                Tolerance = UnitHelper.RemoveUnit(p.Tolerance),
                ToleranceUnit = UnitHelper.ParseUnit(p.Tolerance),
                TolerancePositive = UnitHelper.RemoveUnit(p.TolerancePositive),
                TolerancePositiveUnit = UnitHelper.ParseUnit(p.TolerancePositive),
                ToleranceNegative = UnitHelper.RemoveUnit(p.ToleranceNegative),
                ToleranceNegativeUnit = UnitHelper.ParseUnit(p.ToleranceNegative),
                ReferenceTolerance = UnitHelper.RemoveUnit(p.ReferenceTolerance),
                ReferenceToleranceUnit = UnitHelper.ParseUnit(p.ReferenceTolerance),
                Error = UnitHelper.RemoveUnit(p.Error),
                ErrorUnit = UnitHelper.ParseUnit(p.Error),
                ToleranceError = UnitHelper.RemoveUnit(p.ToleranceError),
                ToleranceErrorUnit = UnitHelper.ParseUnit(p.ToleranceError),
                ReadingErrorPercent = UnitHelper.RemoveUnit(p.ReadingErrorPercent),
                ReadingErrorPercentUnit = UnitHelper.ParseUnit(p.ReadingErrorPercent),
                ReadingErrorReferencePercent = UnitHelper.RemoveUnit(p.ReadingErrorReferencePercent),
                ReadingErrorReferencePercentUnit = UnitHelper.ParseUnit(p.ReadingErrorReferencePercent),
                FullScaleErrorPercent = UnitHelper.RemoveUnit(p.FullScaleErrorPercent),
                FullScaleErrorPercentUnit = UnitHelper.ParseUnit(p.FullScaleErrorPercent),
                FullScaleErrorReferencePercent = UnitHelper.RemoveUnit(p.FullScaleErrorReferencePercent),
                FullScaleErrorReferencePercentUnit = UnitHelper.ParseUnit(p.FullScaleErrorReferencePercent),
                SetErrorPercent = UnitHelper.RemoveUnit(p.SetErrorPercent),
                SetErrorPercentUnit = UnitHelper.ParseUnit(p.SetErrorPercent),
                SetFullScaleErrorPercent = UnitHelper.RemoveUnit(p.SetFullScaleErrorPercent),
                SetFullScaleErrorPercentUnit = UnitHelper.ParseUnit(p.SetFullScaleErrorPercent),
                ToleranceErrorPercent = UnitHelper.RemoveUnit(p.ToleranceErrorPercent),
                ToleranceErrorPercentUnit = UnitHelper.ParseUnit(p.ToleranceErrorPercent),
                MinimumDUT = UnitHelper.RemoveUnit(p.MinimumUUT),
                MinimumDUTUnit = UnitHelper.ParseUnit(p.MinimumUUT),
                MaximumDUT = UnitHelper.RemoveUnit(p.MaximumUUT),
                MaximumDUTUnit = UnitHelper.ParseUnit(p.MaximumUUT),
                MinimumReference = UnitHelper.RemoveUnit(p.MinimumReference),
                MinimumReferenceUnit = UnitHelper.ParseUnit(p.MinimumReference),
                MaximumReference = UnitHelper.RemoveUnit(p.MaximumReference),
                MaximumReferenceUnit = UnitHelper.ParseUnit(p.MaximumReference),
                DUTStandardDeviation = UnitHelper.RemoveUnit(p.UUTStandardDeviation),
                DUTStandardDeviationUnit = UnitHelper.ParseUnit(p.UUTStandardDeviation),
                DUTRawStandardDeviation = UnitHelper.RemoveUnit(p.UUTRawStandardDeviation),
                DUTRawStandardDeviationUnit = UnitHelper.ParseUnit(p.UUTRawStandardDeviation),
                ReferenceStandardDeviation = UnitHelper.RemoveUnit(p.ReferenceStandardDeviation),
                ReferenceStandardDeviationUnit = UnitHelper.ParseUnit(p.ReferenceStandardDeviation),
                Reference2StandardDeviation = UnitHelper.RemoveUnit(p.Reference2StandardDeviation),
                Reference2StandardDeviationUnit = UnitHelper.ParseUnit(p.Reference2StandardDeviation),
                ReferenceRawStandardDeviation = UnitHelper.RemoveUnit(p.ReferenceRawStandardDeviation),
                ReferenceRawStandardDeviationUnit = UnitHelper.ParseUnit(p.ReferenceRawStandardDeviation),
                ReferenceRaw2StandardDeviation = UnitHelper.RemoveUnit(p.ReferenceRaw2StandardDeviation),
                ReferenceRaw2StandardDeviationUnit = UnitHelper.ParseUnit(p.ReferenceRaw2StandardDeviation),
                SampleRate = UnitHelper.RemoveUnit(p.SampleRate),
                SampleRateUnit = UnitHelper.ParseUnit(p.SampleRate),
                GuardbandMethod = p.cGuardBandMethod?.Trim(),
                UncertaintyMethod = p.cUncertaintyMethod?.Trim(),
                CoverageFactor = p.nCoverageFactor?.ToString(),
                SystemCoverageFactor = p.nSystemCoverageFactor?.ToString(),
                ConfidenceLevel = p.nConfidenceLevel?.ToString(),
                StudentsT = p.cStudentsT?.Trim(),
                Sensitivity1 = p.cSensitivity1?.Trim(),
                Sensitivity2 = p.cSensitivity2?.Trim(),
                Sensitivity3 = p.cSensitivity3?.Trim(),
                Sensitivity4 = p.cSensitivity4?.Trim(),
                Sensitivity5 = p.cSensitivity5?.Trim(),
                Sensitivity6 = p.cSensitivity6?.Trim(),
                Sensitivity7 = p.cSensitivity7?.Trim(),
                Sensitivity8 = p.cSensitivity8?.Trim(),
                Sensitivity9 = p.cSensitivity9?.Trim(),
                Sensitivity10 = p.cSensitivity10?.Trim(),
                DegreesOfFreedom1 = p.cDegreesOfFreedom1?.Trim(),
                DegreesOfFreedom2 = p.cDegreesOfFreedom2?.Trim(),
                DegreesOfFreedom3 = p.cDegreesOfFreedom3?.Trim(),
                DegreesOfFreedom4 = p.cDegreesOfFreedom4?.Trim(),
                DegreesOfFreedom5 = p.cDegreesOfFreedom5?.Trim(),
                DegreesOfFreedom6 = p.cDegreesOfFreedom6?.Trim(),
                DegreesOfFreedom7 = p.cDegreesOfFreedom7?.Trim(),
                DegreesOfFreedom8 = p.cDegreesOfFreedom8?.Trim(),
                DegreesOfFreedom9 = p.cDegreesOfFreedom9?.Trim(),
                DegreesOfFreedom10 = p.cDegreesOfFreedom10?.Trim(),
                EquilibrationParameters = p.cEquilibrationParameters?.Trim(),
                StudentsTFlag = Convert.ToBoolean(p.lStudentsT ?? 0),
                DominantFlag = Convert.ToBoolean(p.lDominant ?? 0),
                WelchSatterthwaiteFlag = Convert.ToBoolean(p.lWelchSatterthwaite ?? 0),
                CorrectionFlag = Convert.ToBoolean(p.lField001),
                MeasurementFlag = Convert.ToBoolean(p.lField002),
                WsFlag = Convert.ToBoolean(p.lField003),
                ToleranceReference = p.cToleranceReference,
                DegFree = p.cField001?.Trim(),
                Dpf = p.cField002?.Trim(),
                DpfPolarity = p.cField003?.Trim(),
                ModSource = p.cField004?.Trim(),
                Polarity = p.cField005?.Trim(),
                RtdType = p.cField006?.Trim(),
                Sense = p.cField007?.Trim(),
                TcType = p.cField008?.Trim(),
                TestStep = p.cField009?.Trim(),
                TestStep2 = p.cField010?.Trim(),
                sTur = p.cField011?.Trim(),
                Video = p.cField012?.Trim(),
                Wave1 = p.cField013?.Trim(),
                Wave2 = p.cField014?.Trim(),
                NumberOfSamplesReference = p.nNumberOfSamplesReference.HasValue ? p.nNumberOfSamplesReference.Value.ToString() : null,
                NumberOfSamplesDUT = p.nNumberOfSamplesUUT.HasValue ? p.nNumberOfSamplesUUT.Value.ToString() : null,
                NumberOfSamplesDiscarded = p.nNumberOfSamplesDiscarded.HasValue ? p.nNumberOfSamplesDiscarded.Value.ToString() : null,
                ChiSquared = p.nChiSquared?.ToString(),
                Noisy =  Convert.ToBoolean(p.lNoisy ?? 0),
                Reliable = Convert.ToBoolean(p.lReliable ?? 0)                
            };

            // Flags written without ?? 0, such as lAccredited or lField001, go to
            // Convert.ToBoolean as they are. The flags written with ?? 0 (lStudentsT, lDominant,
            // lWelchSatterthwaite, lNoisy, lReliable) turn null into 0 first, so null gives false
            // and 1 gives true. TUR takes only the value part of Field030 and has no unit
            // property. ToleranceReference is the one text column copied without Trim. The three
            // NumberOfSamples values use a HasValue test that gives the same result as
            // ?.ToString().
            return pfd;
        }

        /// <summary>
        /// Readings are converted one-to-one and sorted by ReadingOrdinal. OrderBy is stable, so
        /// equal ordinals keep input order, and null ordinals sort first. An empty list returns an
        /// empty list.
        /// </summary>
        public static List<WorkOrderResultPointReading> ToWorkOrderResultPointReadings(this List<udf_GetPointReadings_Result> list, Guid resultGuid)
        {
            // Rows are converted before sorting, and the key ReadingOrdinal is nReadingOrdinal
            // copied unchanged. Example: readings with ordinals 2, null, 1 come back as null, 1,
            // 2. A null list throws ArgumentNullException from Select, and a null element throws
            // NullReferenceException when ToWorkOrderResultPointReading reads its first field.
            return list.Select(x => x.ToWorkOrderResultPointReading()).OrderBy(l => l.ReadingOrdinal).ToList();
        }

        /// <summary>
        /// The reading value has its unit text stripped from Measurement. ReadingUnit is taken from
        /// the separate cReadingUnit column rather than parsed from Measurement, so the two can
        /// disagree if the stored data does.
        /// </summary>
        private static WorkOrderResultPointReading ToWorkOrderResultPointReading(this udf_GetPointReadings_Result pr)
        {
            // Of these columns, only Measurement goes through UnitHelper, and only through
            // RemoveUnit. Label and image url are copied untrimmed. ReadingDateTime is shifted
            // with ToLocalTime, so it depends on the host time zone, and a null time stays null.
            // ToPointReadingDto copies tReadingDateTime without shifting, so the same reading can
            // show different times on the two paths.
            var wrpr = new WorkOrderResultPointReading()
            {
                Reading = UnitHelper.RemoveUnit(pr.Measurement),
                ReadingUnit = pr.cReadingUnit,
                ReadingDateTime = pr.tReadingDateTime?.ToLocalTime(),
                ReadingLabel = pr.cReadingLabel,
                ReadingOrdinal = pr.nReadingOrdinal,
                PointReadingKey = pr.nPointReadingUID,
                ImageUrl = pr.cImageUrl
            };

            // A null pr throws NullReferenceException at its first field read, because an
            // extension method accepts a null receiver.
            return wrpr;
        }

        /// <summary>
        /// Copies a Point to a PointDto field by field. Only the format UIDs pass through
        /// PreventEmptyFormatUID; unit UIDs and all other fields are copied as they are. A null
        /// point throws NullReferenceException.
        /// </summary>
        private static PointDto ToPointDto(Point point)
        {
            // Unlike ToWorkOrderFullResult, values keep their types here. Numbers such as nUUT and
            // nReference sit beside their unit and format UIDs, text keeps its padding, and
            // tPointDateTime and the audit times are copied without ToLocalTime. Each of the six
            // unit UIDs is copied raw, while its paired format UID goes through
            // PreventEmptyFormatUID, so the two halves of a pair can be handled differently.
            var pointDto = new PointDto
            {
                nPointUID = point.nPointUID,
                nCallSheetResultUID = point.nCallSheetResultUID,
                nManualTemplateRowUID = point.nManualTemplateRowUID,
                nUUTUnitUID = point.nUUTUnitUID,
                nUUTFormatUID = point.nUUTFormatUID.PreventEmptyFormatUID(),
                nReferenceUnitUID = point.nReferenceUnitUID,
                nReferenceFormatUID = point.nReferenceFormatUID.PreventEmptyFormatUID(),
                nCardinalPointUnitUID = point.nCardinalPointUnitUID,
                nCardinalPointFormatUID = point.nCardinalPointFormatUID.PreventEmptyFormatUID(),
                nCorrectionUnitUID = point.nCorrectionUnitUID,
                nCorrectionFormatUID = point.nCorrectionFormatUID.PreventEmptyFormatUID(),
                nUUTRangeUnitUID = point.nUUTRangeUnitUID,
                nUUTRangeFormatUID = point.nUUTRangeFormatUID.PreventEmptyFormatUID(),
                nSystemAccuracyUnitUID = point.nSystemAccuracyUnitUID,
                nSystemAccuracyFormatUID = point.nSystemAccuracyFormatUID.PreventEmptyFormatUID(),
                nTemplateItemUID = point.nTemplateItemUID,
                nPointOrdinal = point.nPointOrdinal,
                tPointDateTime = point.tPointDateTime,
                cPointLabel = point.cPointLabel,
                cPointStatusFlags = point.cPointStatusFlags,
                cPointPassFailStatus = point.cPointPassFailStatus,
                cFunctionSelectCode = point.cFunctionSelectCode,
                nUUT = point.nUUT,
                nReference = point.nReference,
                nCardinalPoint = point.nCardinalPoint,
                nCorrection = point.nCorrection,
                cPointDescription = point.cPointDescription,
                cRemarks = point.cRemarks,
                cOverrideRemarks = point.cOverrideRemarks,
                cDesignation = point.cDesignation,
                cTagId = point.cTagId,
                nUUTRange = point.nUUTRange,
                nSetTime = point.nSetTime,
                cCondition = point.cCondition,
                nSystemAccuracy = point.nSystemAccuracy,
                nClaim = point.nClaim,
                lAccredited = point.lAccredited,
                lPrinted = point.lPrinted,
                lUUTIsFixed = point.lUUTIsFixed,
                lOverride = point.lOverride,
                lHeader = point.lHeader,
                lActive = point.lActive,
                lDeleted = point.lDeleted,
                lApproved = point.lApproved,
                lAdded = point.lAdded,
                nAddFacilityUID = point.nAddFacilityUID,
                nAddUserUID = point.nAddUserUID,
                tAddTime = point.tAddTime,
                nUpdateFacilityUID = point.nUpdateFacilityUID,
                nUpdateUserUID = point.nUpdateUserUID,
                tUpdateTime = point.tUpdateTime,
                tMobileTime = point.tMobileTime,
                tSystemUpdateTime = point.tSystemUpdateTime,
                nImportUID = point.nImportUID
            };

            // Any PointDto property not listed above keeps the value PointDto's own construction
            // gives it, so a new column on Point needs a matching line here before it reaches the
            // DTO.
            return pointDto;
        }

        /// <summary>
        /// Copies a PointStatistic to its DTO. Every format UID passes through
        /// PreventEmptyFormatUID, and everything else is copied unchanged. A null argument throws
        /// NullReferenceException.
        /// </summary>
        private static PointStatisticDto ToPointStatisticDto(PointStatistic pointStatistic)
        {
            // Eleven unit/format pairs: minimum and maximum UUT, minimum and maximum reference,
            // six standard deviations and the sample rate. In each pair the unit UID is copied raw
            // and the format UID goes through PreventEmptyFormatUID. Sample counts and nChiSquared
            // keep their numeric types here, whereas ToWorkOrderFullResult turns the same-named
            // result columns into strings.
            var pointStatisticDto = new PointStatisticDto
            {
                nPointStatisticUID = pointStatistic.nPointStatisticUID,
                nPointUID = pointStatistic.nPointUID,
                nMinimumUUTUnitUID = pointStatistic.nMinimumUUTUnitUID,
                nMinimumUUTFormatUID = pointStatistic.nMinimumUUTFormatUID.PreventEmptyFormatUID(),
                nMaximumUUTUnitUID = pointStatistic.nMaximumUUTUnitUID,
                nMaximumUUTFormatUID = pointStatistic.nMaximumUUTFormatUID.PreventEmptyFormatUID(),
                nMinimumReferenceUnitUID = pointStatistic.nMinimumReferenceUnitUID,
                nMinimumReferenceFormatUID = pointStatistic.nMinimumReferenceFormatUID.PreventEmptyFormatUID(),
                nMaximumReferenceUnitUID = pointStatistic.nMaximumReferenceUnitUID,
                nMaximumReferenceFormatUID = pointStatistic.nMaximumReferenceFormatUID.PreventEmptyFormatUID(),
                nUUTStandardDeviationUnitUID = pointStatistic.nUUTStandardDeviationUnitUID,
                nUUTStandardDeviationFormatUID = pointStatistic.nUUTStandardDeviationFormatUID.PreventEmptyFormatUID(),
                nUUTRawStandardDeviationUnitUID = pointStatistic.nUUTRawStandardDeviationUnitUID,
                nUUTRawStandardDeviationFormatUID = pointStatistic.nUUTRawStandardDeviationFormatUID.PreventEmptyFormatUID(),
                nReferenceStandardDeviationUnitUID = pointStatistic.nReferenceStandardDeviationUnitUID,
                nReferenceStandardDeviationFormatUID = pointStatistic.nReferenceStandardDeviationFormatUID.PreventEmptyFormatUID(),
                nReference2StandardDeviationUnitUID = pointStatistic.nReference2StandardDeviationUnitUID,
                nReference2StandardDeviationFormatUID = pointStatistic.nReference2StandardDeviationFormatUID.PreventEmptyFormatUID(),
                nReferenceRawStandardDeviationUnitUID = pointStatistic.nReferenceRawStandardDeviationUnitUID,
                nReferenceRawStandardDeviationFormatUID = pointStatistic.nReferenceRawStandardDeviationFormatUID.PreventEmptyFormatUID(),
                nReferenceRaw2StandardDeviationUnitUID = pointStatistic.nReferenceRaw2StandardDeviationUnitUID,
                nReferenceRaw2StandardDeviationFormatUID = pointStatistic.nReferenceRaw2StandardDeviationFormatUID.PreventEmptyFormatUID(),
                nSampleRateUnitUID = pointStatistic.nSampleRateUnitUID,
                nSampleRateFormatUID = pointStatistic.nSampleRateFormatUID.PreventEmptyFormatUID(),
                nMinimumUUT = pointStatistic.nMinimumUUT,
                nMaximumUUT = pointStatistic.nMaximumUUT,
                nMinimumReference = pointStatistic.nMinimumReference,
                nMaximumReference = pointStatistic.nMaximumReference,
                nUUTStandardDeviation = pointStatistic.nUUTStandardDeviation,
                nUUTRawStandardDeviation = pointStatistic.nUUTRawStandardDeviation,
                nReferenceStandardDeviation = pointStatistic.nReferenceStandardDeviation,
                nReference2StandardDeviation = pointStatistic.nReference2StandardDeviation,
                nReferenceRawStandardDeviation = pointStatistic.nReferenceRawStandardDeviation,
                nReferenceRaw2StandardDeviation = pointStatistic.nReferenceRaw2StandardDeviation,
                nNumberOfSamplesReference = pointStatistic.nNumberOfSamplesReference,
                nNumberOfSamplesUUT = pointStatistic.nNumberOfSamplesUUT,
                nNumberOfSamplesDiscarded = pointStatistic.nNumberOfSamplesDiscarded,
                nSampleRate = pointStatistic.nSampleRate,
                nChiSquared = pointStatistic.nChiSquared,
                lNoisy = pointStatistic.lNoisy,
                lReliable = pointStatistic.lReliable,
                lActive = pointStatistic.lActive,
                lDeleted = pointStatistic.lDeleted,
                lApproved = pointStatistic.lApproved,
                lAdded = pointStatistic.lAdded,
                nAddFacilityUID = pointStatistic.nAddFacilityUID,
                nAddUserUID = pointStatistic.nAddUserUID,
                tAddTime = pointStatistic.tAddTime,
                nUpdateFacilityUID = pointStatistic.nUpdateFacilityUID,
                nUpdateUserUID = pointStatistic.nUpdateUserUID,
                tUpdateTime = pointStatistic.tUpdateTime,
                tMobileTime = pointStatistic.tMobileTime,
                tSystemUpdateTime = pointStatistic.tSystemUpdateTime,
                nImportUID = pointStatistic.nImportUID
            };

            // Any PointStatisticDto property left out of the initializer keeps the value its
            // type's construction gives it.
            return pointStatisticDto;
        }

        /// <summary>
        /// Copies a PointTolerance to its DTO, with the same PreventEmptyFormatUID rule on each
        /// format UID. A null argument throws NullReferenceException.
        /// </summary>
        private static PointToleranceDto ToPointToleranceDto(PointTolerance pointTolerance)
        {
            // Six unit/format pairs: tolerance, positive tolerance, negative tolerance, reference
            // tolerance, error and tolerance error. The seven percentage values have no unit or
            // format UID of their own and are copied raw. cToleranceReference is copied untrimmed,
            // as in ToWorkOrderFullResult.
            var pointToleranceDto = new PointToleranceDto
            {
                nPointToleranceUID = pointTolerance.nPointToleranceUID,
                nPointUID = pointTolerance.nPointUID,
                nToleranceUnitUID = pointTolerance.nToleranceUnitUID,
                nToleranceFormatUID = pointTolerance.nToleranceFormatUID.PreventEmptyFormatUID(),
                nTolerancePositiveUnitUID = pointTolerance.nTolerancePositiveUnitUID,
                nTolerancePositiveFormatUID = pointTolerance.nTolerancePositiveFormatUID.PreventEmptyFormatUID(),
                nToleranceNegativeUnitUID = pointTolerance.nToleranceNegativeUnitUID,
                nToleranceNegativeFormatUID = pointTolerance.nToleranceNegativeFormatUID.PreventEmptyFormatUID(),
                nReferenceToleranceUnitUID = pointTolerance.nReferenceToleranceUnitUID,
                nReferenceToleranceFormatUID = pointTolerance.nReferenceToleranceFormatUID.PreventEmptyFormatUID(),
                nErrorUnitUID = pointTolerance.nErrorUnitUID,
                nErrorFormatUID = pointTolerance.nErrorFormatUID.PreventEmptyFormatUID(),
                nToleranceErrorUnitUID = pointTolerance.nToleranceErrorUnitUID,
                nToleranceErrorFormatUID = pointTolerance.nToleranceErrorFormatUID.PreventEmptyFormatUID(),
                nTolerance = pointTolerance.nTolerance,
                nTolerancePositive = pointTolerance.nTolerancePositive,
                nToleranceNegative = pointTolerance.nToleranceNegative,
                cToleranceReference = pointTolerance.cToleranceReference,
                nReferenceTolerance = pointTolerance.nReferenceTolerance,
                nReadingErrorPercent = pointTolerance.nReadingErrorPercent,
                nReadingErrorReferencePercent = pointTolerance.nReadingErrorReferencePercent,
                nFullScaleErrorPercent = pointTolerance.nFullScaleErrorPercent,
                nFullScaleErrorReferencePercent = pointTolerance.nFullScaleErrorReferencePercent,
                nSetErrorPercent = pointTolerance.nSetErrorPercent,
                nSetFullScaleErrorPercent = pointTolerance.nSetFullScaleErrorPercent,
                nToleranceErrorPercent = pointTolerance.nToleranceErrorPercent,
                nError = pointTolerance.nError,
                nToleranceError = pointTolerance.nToleranceError,
                lActive = pointTolerance.lActive,
                lDeleted = pointTolerance.lDeleted,
                lApproved = pointTolerance.lApproved,
                lAdded = pointTolerance.lAdded,
                nAddFacilityUID = pointTolerance.nAddFacilityUID,
                nAddUserUID = pointTolerance.nAddUserUID,
                tAddTime = pointTolerance.tAddTime,
                nUpdateFacilityUID = pointTolerance.nUpdateFacilityUID,
                nUpdateUserUID = pointTolerance.nUpdateUserUID,
                tUpdateTime = pointTolerance.tUpdateTime,
                tMobileTime = pointTolerance.tMobileTime,
                tSystemUpdateTime = pointTolerance.tSystemUpdateTime,
                nImportUID = pointTolerance.nImportUID
            };

            // The result becomes PointExtendedDto.PointTolerance, and no field outside the
            // initializer is set on it.
            return pointToleranceDto;
        }

        /// <summary>
        /// Copies a PointUncertainty to its DTO. Each of the unit/format pairs routes only the
        /// format UID through PreventEmptyFormatUID. Text and flag fields are copied without
        /// trimming, unlike the full-result mapping. A null argument throws NullReferenceException.
        /// </summary>
        private static PointUncertaintyDto ToPointUncertaintyDto(PointUncertainty pointUncertainty)
        {
            // Twenty-two unit/format pairs: lower and upper guard band, four uncertainty kinds,
            // lower and upper limit, ten uncertainty parameters, two modifiers, S1 and S2. The
            // flags lStudentsT, lDominant and lWelchSatterthwaite are copied raw, so a null stays
            // null here, whereas ToWorkOrderFullResult turns a null in the same-named result
            // columns into false.
            var pointUncertaintyDto = new PointUncertaintyDto
            {
                nPointUncertaintyUID = pointUncertainty.nPointUncertaintyUID,
                nPointUID = pointUncertainty.nPointUID,
                nGuardBandLowerUnitUID = pointUncertainty.nGuardBandLowerUnitUID,
                nGuardBandLowerFormatUID = pointUncertainty.nGuardBandLowerFormatUID.PreventEmptyFormatUID(),
                nGuardBandUpperUnitUID = pointUncertainty.nGuardBandUpperUnitUID,
                nGuardBandUpperFormatUID = pointUncertainty.nGuardBandUpperFormatUID.PreventEmptyFormatUID(),
                nUncertaintyUnitUID = pointUncertainty.nUncertaintyUnitUID,
                nUncertaintyFormatUID = pointUncertainty.nUncertaintyFormatUID.PreventEmptyFormatUID(),
                nUncertaintyExpandedUnitUID = pointUncertainty.nUncertaintyExpandedUnitUID,
                nUncertaintyExpandedFormatUID = pointUncertainty.nUncertaintyExpandedFormatUID.PreventEmptyFormatUID(),
                nUncertaintyDominantUnitUID = pointUncertainty.nUncertaintyDominantUnitUID,
                nUncertaintyDominantFormatUID = pointUncertainty.nUncertaintyDominantFormatUID.PreventEmptyFormatUID(),
                nUncertaintyStandardUnitUID = pointUncertainty.nUncertaintyStandardUnitUID,
                nUncertaintyStandardFormatUID = pointUncertainty.nUncertaintyStandardFormatUID.PreventEmptyFormatUID(),
                nLowerLimitUnitUID = pointUncertainty.nLowerLimitUnitUID,
                nLowerLimitFormatUID = pointUncertainty.nLowerLimitFormatUID.PreventEmptyFormatUID(),
                nUpperLimitUnitUID = pointUncertainty.nUpperLimitUnitUID,
                nUpperLimitFormatUID = pointUncertainty.nUpperLimitFormatUID.PreventEmptyFormatUID(),
                nUncertaintyParameter1UnitUID = pointUncertainty.nUncertaintyParameter1UnitUID,
                nUncertaintyParameter1FormatUID = pointUncertainty.nUncertaintyParameter1FormatUID.PreventEmptyFormatUID(),
                nUncertaintyParameter2UnitUID = pointUncertainty.nUncertaintyParameter2UnitUID,
                nUncertaintyParameter2FormatUID = pointUncertainty.nUncertaintyParameter2FormatUID.PreventEmptyFormatUID(),
                nUncertaintyParameter3UnitUID = pointUncertainty.nUncertaintyParameter3UnitUID,
                nUncertaintyParameter3FormatUID = pointUncertainty.nUncertaintyParameter3FormatUID.PreventEmptyFormatUID(),
                nUncertaintyParameter4UnitUID = pointUncertainty.nUncertaintyParameter4UnitUID,
                nUncertaintyParameter4FormatUID = pointUncertainty.nUncertaintyParameter4FormatUID.PreventEmptyFormatUID(),
                nUncertaintyParameter5UnitUID = pointUncertainty.nUncertaintyParameter5UnitUID,
                nUncertaintyParameter5FormatUID = pointUncertainty.nUncertaintyParameter5FormatUID.PreventEmptyFormatUID(),
                nUncertaintyParameter6UnitUID = pointUncertainty.nUncertaintyParameter6UnitUID,
                nUncertaintyParameter6FormatUID = pointUncertainty.nUncertaintyParameter6FormatUID.PreventEmptyFormatUID(),
                nUncertaintyParameter7UnitUID = pointUncertainty.nUncertaintyParameter7UnitUID,
                nUncertaintyParameter7FormatUID = pointUncertainty.nUncertaintyParameter7FormatUID.PreventEmptyFormatUID(),
                nUncertaintyParameter8UnitUID = pointUncertainty.nUncertaintyParameter8UnitUID,
                nUncertaintyParameter8FormatUID = pointUncertainty.nUncertaintyParameter8FormatUID.PreventEmptyFormatUID(),
                nUncertaintyParameter9UnitUID = pointUncertainty.nUncertaintyParameter9UnitUID,
                nUncertaintyParameter9FormatUID = pointUncertainty.nUncertaintyParameter9FormatUID.PreventEmptyFormatUID(),
                nUncertaintyParameter10UnitUID = pointUncertainty.nUncertaintyParameter10UnitUID,
                nUncertaintyParameter10FormatUID = pointUncertainty.nUncertaintyParameter10FormatUID.PreventEmptyFormatUID(),
                nModifier1UnitUID = pointUncertainty.nModifier1UnitUID,
                nModifier1FormatUID = pointUncertainty.nModifier1FormatUID.PreventEmptyFormatUID(),
                nModifier2UnitUID = pointUncertainty.nModifier2UnitUID,
                nModifier2FormatUID = pointUncertainty.nModifier2FormatUID.PreventEmptyFormatUID(),
                nS1UnitUID = pointUncertainty.nS1UnitUID,
                nS1FormatUID = pointUncertainty.nS1FormatUID.PreventEmptyFormatUID(),
                nS2UnitUID = pointUncertainty.nS2UnitUID,
                nS2FormatUID = pointUncertainty.nS2FormatUID.PreventEmptyFormatUID(),
                cGuardBandMethod = pointUncertainty.cGuardBandMethod,
                nGuardBandLower = pointUncertainty.nGuardBandLower,
                nGuardBandUpper = pointUncertainty.nGuardBandUpper,
                cUncertaintyMethod = pointUncertainty.cUncertaintyMethod,
                nUncertainty = pointUncertainty.nUncertainty,
                nUncertaintyExpanded = pointUncertainty.nUncertaintyExpanded,
                nUncertaintyDominant = pointUncertainty.nUncertaintyDominant,
                nUncertaintyStandard = pointUncertainty.nUncertaintyStandard,
                nLowerLimit = pointUncertainty.nLowerLimit,
                nUpperLimit = pointUncertainty.nUpperLimit,
                nCoverageFactor = pointUncertainty.nCoverageFactor,
                nSystemCoverageFactor = pointUncertainty.nSystemCoverageFactor,
                nConfidenceLevel = pointUncertainty.nConfidenceLevel,
                cStudentsT = pointUncertainty.cStudentsT,
                nUncertaintyParameter1 = pointUncertainty.nUncertaintyParameter1,
                nUncertaintyParameter2 = pointUncertainty.nUncertaintyParameter2,
                nUncertaintyParameter3 = pointUncertainty.nUncertaintyParameter3,
                nUncertaintyParameter4 = pointUncertainty.nUncertaintyParameter4,
                nUncertaintyParameter5 = pointUncertainty.nUncertaintyParameter5,
                nUncertaintyParameter6 = pointUncertainty.nUncertaintyParameter6,
                nUncertaintyParameter7 = pointUncertainty.nUncertaintyParameter7,
                nUncertaintyParameter8 = pointUncertainty.nUncertaintyParameter8,
                nUncertaintyParameter9 = pointUncertainty.nUncertaintyParameter9,
                nUncertaintyParameter10 = pointUncertainty.nUncertaintyParameter10,
                cSensitivity1 = pointUncertainty.cSensitivity1,
                cSensitivity2 = pointUncertainty.cSensitivity2,
                cSensitivity3 = pointUncertainty.cSensitivity3,
                cSensitivity4 = pointUncertainty.cSensitivity4,
                cSensitivity5 = pointUncertainty.cSensitivity5,
                cSensitivity6 = pointUncertainty.cSensitivity6,
                cSensitivity7 = pointUncertainty.cSensitivity7,
                cSensitivity8 = pointUncertainty.cSensitivity8,
                cSensitivity9 = pointUncertainty.cSensitivity9,
                cSensitivity10 = pointUncertainty.cSensitivity10,
                cDegreesOfFreedom1 = pointUncertainty.cDegreesOfFreedom1,
                cDegreesOfFreedom2 = pointUncertainty.cDegreesOfFreedom2,
                cDegreesOfFreedom3 = pointUncertainty.cDegreesOfFreedom3,
                cDegreesOfFreedom4 = pointUncertainty.cDegreesOfFreedom4,
                cDegreesOfFreedom5 = pointUncertainty.cDegreesOfFreedom5,
                cDegreesOfFreedom6 = pointUncertainty.cDegreesOfFreedom6,
                cDegreesOfFreedom7 = pointUncertainty.cDegreesOfFreedom7,
                cDegreesOfFreedom8 = pointUncertainty.cDegreesOfFreedom8,
                cDegreesOfFreedom9 = pointUncertainty.cDegreesOfFreedom9,
                cDegreesOfFreedom10 = pointUncertainty.cDegreesOfFreedom10,
                nModifier1 = pointUncertainty.nModifier1,
                nModifier2 = pointUncertainty.nModifier2,
                nS1 = pointUncertainty.nS1,
                nS2 = pointUncertainty.nS2,
                cEquilibrationParameters = pointUncertainty.cEquilibrationParameters,
                lStudentsT = pointUncertainty.lStudentsT,
                lDominant = pointUncertainty.lDominant,
                lWelchSatterthwaite = pointUncertainty.lWelchSatterthwaite,
                lActive = pointUncertainty.lActive,
                lDeleted = pointUncertainty.lDeleted,
                lApproved = pointUncertainty.lApproved,
                lAdded = pointUncertainty.lAdded,
                nAddFacilityUID = pointUncertainty.nAddFacilityUID,
                nAddUserUID = pointUncertainty.nAddUserUID,
                tAddTime = pointUncertainty.tAddTime,
                nUpdateFacilityUID = pointUncertainty.nUpdateFacilityUID,
                nUpdateUserUID = pointUncertainty.nUpdateUserUID,
                tUpdateTime = pointUncertainty.tUpdateTime,
                tMobileTime = pointUncertainty.tMobileTime,
                tSystemUpdateTime = pointUncertainty.tSystemUpdateTime,
                nImportUID = pointUncertainty.nImportUID
            };

            // Any PointUncertaintyDto property left out of the initializer keeps the value its
            // type's construction gives it.
            return pointUncertaintyDto;
        }

        /// <summary>
        /// Copies all sixty numbered logical fields and the audit columns unchanged. A null
        /// argument throws NullReferenceException.
        /// </summary>
        private static PointExLogicalDto ToPointExLogicalDto(PointExLogical pointExLogical)
        {
            // Slots keep their numbers, so lField001 on the entity becomes lField001 on the DTO,
            // and no renaming happens at this stage. This block has no unit or format columns, so
            // nothing here passes through PreventEmptyFormatUID.
            var pointExLogicalDto = new PointExLogicalDto
            {
                nPointExLogicalUID = pointExLogical.nPointExLogicalUID,
                nPointUID = pointExLogical.nPointUID,
                lField001 = pointExLogical.lField001,
                lField002 = pointExLogical.lField002,
                lField003 = pointExLogical.lField003,
                lField004 = pointExLogical.lField004,
                lField005 = pointExLogical.lField005,
                lField006 = pointExLogical.lField006,
                lField007 = pointExLogical.lField007,
                lField008 = pointExLogical.lField008,
                lField009 = pointExLogical.lField009,
                lField010 = pointExLogical.lField010,
                lField011 = pointExLogical.lField011,
                lField012 = pointExLogical.lField012,
                lField013 = pointExLogical.lField013,
                lField014 = pointExLogical.lField014,
                lField015 = pointExLogical.lField015,
                lField016 = pointExLogical.lField016,
                lField017 = pointExLogical.lField017,
                lField018 = pointExLogical.lField018,
                lField019 = pointExLogical.lField019,
                lField020 = pointExLogical.lField020,
                lField021 = pointExLogical.lField021,
                lField022 = pointExLogical.lField022,
                lField023 = pointExLogical.lField023,
                lField024 = pointExLogical.lField024,
                lField025 = pointExLogical.lField025,
                lField026 = pointExLogical.lField026,
                lField027 = pointExLogical.lField027,
                lField028 = pointExLogical.lField028,
                lField029 = pointExLogical.lField029,
                lField030 = pointExLogical.lField030,
                lField031 = pointExLogical.lField031,
                lField032 = pointExLogical.lField032,
                lField033 = pointExLogical.lField033,
                lField034 = pointExLogical.lField034,
                lField035 = pointExLogical.lField035,
                lField036 = pointExLogical.lField036,
                lField037 = pointExLogical.lField037,
                lField038 = pointExLogical.lField038,
                lField039 = pointExLogical.lField039,
                lField040 = pointExLogical.lField040,
                lField041 = pointExLogical.lField041,
                lField042 = pointExLogical.lField042,
                lField043 = pointExLogical.lField043,
                lField044 = pointExLogical.lField044,
                lField045 = pointExLogical.lField045,
                lField046 = pointExLogical.lField046,
                lField047 = pointExLogical.lField047,
                lField048 = pointExLogical.lField048,
                lField049 = pointExLogical.lField049,
                lField050 = pointExLogical.lField050,
                lField051 = pointExLogical.lField051,
                lField052 = pointExLogical.lField052,
                lField053 = pointExLogical.lField053,
                lField054 = pointExLogical.lField054,
                lField055 = pointExLogical.lField055,
                lField056 = pointExLogical.lField056,
                lField057 = pointExLogical.lField057,
                lField058 = pointExLogical.lField058,
                lField059 = pointExLogical.lField059,
                lField060 = pointExLogical.lField060,
                lActive = pointExLogical.lActive,
                lDeleted = pointExLogical.lDeleted,
                lApproved = pointExLogical.lApproved,
                lAdded = pointExLogical.lAdded,
                nAddFacilityUID = pointExLogical.nAddFacilityUID,
                nAddUserUID = pointExLogical.nAddUserUID,
                tAddTime = pointExLogical.tAddTime,
                nUpdateFacilityUID = pointExLogical.nUpdateFacilityUID,
                nUpdateUserUID = pointExLogical.nUpdateUserUID,
                tUpdateTime = pointExLogical.tUpdateTime,
                tMobileTime = pointExLogical.tMobileTime,
                tSystemUpdateTime = pointExLogical.tSystemUpdateTime,
                nImportUID = pointExLogical.nImportUID
            };

            // Any PointExLogicalDto property left out of the initializer keeps the value its
            // type's construction gives it.
            return pointExLogicalDto;
        }

        /// <summary>
        /// Copies all sixty numbered numeric fields, each with its unit UID and format UID. Only
        /// the format UID passes through PreventEmptyFormatUID. A null argument throws
        /// NullReferenceException.
        /// </summary>
        private static PointExNumericDto ToPointExNumericDto(PointExNumeric pointExNumeric)
        {
            // Each slot carries three values: the number, its unit UID copied raw, and its format
            // UID replaced by the result of PreventEmptyFormatUID. Example: for slot 7, nField007
            // and nField007UnitUID are copied directly and nField007FormatUID is filtered. To edit
            // a slot, change all three of its lines so the triple stays aligned.
            var pointExNumericDto = new PointExNumericDto
            {
                nPointExNumericUID = pointExNumeric.nPointExNumericUID,
                nPointUID = pointExNumeric.nPointUID,
                nField001 = pointExNumeric.nField001,
                nField001UnitUID = pointExNumeric.nField001UnitUID,
                nField001FormatUID = pointExNumeric.nField001FormatUID.PreventEmptyFormatUID(),
                nField002 = pointExNumeric.nField002,
                nField002UnitUID = pointExNumeric.nField002UnitUID,
                nField002FormatUID = pointExNumeric.nField002FormatUID.PreventEmptyFormatUID(),
                nField003 = pointExNumeric.nField003,
                nField003UnitUID = pointExNumeric.nField003UnitUID,
                nField003FormatUID = pointExNumeric.nField003FormatUID.PreventEmptyFormatUID(),
                nField004 = pointExNumeric.nField004,
                nField004UnitUID = pointExNumeric.nField004UnitUID,
                nField004FormatUID = pointExNumeric.nField004FormatUID.PreventEmptyFormatUID(),
                nField005 = pointExNumeric.nField005,
                nField005UnitUID = pointExNumeric.nField005UnitUID,
                nField005FormatUID = pointExNumeric.nField005FormatUID.PreventEmptyFormatUID(),
                nField006 = pointExNumeric.nField006,
                nField006UnitUID = pointExNumeric.nField006UnitUID,
                nField006FormatUID = pointExNumeric.nField006FormatUID.PreventEmptyFormatUID(),
                nField007 = pointExNumeric.nField007,
                nField007UnitUID = pointExNumeric.nField007UnitUID,
                nField007FormatUID = pointExNumeric.nField007FormatUID.PreventEmptyFormatUID(),
                nField008 = pointExNumeric.nField008,
                nField008UnitUID = pointExNumeric.nField008UnitUID,
                nField008FormatUID = pointExNumeric.nField008FormatUID.PreventEmptyFormatUID(),
                nField009 = pointExNumeric.nField009,
                nField009UnitUID = pointExNumeric.nField009UnitUID,
                nField009FormatUID = pointExNumeric.nField009FormatUID.PreventEmptyFormatUID(),
                nField010 = pointExNumeric.nField010,
                nField010UnitUID = pointExNumeric.nField010UnitUID,
                nField010FormatUID = pointExNumeric.nField010FormatUID.PreventEmptyFormatUID(),
                nField011 = pointExNumeric.nField011,
                nField011UnitUID = pointExNumeric.nField011UnitUID,
                nField011FormatUID = pointExNumeric.nField011FormatUID.PreventEmptyFormatUID(),
                nField012 = pointExNumeric.nField012,
                nField012UnitUID = pointExNumeric.nField012UnitUID,
                nField012FormatUID = pointExNumeric.nField012FormatUID.PreventEmptyFormatUID(),
                nField013 = pointExNumeric.nField013,
                nField013UnitUID = pointExNumeric.nField013UnitUID,
                nField013FormatUID = pointExNumeric.nField013FormatUID.PreventEmptyFormatUID(),
                nField014 = pointExNumeric.nField014,
                nField014UnitUID = pointExNumeric.nField014UnitUID,
                nField014FormatUID = pointExNumeric.nField014FormatUID.PreventEmptyFormatUID(),
                nField015 = pointExNumeric.nField015,
                nField015UnitUID = pointExNumeric.nField015UnitUID,
                nField015FormatUID = pointExNumeric.nField015FormatUID.PreventEmptyFormatUID(),
                nField016 = pointExNumeric.nField016,
                nField016UnitUID = pointExNumeric.nField016UnitUID,
                nField016FormatUID = pointExNumeric.nField016FormatUID.PreventEmptyFormatUID(),
                nField017 = pointExNumeric.nField017,
                nField017UnitUID = pointExNumeric.nField017UnitUID,
                nField017FormatUID = pointExNumeric.nField017FormatUID.PreventEmptyFormatUID(),
                nField018 = pointExNumeric.nField018,
                nField018UnitUID = pointExNumeric.nField018UnitUID,
                nField018FormatUID = pointExNumeric.nField018FormatUID.PreventEmptyFormatUID(),
                nField019 = pointExNumeric.nField019,
                nField019UnitUID = pointExNumeric.nField019UnitUID,
                nField019FormatUID = pointExNumeric.nField019FormatUID.PreventEmptyFormatUID(),
                nField020 = pointExNumeric.nField020,
                nField020UnitUID = pointExNumeric.nField020UnitUID,
                nField020FormatUID = pointExNumeric.nField020FormatUID.PreventEmptyFormatUID(),
                nField021 = pointExNumeric.nField021,
                nField021UnitUID = pointExNumeric.nField021UnitUID,
                nField021FormatUID = pointExNumeric.nField021FormatUID.PreventEmptyFormatUID(),
                nField022 = pointExNumeric.nField022,
                nField022UnitUID = pointExNumeric.nField022UnitUID,
                nField022FormatUID = pointExNumeric.nField022FormatUID.PreventEmptyFormatUID(),
                nField023 = pointExNumeric.nField023,
                nField023UnitUID = pointExNumeric.nField023UnitUID,
                nField023FormatUID = pointExNumeric.nField023FormatUID.PreventEmptyFormatUID(),
                nField024 = pointExNumeric.nField024,
                nField024UnitUID = pointExNumeric.nField024UnitUID,
                nField024FormatUID = pointExNumeric.nField024FormatUID.PreventEmptyFormatUID(),
                nField025 = pointExNumeric.nField025,
                nField025UnitUID = pointExNumeric.nField025UnitUID,
                nField025FormatUID = pointExNumeric.nField025FormatUID.PreventEmptyFormatUID(),
                nField026 = pointExNumeric.nField026,
                nField026UnitUID = pointExNumeric.nField026UnitUID,
                nField026FormatUID = pointExNumeric.nField026FormatUID.PreventEmptyFormatUID(),
                nField027 = pointExNumeric.nField027,
                nField027UnitUID = pointExNumeric.nField027UnitUID,
                nField027FormatUID = pointExNumeric.nField027FormatUID.PreventEmptyFormatUID(),
                nField028 = pointExNumeric.nField028,
                nField028UnitUID = pointExNumeric.nField028UnitUID,
                nField028FormatUID = pointExNumeric.nField028FormatUID.PreventEmptyFormatUID(),
                nField029 = pointExNumeric.nField029,
                nField029UnitUID = pointExNumeric.nField029UnitUID,
                nField029FormatUID = pointExNumeric.nField029FormatUID.PreventEmptyFormatUID(),
                nField030 = pointExNumeric.nField030,
                nField030UnitUID = pointExNumeric.nField030UnitUID,
                nField030FormatUID = pointExNumeric.nField030FormatUID.PreventEmptyFormatUID(),
                nField031 = pointExNumeric.nField031,
                nField031UnitUID = pointExNumeric.nField031UnitUID,
                nField031FormatUID = pointExNumeric.nField031FormatUID.PreventEmptyFormatUID(),
                nField032 = pointExNumeric.nField032,
                nField032UnitUID = pointExNumeric.nField032UnitUID,
                nField032FormatUID = pointExNumeric.nField032FormatUID.PreventEmptyFormatUID(),
                nField033 = pointExNumeric.nField033,
                nField033UnitUID = pointExNumeric.nField033UnitUID,
                nField033FormatUID = pointExNumeric.nField033FormatUID.PreventEmptyFormatUID(),
                nField034 = pointExNumeric.nField034,
                nField034UnitUID = pointExNumeric.nField034UnitUID,
                nField034FormatUID = pointExNumeric.nField034FormatUID.PreventEmptyFormatUID(),
                nField035 = pointExNumeric.nField035,
                nField035UnitUID = pointExNumeric.nField035UnitUID,
                nField035FormatUID = pointExNumeric.nField035FormatUID.PreventEmptyFormatUID(),
                nField036 = pointExNumeric.nField036,
                nField036UnitUID = pointExNumeric.nField036UnitUID,
                nField036FormatUID = pointExNumeric.nField036FormatUID.PreventEmptyFormatUID(),
                nField037 = pointExNumeric.nField037,
                nField037UnitUID = pointExNumeric.nField037UnitUID,
                nField037FormatUID = pointExNumeric.nField037FormatUID.PreventEmptyFormatUID(),
                nField038 = pointExNumeric.nField038,
                nField038UnitUID = pointExNumeric.nField038UnitUID,
                nField038FormatUID = pointExNumeric.nField038FormatUID.PreventEmptyFormatUID(),
                nField039 = pointExNumeric.nField039,
                nField039UnitUID = pointExNumeric.nField039UnitUID,
                nField039FormatUID = pointExNumeric.nField039FormatUID.PreventEmptyFormatUID(),
                nField040 = pointExNumeric.nField040,
                nField040UnitUID = pointExNumeric.nField040UnitUID,
                nField040FormatUID = pointExNumeric.nField040FormatUID.PreventEmptyFormatUID(),
                nField041 = pointExNumeric.nField041,
                nField041UnitUID = pointExNumeric.nField041UnitUID,
                nField041FormatUID = pointExNumeric.nField041FormatUID.PreventEmptyFormatUID(),
                nField042 = pointExNumeric.nField042,
                nField042UnitUID = pointExNumeric.nField042UnitUID,
                nField042FormatUID = pointExNumeric.nField042FormatUID.PreventEmptyFormatUID(),
                nField043 = pointExNumeric.nField043,
                nField043UnitUID = pointExNumeric.nField043UnitUID,
                nField043FormatUID = pointExNumeric.nField043FormatUID.PreventEmptyFormatUID(),
                nField044 = pointExNumeric.nField044,
                nField044UnitUID = pointExNumeric.nField044UnitUID,
                nField044FormatUID = pointExNumeric.nField044FormatUID.PreventEmptyFormatUID(),
                nField045 = pointExNumeric.nField045,
                nField045UnitUID = pointExNumeric.nField045UnitUID,
                nField045FormatUID = pointExNumeric.nField045FormatUID.PreventEmptyFormatUID(),
                nField046 = pointExNumeric.nField046,
                nField046UnitUID = pointExNumeric.nField046UnitUID,
                nField046FormatUID = pointExNumeric.nField046FormatUID.PreventEmptyFormatUID(),
                nField047 = pointExNumeric.nField047,
                nField047UnitUID = pointExNumeric.nField047UnitUID,
                nField047FormatUID = pointExNumeric.nField047FormatUID.PreventEmptyFormatUID(),
                nField048 = pointExNumeric.nField048,
                nField048UnitUID = pointExNumeric.nField048UnitUID,
                nField048FormatUID = pointExNumeric.nField048FormatUID.PreventEmptyFormatUID(),
                nField049 = pointExNumeric.nField049,
                nField049UnitUID = pointExNumeric.nField049UnitUID,
                nField049FormatUID = pointExNumeric.nField049FormatUID.PreventEmptyFormatUID(),
                nField050 = pointExNumeric.nField050,
                nField050UnitUID = pointExNumeric.nField050UnitUID,
                nField050FormatUID = pointExNumeric.nField050FormatUID.PreventEmptyFormatUID(),
                nField051 = pointExNumeric.nField051,
                nField051UnitUID = pointExNumeric.nField051UnitUID,
                nField051FormatUID = pointExNumeric.nField051FormatUID.PreventEmptyFormatUID(),
                nField052 = pointExNumeric.nField052,
                nField052UnitUID = pointExNumeric.nField052UnitUID,
                nField052FormatUID = pointExNumeric.nField052FormatUID.PreventEmptyFormatUID(),
                nField053 = pointExNumeric.nField053,
                nField053UnitUID = pointExNumeric.nField053UnitUID,
                nField053FormatUID = pointExNumeric.nField053FormatUID.PreventEmptyFormatUID(),
                nField054 = pointExNumeric.nField054,
                nField054UnitUID = pointExNumeric.nField054UnitUID,
                nField054FormatUID = pointExNumeric.nField054FormatUID.PreventEmptyFormatUID(),
                nField055 = pointExNumeric.nField055,
                nField055UnitUID = pointExNumeric.nField055UnitUID,
                nField055FormatUID = pointExNumeric.nField055FormatUID.PreventEmptyFormatUID(),
                nField056 = pointExNumeric.nField056,
                nField056UnitUID = pointExNumeric.nField056UnitUID,
                nField056FormatUID = pointExNumeric.nField056FormatUID.PreventEmptyFormatUID(),
                nField057 = pointExNumeric.nField057,
                nField057UnitUID = pointExNumeric.nField057UnitUID,
                nField057FormatUID = pointExNumeric.nField057FormatUID.PreventEmptyFormatUID(),
                nField058 = pointExNumeric.nField058,
                nField058UnitUID = pointExNumeric.nField058UnitUID,
                nField058FormatUID = pointExNumeric.nField058FormatUID.PreventEmptyFormatUID(),
                nField059 = pointExNumeric.nField059,
                nField059UnitUID = pointExNumeric.nField059UnitUID,
                nField059FormatUID = pointExNumeric.nField059FormatUID.PreventEmptyFormatUID(),
                nField060 = pointExNumeric.nField060,
                nField060UnitUID = pointExNumeric.nField060UnitUID,
                nField060FormatUID = pointExNumeric.nField060FormatUID.PreventEmptyFormatUID(),
                lActive = pointExNumeric.lActive,
                lDeleted = pointExNumeric.lDeleted,
                lApproved = pointExNumeric.lApproved,
                lAdded = pointExNumeric.lAdded,
                nAddFacilityUID = pointExNumeric.nAddFacilityUID,
                nAddUserUID = pointExNumeric.nAddUserUID,
                tAddTime = pointExNumeric.tAddTime,
                nUpdateFacilityUID = pointExNumeric.nUpdateFacilityUID,
                nUpdateUserUID = pointExNumeric.nUpdateUserUID,
                tUpdateTime = pointExNumeric.tUpdateTime,
                tMobileTime = pointExNumeric.tMobileTime,
                tSystemUpdateTime = pointExNumeric.tSystemUpdateTime,
                nImportUID = pointExNumeric.nImportUID
            };

            // Any PointExNumericDto property left out of the initializer keeps the value its
            // type's construction gives it.
            return pointExNumericDto;
        }

        /// <summary>
        /// Copies all sixty numbered string fields and the audit columns without trimming. A null
        /// argument throws NullReferenceException.
        /// </summary>
        private static PointExStringDto ToPointExStringDto(PointExString pointExString)
        {
            // Strings pass without Trim, so padding survives here, whereas ToWorkOrderFullResult
            // trims the cField values it reads from its own row. This block has no unit or format
            // UIDs, so nothing goes through PreventEmptyFormatUID.
            var pointExStringDto = new PointExStringDto
            {
                nPointExStringUID = pointExString.nPointExStringUID,
                nPointUID = pointExString.nPointUID,
                cField001 = pointExString.cField001,
                cField002 = pointExString.cField002,
                cField003 = pointExString.cField003,
                cField004 = pointExString.cField004,
                cField005 = pointExString.cField005,
                cField006 = pointExString.cField006,
                cField007 = pointExString.cField007,
                cField008 = pointExString.cField008,
                cField009 = pointExString.cField009,
                cField010 = pointExString.cField010,
                cField011 = pointExString.cField011,
                cField012 = pointExString.cField012,
                cField013 = pointExString.cField013,
                cField014 = pointExString.cField014,
                cField015 = pointExString.cField015,
                cField016 = pointExString.cField016,
                cField017 = pointExString.cField017,
                cField018 = pointExString.cField018,
                cField019 = pointExString.cField019,
                cField020 = pointExString.cField020,
                cField021 = pointExString.cField021,
                cField022 = pointExString.cField022,
                cField023 = pointExString.cField023,
                cField024 = pointExString.cField024,
                cField025 = pointExString.cField025,
                cField026 = pointExString.cField026,
                cField027 = pointExString.cField027,
                cField028 = pointExString.cField028,
                cField029 = pointExString.cField029,
                cField030 = pointExString.cField030,
                cField031 = pointExString.cField031,
                cField032 = pointExString.cField032,
                cField033 = pointExString.cField033,
                cField034 = pointExString.cField034,
                cField035 = pointExString.cField035,
                cField036 = pointExString.cField036,
                cField037 = pointExString.cField037,
                cField038 = pointExString.cField038,
                cField039 = pointExString.cField039,
                cField040 = pointExString.cField040,
                cField041 = pointExString.cField041,
                cField042 = pointExString.cField042,
                cField043 = pointExString.cField043,
                cField044 = pointExString.cField044,
                cField045 = pointExString.cField045,
                cField046 = pointExString.cField046,
                cField047 = pointExString.cField047,
                cField048 = pointExString.cField048,
                cField049 = pointExString.cField049,
                cField050 = pointExString.cField050,
                cField051 = pointExString.cField051,
                cField052 = pointExString.cField052,
                cField053 = pointExString.cField053,
                cField054 = pointExString.cField054,
                cField055 = pointExString.cField055,
                cField056 = pointExString.cField056,
                cField057 = pointExString.cField057,
                cField058 = pointExString.cField058,
                cField059 = pointExString.cField059,
                cField060 = pointExString.cField060,
                lActive = pointExString.lActive,
                lDeleted = pointExString.lDeleted,
                lApproved = pointExString.lApproved,
                lAdded = pointExString.lAdded,
                nAddFacilityUID = pointExString.nAddFacilityUID,
                nAddUserUID = pointExString.nAddUserUID,
                tAddTime = pointExString.tAddTime,
                nUpdateFacilityUID = pointExString.nUpdateFacilityUID,
                nUpdateUserUID = pointExString.nUpdateUserUID,
                tUpdateTime = pointExString.tUpdateTime,
                tMobileTime = pointExString.tMobileTime,
                tSystemUpdateTime = pointExString.tSystemUpdateTime,
                nImportUID = pointExString.nImportUID
            };

            // Any PointExStringDto property left out of the initializer keeps the value its type's
            // construction gives it.
            return pointExStringDto;
        }

        /// <summary>
        /// Copies a PointReading to its DTO. The reading format UID passes through
        /// PreventEmptyFormatUID, and the rest is copied unchanged, including the time without
        /// local conversion.
        /// </summary>
        private static PointReadingDto ToPointReadingDto(PointReading pointReading)
        {
            // The reading has one unit/format pair. cReadingUnit, the unit as text, is copied on
            // its own and is never checked against nReadingUnitUID. nReading keeps its numeric
            // type, whereas ToWorkOrderResultPointReading builds Reading as text from a different
            // source column. A null pointReading throws NullReferenceException at its first field
            // read.
            var pointReadingDto = new PointReadingDto
            {
                nPointReadingUID = pointReading.nPointReadingUID,
                nPointUID = pointReading.nPointUID,
                nAssetUID = pointReading.nAssetUID,
                nReadingUnitUID = pointReading.nReadingUnitUID,
                nReadingFormatUID = pointReading.nReadingFormatUID.PreventEmptyFormatUID(),
                tReadingDateTime = pointReading.tReadingDateTime,
                nReadingOrdinal = pointReading.nReadingOrdinal,
                nReading = pointReading.nReading,
                cReadingUnit = pointReading.cReadingUnit,
                cReadingLabel = pointReading.cReadingLabel,
                cReadingType = pointReading.cReadingType,
                lActive = pointReading.lActive,
                lDeleted = pointReading.lDeleted,
                lApproved = pointReading.lApproved,
                lAdded = pointReading.lAdded,
                nAddFacilityUID = pointReading.nAddFacilityUID,
                nAddUserUID = pointReading.nAddUserUID,
                tAddTime = pointReading.tAddTime,
                nUpdateFacilityUID = pointReading.nUpdateFacilityUID,
                nUpdateUserUID = pointReading.nUpdateUserUID,
                tUpdateTime = pointReading.tUpdateTime,
                tMobileTime = pointReading.tMobileTime,
                tSystemUpdateTime = pointReading.tSystemUpdateTime,
                nImportUID = pointReading.nImportUID
            };

            // Any PointReadingDto property left out of the initializer keeps the value its type's
            // construction gives it.
            return pointReadingDto;
        }

        /// <summary>
        /// Copies an image-url row to its DTO unchanged. A null argument throws
        /// NullReferenceException.
        /// </summary>
        private static PointReadingImageUrlDto ToPointReadingImageUrlDto(PointReadingImageUrls pointReadingImageUrl)
        {
            // This copier has no unit or format UID, so nothing goes through
            // PreventEmptyFormatUID. cImageUrl passes as text without trimming or validation.
            // Nothing here checks that nPointReadingUID matches a reading in the same point.
            var pointReadingImageUrlDto = new PointReadingImageUrlDto
            {
                nPointReadingImageUrlUID = pointReadingImageUrl.nPointReadingImageUrlUID,
                nPointReadingUID = pointReadingImageUrl.nPointReadingUID,
                cImageUrl = pointReadingImageUrl.cImageUrl,
                lActive = pointReadingImageUrl.lActive,
                lDeleted = pointReadingImageUrl.lDeleted,
                lApproved = pointReadingImageUrl.lApproved,
                lAdded = pointReadingImageUrl.lAdded,
                nAddFacilityUID = pointReadingImageUrl.nAddFacilityUID,
                nAddUserUID = pointReadingImageUrl.nAddUserUID,
                tAddTime = pointReadingImageUrl.tAddTime,
                nUpdateFacilityUID = pointReadingImageUrl.nUpdateFacilityUID,
                nUpdateUserUID = pointReadingImageUrl.nUpdateUserUID,
                tUpdateTime = pointReadingImageUrl.tUpdateTime,
                tMobileTime = pointReadingImageUrl.tMobileTime,
                tSystemUpdateTime = pointReadingImageUrl.tSystemUpdateTime,
                nImportUID = pointReadingImageUrl.nImportUID
            };

            // Any PointReadingImageUrlDto property left out of the initializer keeps the value its
            // type's construction gives it.
            return pointReadingImageUrlDto;
        }

        /// <summary>
        /// Converts the readings in their stored order, with no sorting by ordinal here. A null
        /// list throws NullReferenceException in foreach. An empty list gives an empty list, and a
        /// null element throws inside ToPointReadingDto.
        /// </summary>
        private static List<PointReadingDto> ToPointReadingDtoList(List<PointReading> pointReadings)
        {
            // Each call creates a new list, so PointExtendedDto.PointReadings never shares a list
            // instance with the entity's PointReadings.
            var pointReadingDtoList = new List<PointReadingDto>();

            // Order is kept exactly: readings stored with ordinals 3, 1, 2 come out as 3, 1, 2. If
            // an element throws, the readings already converted are dropped along with this list.
            foreach (var reading in pointReadings)
            {
                // Add appends, so for every reading the output index equals the input index.
                pointReadingDtoList.Add(ToPointReadingDto(reading));
            }

            // For n stored readings the list holds exactly n DTOs, with no filtering on lActive,
            // lDeleted or any other flag.
            return pointReadingDtoList;
        }

        /// <summary>
        /// Converts the image-url rows in stored order. A null list throws in foreach, and an empty
        /// list gives an empty list.
        /// </summary>
        private static List<PointReadingImageUrlDto> ToPointReadingImageUrlDtoList(List<PointReadingImageUrls> pointReadingImageUrls)
        {
            // Each call creates a new list, so PointReadingImageUrls on the result never shares a
            // list instance with the entity's list.
            var pointReadingImageUrlDtoList = new List<PointReadingImageUrlDto>();

            // There is no sorting and no grouping by nPointReadingUID, so rows for different
            // readings stay interleaved as stored. A null element throws NullReferenceException
            // inside ToPointReadingImageUrlDto.
            foreach (var reading in pointReadingImageUrls)
            {
                // Add appends, so output index i matches input index i for every row.
                pointReadingImageUrlDtoList.Add(ToPointReadingImageUrlDto(reading));
            }

            // For n stored rows the list holds exactly n DTOs, and no row is filtered out by its
            // lActive or lDeleted flag.
            return pointReadingImageUrlDtoList;
        }
    }
}
