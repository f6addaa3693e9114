using System;
using System.Xml;
using Selmetra.Calibration.Metcal.Events;

namespace Selmetra.Calibration.Metcal
{
    /// <summary>Status of one test in the steps box.</summary>
    public enum TestStatus
    {
        NotStarted,
        InProgress,
        Incomplete,
        Passed,
        Failed,
    }

    /// <summary>Style of a line in the procedure information panel.</summary>
    public enum StatementHeading
    {
        Heading1,
        Heading2,
        Heading3,
        Normal,
        InstrumentLine,
    }

    /// <summary>One test shown in the steps box (CircularStepBox).</summary>
    public interface IStepBoxItem
    {
        int Position { get; set; }
        int CurrentProgress { get; set; }
        int MaxProgress { get; set; }
        int NumSteps { get; set; }
        TestStatus Status { get; set; }
        string TestName { get; set; }
    }

    /// <summary>A line kept on the info/progress/status panel; Position orders the lines.</summary>
    public interface ISustainedDisplayItem
    {
        string Text { get; set; }
        int Position { get; set; }
    }

    /// <summary>An item of the procedure information panel (statements and separators).</summary>
    public interface I_InfoItem
    {
    }

    /// <summary>An entry of the status bar collection.</summary>
    public interface IStatusBarInfo
    {
    }

    /// <summary>A progress bar of the progress collection.</summary>
    public interface IProgressInfo
    {
    }

    /// <summary>A picture of the picture collection.</summary>
    public interface IPictureInfo
    {
    }

    /// <summary>Reads and writes the XML documents of the runtime (run history).</summary>
    public interface IXMLSerializable
    {
        void Save(XmlDocument document, string path);
        void Load(XmlDocument document, string path);
    }

    /// <summary>
    /// While the engine runs a procedure (Start blocks the caller), publishes an
    /// EventUpdateControlGUI on every tick so the subscribed views keep refreshing.
    /// </summary>
    public class UIUpdater
    {
        /// <summary>Time between two refreshes, in milliseconds.</summary>
        public const double IntervalMs = 250;

        private readonly CommandRunner _runner;
        private readonly System.Timers.Timer _timer = new System.Timers.Timer(IntervalMs);

        public UIUpdater(CommandRunner runner)
        {
            _runner = runner;
            _timer.Elapsed += (s, e) => _runner.TriggerEvent(new EventUpdateControlGUI(0));
        }

        public void StartTimer() => _timer.Start();

        public void StopTimer() => _timer.Stop();
    }
}

namespace Selmetra.Calibration.Metcal
{
    /// <summary>EventLoadImage.ItemStatus: show or hide the picture.</summary>
    public enum LoadImageEnum
    {
        Hide = 0,
        Show = 1,
    }

    public static class ResultTextExtensions
    {
        /// <summary>
        /// Splits a reading such as "1.2345 mV" into its number and its units, joined by the
        /// separator ("1.2345\tmV"), so each gets its own export column. Text without units keeps
        /// an empty units column.
        /// </summary>
        public static string SplitNumberAndUnits(this string text, char separator)
        {
            var match = System.Text.RegularExpressions.Regex.Match((text ?? string.Empty).Trim(), @"^([-+]?(?:\d+[.,]?\d*|[.,]\d+)(?:[Ee][-+]?\d+)?)\s*(.*)$");
            return match.Success
                ? match.Groups[1].Value + separator + match.Groups[2].Value
                : (text ?? string.Empty).Trim() + separator;
        }
    }
}
