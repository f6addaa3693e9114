namespace Selmetra.Metcal.Editor.Project
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Microsoft.VisualStudio.Text.Editor;
    using global::Zaltevik;

    /// <summary>
    /// Construction and disposal of the test run manager: the register lists, the engine's test run
    /// wired to this manager's handlers, and the main window's move events (so the results window
    /// follows the editor).
    /// </summary>
    internal partial class TestRunManager
    {
        private EnvDTE.WindowEvents windowEvents;

        internal TestRunManager(METCALProjectPackage package)
        {
            Package = package;

            NRegData = new ObservableCollection<RegisterData>();
            SRegData = new ObservableCollection<RegisterData>();
            ORegData = new ObservableCollection<RegisterData>();
            AskData = new ObservableCollection<RegisterData>();
            StatusData = new ObservableCollection<RegisterData>();
            BreakPoints = new Dictionary<string, List<int>>();

            procMap = new Dictionary<string, EnvDTE.ProjectItem>();
            tempProcs = new Dictionary<string, EnvDTE.Window>();
            procWindows = new Dictionary<string, EnvDTE.Window>();
            procWindowsChanged = new HashSet<EnvDTE.Window>();
            procWindowsAlreadyOpen = new HashSet<EnvDTE.Window>();
            textViews = new List<IWpfTextView>();

            currentTestRun = new TestRun(UpdateNRegData, UpdateSRegData, UpdateORegData, UpdateAskData, UpdateStatusData,
                                         OnProcChanged, OnLineChanged, OnTraceMessage);

            // The events object is kept in a field: the shell stops raising events of one that is collected.
            windowEvents = package.DTE?.Events?.WindowEvents;
            if (windowEvents != null)
            {
                windowEvents.WindowMoved += WindowEvents_WindowMoved;
            }
        }

        public void Dispose()
        {
            ClearTestRunHooks();
            _hook?.Dispose();
            _hook = null;

            if (windowEvents != null)
            {
                windowEvents.WindowMoved -= WindowEvents_WindowMoved;
                windowEvents = null;
            }

            if (IsTestRunRunning)
            {
                QuitTestRun();
            }

            TestRunResults?.Close();
            TestRunResults = null;
        }
    }
}
