using System;
using System.Collections.Generic;
using Caliburn.Micro;
using Selmetra.Calibration.Metcal.DrawLib;

namespace Selmetra.Calibration.Metcal.Events
{
    /// <summary>Buttons a runtime prompt shows (EventDisplayMessage.Buttons); a set of flags.</summary>
    [Flags]
    public enum MessageButtons
    {
        None = 0,
        Yes = 1,
        YesToAll = 2,
        No = 4,
        Advance = 8,
        Terminate = 16,
        Ok = 32,
        Cancel = 64,
        Custom1 = 128,
        Custom2 = 256,
        YesNo = Yes | No,
        AdvanceTerminate = Advance | Terminate,
    }

    /// <summary>The answer to a runtime prompt; before an answer, the button that is the default. Same bits as MessageButtons.</summary>
    [Flags]
    public enum MessageResponse
    {
        Unknown = 0,
        Yes = 1,
        YesToAll = 2,
        No = 4,
        Advance = 8,
        Terminate = 16,
        Ok = 32,
        Cancel = 64,
        Custom1 = 128,
        Custom2 = 256,
    }

    /// <summary>Kind of value a prompt asks the operator to type; None shows no value box.</summary>
    public enum MessageValueType
    {
        None,
        String,
        Integer,
        Real,
    }

    public enum MessageDisplayType
    {
        RunPrompt,
        Information,
        Question,
        Warning,
    }

    /// <summary>One line of a prompt: its text, the delays around it (ms) and a drawing it carries.</summary>
    public class MessageLine
    {
        public MessageLine(string message)
        {
            Message = message;
        }

        public string Message { get; set; }
        public int DelayBefore { get; set; }
        public int DelayAfter { get; set; }
        public DrawConstruct Draw { get; set; }

        public override string ToString() => Message;
    }

    /// <summary>The text of a prompt, split into lines; LineByLine reveals them one at a time with their delays.</summary>
    public class MessagePayload
    {
        public MessagePayload(string message)
        {
            MessageLines = new List<MessageLine>();
            foreach (var line in (message ?? string.Empty).Replace("\r\n", "\n").Split('\n'))
            {
                MessageLines.Add(new MessageLine(line));
            }
        }

        public List<MessageLine> MessageLines { get; private set; }
        public bool LineByLine { get; set; }
    }

    /// <summary>Status bar field an EventStatusBarInfo updates.</summary>
    public enum StatusBarItemType
    {
        Status,
        Mcrt_Version,
        User,
        Run_Datetime,
        Database,
        Workstaion_Id,
    }

    /// <summary>Run states shown in the status bar; the name is the translation key.</summary>
    public enum StatusBarStatuses
    {
        Ready,
        Running,
        Alert,
    }

    public enum ProgressStatus
    {
        AddProgressBar,
        UpdateProgressBar,
        FinishProgressBar,
        ClearProgressBar,
    }

    /// <summary>What an EventUpdateTestPoint does to the results grid.</summary>
    public enum TestPointMode
    {
        Add,
        Remove,
        ResetGrid,
    }

    /// <summary>What changed in the configuration (EventConfigChanged); None means nothing did.</summary>
    public enum configChangedInfo
    {
        None,
        Changed,
    }

    public enum ResultCountMode
    {
        Accumulate,
        Reset,
    }

    /// <summary>One row of the result counter: a test pass status and how many points had it.</summary>
    public class ResultCountData : PropertyChangedBase
    {
        private int _count;

        public ResultCountData(int testResultStatus, int count)
        {
            TestResultStatus = testResultStatus;
            _count = count;
        }

        public int TestResultStatus { get; private set; }

        public int Count
        {
            get { return _count; }
            set { _count = value; NotifyOfPropertyChange(nameof(Count)); }
        }
    }

    public class EventResultCount
    {
        public EventResultCount(ResultCountMode mode, ResultCountData data)
        {
            Mode = mode;
            Data = data;
        }

        public ResultCountMode Mode { get; private set; }
        public ResultCountData Data { get; private set; }
    }

    public class EventInstrumentLineInfo
    {
        public EventInstrumentLineInfo(string text, bool clear)
        {
            Text = text;
            Clear = clear;
        }

        public string Text { get; private set; }
        public bool Clear { get; private set; }
    }
}
