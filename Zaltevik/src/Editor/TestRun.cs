// Plain stand-in for the engine's native half (the procedure engine is not part of the build): see README.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Configuration;

namespace Zaltevik
{
    /// <summary>A register value the engine shows while a procedure runs (N/S/O registers, ASK flags, status).</summary>
    public class RegisterData
    {
        public RegisterData(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public object Value { get; }

        /// <summary>True when the register is to be removed from its list instead of shown.</summary>
        public bool Remove { get; set; }

        public int DelayBefore { get; set; }

        public int DelayAfter { get; set; }
    }

    /// <summary>The engine reached a line: the procedure (its name) and the 0-based line number; File is null at the end.</summary>
    public class LineMessage
    {
        public LineMessage(string file, int number)
        {
            File = file;
            Number = number;
        }

        public string File { get; }

        public int Number { get; }
    }

    /// <summary>A line of the engine's trace output (bus and accuracy traces).</summary>
    public class TraceMessage
    {
        public TraceMessage(string text)
        {
            Text = text;
        }

        public string Text { get; }
    }

    /// <summary>The window that owns the runtime's dialogs during a test run.</summary>
    public static class RunTimeWindow
    {
        public static IntPtr Handle { get; private set; }

        public static void Set(IntPtr handle) => Handle = handle;
    }

    /// <summary>Reads a test run's procedures from the procedure directory.</summary>
    public class McByteLoader : IMcByteLoader
    {
        public byte[] ReadMc(string name)
        {
            var path = Path.Combine(MetcalConfigurationManager.Instance.ProcedureDirectory ?? string.Empty, Path.GetFileName(name));
            return ProcExt.ReadFileMc(path);
        }
    }

    /// <summary>Reads a test run's procedures from a project's package; disposing it closes the package.</summary>
    public class PxeByteLoader : IMcByteLoader, IDisposable
    {
        private Pxe pxe;

        public PxeByteLoader(Pxe pxe)
        {
            this.pxe = pxe;
        }

        public byte[] ReadMc(string name) => pxe.ReadMc(name);

        public void Dispose()
        {
            pxe?.Dispose();
            pxe = null;
        }
    }

    /// <summary>
    /// A test run of a procedure in the editor: the engine steps through its statements and reports
    /// each line reached, the registers it sets and its trace. Instruments are not driven here;
    /// stepping follows the statements in order.
    /// </summary>
    public class TestRun
    {
        private readonly Action<RegisterData> statusChanged;
        private readonly Action<object> procChanged;
        private readonly Action<LineMessage> lineChanged;
        private readonly Action<TraceMessage> traceMessage;
        private List<Statement> statements = new List<Statement>();
        private int next;
        private bool running;

        public TestRun(Action<RegisterData> nRegChanged, Action<RegisterData> sRegChanged, Action<RegisterData> oRegChanged,
                       Action<RegisterData> askChanged, Action<RegisterData> statusChanged, Action<object> procChanged,
                       Action<LineMessage> lineChanged, Action<TraceMessage> traceMessage)
        {
            NRegChanged = nRegChanged;
            SRegChanged = sRegChanged;
            ORegChanged = oRegChanged;
            AskChanged = askChanged;
            this.statusChanged = statusChanged;
            this.procChanged = procChanged;
            this.lineChanged = lineChanged;
            this.traceMessage = traceMessage;
        }

        public Action<RegisterData> NRegChanged { get; }

        public Action<RegisterData> SRegChanged { get; }

        public Action<RegisterData> ORegChanged { get; }

        public Action<RegisterData> AskChanged { get; }

        public Proc Proc { get; set; }

        /// <summary>The 0-based line the run starts from.</summary>
        public int CurrentLine { get; set; }

        public bool DemoMode { get; set; }

        public bool IsRunning => running;

        /// <summary>Starts at CurrentLine; 1 when the run started, 0 without a procedure.</summary>
        public int Go()
        {
            if (Proc == null)
            {
                return 0;
            }

            statements = Proc.Statements();
            next = statements.FindIndex(s => s.LineIndex >= CurrentLine);
            if (next < 0)
            {
                next = statements.Count;
            }

            running = true;
            statusChanged?.Invoke(new RegisterData("STATUS", DemoMode ? "Running (demo)" : "Running"));
            return 1;
        }

        /// <summary>Starts again from the first line.</summary>
        public int Restart()
        {
            CurrentLine = 0;
            return Go();
        }

        /// <summary>Moves to the next statement and reports it; past the last one the run ends (File null).</summary>
        public void Step()
        {
            if (!running)
            {
                return;
            }

            if (next >= statements.Count)
            {
                running = false;
                statusChanged?.Invoke(new RegisterData("STATUS", string.Empty));
                lineChanged?.Invoke(new LineMessage(null, CurrentLine));
                return;
            }

            var statement = statements[next++];
            CurrentLine = statement.LineIndex;
            if (Cmd.TraceRun)
            {
                traceMessage?.Invoke(new TraceMessage($"{statement.Step} {statement.Fsc} {statement.Text}"));
            }

            lineChanged?.Invoke(new LineMessage(Proc.Names.FirstOrDefault(), CurrentLine));
        }

        public void Stop() => running = false;

        public void Cleanup()
        {
            statements.Clear();
            next = 0;
        }

        public void Quit()
        {
            running = false;
            Cleanup();
            procChanged?.Invoke(null);
        }
    }
}
