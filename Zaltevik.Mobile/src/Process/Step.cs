using System.Runtime.CompilerServices;
using Metcal.Storage;

[assembly: InternalsVisibleTo("BackEnd.Tests")]

namespace Zaltevik.Mobile
{
    /// <summary>Which way a mobile run moves the records: out of the server onto this workstation, or back in.</summary>
    public enum Direction
    {
        CheckOut,
        CheckIn
    }

    /// <summary>The outcome of a step's Execute or RollBack: success, or failure with the message shown to the user.</summary>
    public class ActionResultToken
    {
        public ActionResultToken(bool success = true, string message = null)
        {
            Success = success;
            Message = message;
        }

        public bool Success { get; }
        public string Message { get; }
    }

    /// <summary>
    /// One action of a mobile run. ProcessManager runs Execute; when this or a later step fails it runs
    /// RollBack. The user can abort a step while CanAbort is set; the step sees Aborted, stops, and
    /// hands the abort to its process (AbortProcess).
    /// </summary>
    public abstract class Step
    {
        protected Step(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public string StatusMessage { get; private set; }
        public double Percent { get; private set; }
        public bool CanAbort { get; protected set; } = true;
        public bool Aborted { get; private set; }

        internal ProcessManager Process { get; set; }

        /// <summary>Asks the running step to stop (the abort button of the progress window).</summary>
        public void Abort()
        {
            Aborted = true;
        }

        protected void AbortProcess()
        {
            Process?.Abort(this);
        }

        protected void UpdateStatusMessage(string message)
        {
            StatusMessage = message;
            Process?.StepChanged(this);
        }

        protected void UpdateStepPercent(double percent)
        {
            Percent = percent;
            Process?.StepChanged(this);
        }

        protected abstract ActionResultToken Execute(IMobileStorage db);

        protected abstract ActionResultToken RollBack(IMobileStorage db);

        internal ActionResultToken RunExecute(IMobileStorage db) => Execute(db);

        internal ActionResultToken RunRollBack(IMobileStorage db) => RollBack(db);
    }
}
