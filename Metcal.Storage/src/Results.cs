/*
 * Defines the in-memory shape of the results that ICalibration carries. Result rows hold their
 * quantities as ResultValue objects, ResultsRaw readings are tied to a row by RowNum, and
 * CalResults has no members. Every ResultValue property starts as an empty object, so a caller can
 * set Number, Unit or UnitPrefix on a fresh row without creating the object first.
 */
using System;

namespace Metcal.Storage
{
    /// <summary>A result value: the number as text with its unit and unit prefix.</summary>
    public class ResultValue
    {
        /// <summary>
        /// Kept as text rather than a number, so the value keeps the form it was given in.
        /// IMetcalStorage.ConvertToDecimal and ConvertToDouble turn such text into numbers.
        /// </summary>
        public string Number { get; set; }

        public string Unit { get; set; }

        /// <summary>
        /// Kept apart from Unit. For example, 5 with prefix m and unit V keeps m here and V in
        /// Unit, not "mV" in one string.
        /// </summary>
        public string UnitPrefix { get; set; }
    }

    /// <summary>One result row (test point) of a calibration.</summary>
    public class Result
    {
        /// <summary>
        /// Nullable, unlike ResultsRaw.RowNum. A row left null cannot be matched by any raw
        /// reading, because a raw reading's RowNum is always a number.
        /// </summary>
        public int? RowNum { get; set; }
        /// <summary>
        /// The start and stop times are not nullable. Left unset, they hold DateTime.MinValue and
        /// read back as that date.
        /// </summary>
        public DateTime TestStartTime { get; set; }
        public DateTime TestStopTime { get; set; }
        public string ProcedureTag { get; set; }
        public string TestStep { get; set; }
        public string TestStep2 { get; set; }
        public string TestDesc { get; set; }
        public string TestStatus { get; set; }
        /// <summary>
        /// ResultType and TestStatus are free text, and nothing here limits them to a set of
        /// values.
        /// </summary>
        public string ResultType { get; set; }
        public string Fsc { get; set; }
        public string Remark { get; set; }
        public string Condition { get; set; }
        public string TolRef { get; set; }
        public string GuardbandMeth { get; set; }
        public string UncertMethod { get; set; }
        /// <summary>
        /// Coverage factors and the other statistical settings are strings, so a caller parses them
        /// itself.
        /// </summary>
        public string CovFac { get; set; }
        public string SysCovFac { get; set; }
        public string StT { get; set; }
        public string DegFree { get; set; }
        public string Dpf { get; set; }
        public string DpfPolarity { get; set; }
        public string ModSource { get; set; }
        public string Polarity { get; set; }
        public string RtdType { get; set; }
        public string Sense { get; set; }
        public string TcType { get; set; }
        public string Tur { get; set; }
        public string Video { get; set; }
        public string Wave1 { get; set; }
        public string Wave2 { get; set; }
        public string C1 { get; set; }
        public string C2 { get; set; }
        public string C3 { get; set; }
        public string C4 { get; set; }
        public string C5 { get; set; }
        public string C6 { get; set; }
        public string C7 { get; set; }
        public string C8 { get; set; }
        public string C9 { get; set; }
        public string C10 { get; set; }
        public string Df1 { get; set; }
        public string Df2 { get; set; }
        public string Df3 { get; set; }
        public string Df4 { get; set; }
        public string Df5 { get; set; }
        public string Df6 { get; set; }
        public string Df7 { get; set; }
        public string Df8 { get; set; }
        public string Df9 { get; set; }
        public string Df10 { get; set; }
        /// <summary>
        /// The int fields from Accred on are nullable, so null is a third state besides any value
        /// that was set.
        /// </summary>
        public int? Accred { get; set; }
        public int? FixFlag { get; set; }
        public int? NumMeas { get; set; }
        public int? Nthrow { get; set; }
        public int? NoisyFlag { get; set; }
        public int? ReliableFlag { get; set; }
        public int? StTFlag { get; set; }
        public int? Dominant { get; set; }
        public int? CorrFlag { get; set; }
        public int? MeasFlag { get; set; }
        public int? WsFlag { get; set; }
        /// <summary>
        /// Each quantity gets its own ResultValue, created with the row. Two properties share one
        /// object only if a caller assigns the same object to both.
        /// </summary>
        public ResultValue Nominal { get; set; } = new ResultValue();
        public ResultValue UutInd { get; set; } = new ResultValue();
        public ResultValue SysActual { get; set; } = new ResultValue();
        public ResultValue Cpt { get; set; } = new ResultValue();
        public ResultValue Corr { get; set; } = new ResultValue();
        public ResultValue UutRange { get; set; } = new ResultValue();
        public ResultValue SysAcc { get; set; } = new ResultValue();
        public ResultValue RelErr { get; set; } = new ResultValue();
        public ResultValue TolErr { get; set; } = new ResultValue();
        public ResultValue AmDepth { get; set; } = new ResultValue();
        public ResultValue Ampl1 { get; set; } = new ResultValue();
        public ResultValue Ampl2 { get; set; } = new ResultValue();
        public ResultValue CorrUnc { get; set; } = new ResultValue();
        public ResultValue DcOffset { get; set; } = new ResultValue();
        public ResultValue Dev { get; set; } = new ResultValue();
        public ResultValue DomUncert { get; set; } = new ResultValue();
        public ResultValue DutyCycle { get; set; } = new ResultValue();
        public ResultValue Error { get; set; } = new ResultValue();
        public ResultValue ExpUncert { get; set; } = new ResultValue();
        public ResultValue Expv { get; set; } = new ResultValue();
        public ResultValue Fall { get; set; } = new ResultValue();
        public ResultValue Fixq { get; set; } = new ResultValue();
        public ResultValue FmDev { get; set; } = new ResultValue();
        public ResultValue Freq1 { get; set; } = new ResultValue();
        public ResultValue Freq2 { get; set; } = new ResultValue();
        public ResultValue GuardbandLl { get; set; } = new ResultValue();
        public ResultValue GuardbandUl { get; set; } = new ResultValue();
        public ResultValue IImped { get; set; } = new ResultValue();
        public ResultValue LowerLimit { get; set; } = new ResultValue();
        public ResultValue UpperLimit { get; set; } = new ResultValue();
        public ResultValue Mod1 { get; set; } = new ResultValue();
        public ResultValue OImped1 { get; set; } = new ResultValue();
        public ResultValue OImped2 { get; set; } = new ResultValue();
        public ResultValue Per1 { get; set; } = new ResultValue();
        public ResultValue Per2 { get; set; } = new ResultValue();
        public ResultValue Phase { get; set; } = new ResultValue();
        public ResultValue PhaseDev { get; set; } = new ResultValue();
        public ResultValue Power { get; set; } = new ResultValue();
        public ResultValue PulseWidth { get; set; } = new ResultValue();
        public ResultValue Rise { get; set; } = new ResultValue();
        public ResultValue RtdNomRes { get; set; } = new ResultValue();
        public ResultValue S1 { get; set; } = new ResultValue();
        public ResultValue S2 { get; set; } = new ResultValue();
        public ResultValue Sdev { get; set; } = new ResultValue();
        public ResultValue StdUncert { get; set; } = new ResultValue();
        public ResultValue Tol { get; set; } = new ResultValue();
        public ResultValue TolNeg { get; set; } = new ResultValue();
        public ResultValue TolPos { get; set; } = new ResultValue();
        public ResultValue TriggerSkew { get; set; } = new ResultValue();
        public ResultValue U1 { get; set; } = new ResultValue();
        public ResultValue U2 { get; set; } = new ResultValue();
        public ResultValue U3 { get; set; } = new ResultValue();
        public ResultValue U4 { get; set; } = new ResultValue();
        public ResultValue U5 { get; set; } = new ResultValue();
        public ResultValue U6 { get; set; } = new ResultValue();
        public ResultValue U7 { get; set; } = new ResultValue();
        public ResultValue U8 { get; set; } = new ResultValue();
        public ResultValue U9 { get; set; } = new ResultValue();
        public ResultValue U10 { get; set; } = new ResultValue();
        public ResultValue UutRes { get; set; } = new ResultValue();
        public ResultValue Varq { get; set; } = new ResultValue();
    }

    /// <summary>One raw reading taken for a result row (RowNum) of a time-series test point.</summary>
    public class ResultsRaw
    {
        /// <summary>
        /// Matches a Result.RowNum. Nothing stops several raw readings from carrying the same
        /// RowNum, which lets one row hold a series of readings.
        /// </summary>
        public int RowNum { get; set; }
        /// <summary>
        /// Nullable, unlike Result's test times, so a reading with no time stays null.
        /// </summary>
        public DateTime? ReadingTime { get; set; }
        /// <summary>
        /// Starts as an empty ResultValue, so Reading.Number can be set right away.
        /// </summary>
        public ResultValue Reading { get; set; } = new ResultValue();
        public string Label { get; set; }
        public string ReadingType { get; set; }
        /// <summary>
        /// A single string, so one raw reading carries at most one image url.
        /// </summary>
        public string ImageUrl { get; set; }
    }

    /// <summary>Calculated results of a calibration, kept with it for export.</summary>
    public class CalResults
    {
    }
}
