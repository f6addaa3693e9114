using System.Collections.Generic;
using Selmetra.Calibration.Metcal.DrawLib;

namespace Selmetra.Calibration.Metcal.Events
{
    /// <summary>Another user has logged in: permissions and views are read again.</summary>
    public class EventLogInAsNewUser
    {
    }

    /// <summary>The results tab entered (IsEditable true) or left edit mode.</summary>
    public class EventEditResults
    {
        public EventEditResults(bool isEditable)
        {
            IsEditable = isEditable;
        }

        public bool IsEditable { get; private set; }
    }

    /// <summary>A prompt file is shown (or closed) during a run; Stop and Abort are off meanwhile.</summary>
    public class EventShowingPromptFile
    {
        public EventShowingPromptFile(bool isShowingPromptFile)
        {
            IsShowingPromptFile = isShowingPromptFile;
        }

        public bool IsShowingPromptFile { get; private set; }
    }

    /// <summary>An asset and a procedure are set for an unattended run: the run buttons are read again.</summary>
    public class EventAutoPlay
    {
    }

    /// <summary>Draw a construct of a prompt with the current line.</summary>
    public class EventDraw
    {
        public EventDraw(DrawConstruct draw)
        {
            Draw = draw;
        }

        public DrawConstruct Draw { get; private set; }
    }

    /// <summary>A new drawing line; later EventDraw use it.</summary>
    public class EventDrawCreate
    {
        public EventDrawCreate(DrawLine line)
        {
            Line = line;
        }

        public DrawLine Line { get; private set; }
    }

    /// <summary>Remove what was drawn.</summary>
    public class EventDrawErase
    {
    }

    /// <summary>Show only the result rows of one test pass status; -1 shows them all again.</summary>
    public class EventFilterResults
    {
        public EventFilterResults(int testResultStatus)
        {
            TestResultStatus = testResultStatus;
        }

        public int TestResultStatus { get; private set; }
    }

    public enum RunHistoryEventMode
    {
        AddToRunHistory,
        RemoveFromRunHistory,
    }

    /// <summary>Add a finished run to the run history, or remove the selected entry.</summary>
    public class EventRunHistory
    {
        public EventRunHistory(RunHistoryEventMode mode)
        {
            RunHistoryMode = mode;
        }

        public RunHistoryEventMode RunHistoryMode { get; private set; }
        public string UUTAssetNumber { get; set; }
        public string Procedure { get; set; }
        public string Instrument { get; set; }
        public int NumSectionsChosen { get; set; }
        public int TotalSections { get; set; }
        public string TpdUid { get; set; }
    }

    /// <summary>The saved runs found for an asset / work order (null clears the list).</summary>
    public class EventResultSummary
    {
        public EventResultSummary(List<WorkOrderSummary> workOrderSummaries)
        {
            WorkOrderSummaries = workOrderSummaries;
        }

        public List<WorkOrderSummary> WorkOrderSummaries { get; private set; }
    }

    /// <summary>The result points of the selected run section.</summary>
    public class EventResultsFullData
    {
        public EventResultsFullData(List<WorkOrderFullResults> workOrderFullResults)
        {
            WorkOrderFullResults = workOrderFullResults;
        }

        public List<WorkOrderFullResults> WorkOrderFullResults { get; private set; }
    }

    /// <summary>Simulation (demo) mode was switched on or off.</summary>
    public class EventUpdateSimulationMode
    {
        public EventUpdateSimulationMode(bool isSimulationMode)
        {
            IsSimulationMode = isSimulationMode;
        }

        public bool IsSimulationMode { get; private set; }
    }

    /// <summary>Throw away the configuration edits not yet applied.</summary>
    public class EventDiscardConfigChanges
    {
    }

    /// <summary>Apply (save) the configuration edits.</summary>
    public class EventApplyConfigChanges
    {
    }
}
