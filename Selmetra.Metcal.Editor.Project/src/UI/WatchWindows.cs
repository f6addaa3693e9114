using System;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.Windows.Controls;
using System.Windows.Data;
using Microsoft.VisualStudio.Shell;
using Zaltevik;

namespace Selmetra.Metcal.Editor.Project
{
    /// <summary>Tool window with the N registers of the running test.</summary>
    [Guid(McCommands.guidMETCALNRegWatchWindow)]
    public class NRegWatchWindow : ToolWindowPane
    {
        public NRegWatchWindow() : base(null)
        {
            Caption = "N Registers";
            Content = RegisterGrid.Create(m => m.NRegData);
        }
    }

    /// <summary>Tool window with the S registers of the running test.</summary>
    [Guid(McCommands.guidMETCALSRegWatchWindow)]
    public class SRegWatchWindow : ToolWindowPane
    {
        public SRegWatchWindow() : base(null)
        {
            Caption = "S Registers";
            Content = RegisterGrid.Create(m => m.SRegData);
        }
    }

    /// <summary>Tool window with the O registers of the running test.</summary>
    [Guid(McCommands.guidMETCALORegWatchWindow)]
    public class ORegWatchWindow : ToolWindowPane
    {
        public ORegWatchWindow() : base(null)
        {
            Caption = "O Registers";
            Content = RegisterGrid.Create(m => m.ORegData);
        }
    }

    /// <summary>Tool window with the ASK flags of the running test.</summary>
    [Guid(McCommands.guidMETCALAskFlagWatchWindow)]
    public class AskFlagWatchWindow : ToolWindowPane
    {
        public AskFlagWatchWindow() : base(null)
        {
            Caption = "ASK Flags";
            Content = RegisterGrid.Create(m => m.AskData);
        }
    }

    /// <summary>Tool window with the status values (procedure, revision, status) of the running test.</summary>
    [Guid(McCommands.guidMETCALTestRunStatusWatchWindow)]
    public class TestRunStatusWindow : ToolWindowPane
    {
        public TestRunStatusWindow() : base(null)
        {
            Caption = "Test Run Status";
            Content = RegisterGrid.Create(m => m.StatusData);
        }
    }

    /// <summary>A read-only Name/Value grid over one of the test run manager's register lists.</summary>
    internal static class RegisterGrid
    {
        internal static DataGrid Create(Func<TestRunManager, ObservableCollection<RegisterData>> registers)
        {
            var grid = new DataGrid
            {
                AutoGenerateColumns = false,
                IsReadOnly = true,
                ItemsSource = registers(METCALProjectPackage.Instance.TestRunManager),
            };
            grid.Columns.Add(new DataGridTextColumn { Header = "Name", Binding = new Binding(nameof(RegisterData.Name)) });
            grid.Columns.Add(new DataGridTextColumn { Header = "Value", Binding = new Binding(nameof(RegisterData.Value)) });
            return grid;
        }
    }
}
