using System;
using System.Collections.Generic;
using System.Threading;
using Metcal.Storage;
using Selmetra.Calibration.Metcal.Helpers;
using L = Metcal.i18n.L;

namespace Zaltevik.Mobile
{
    /// <summary>Called once when a run ends, with the last step run and its ActionResultToken.</summary>
    public delegate void StepEvent(object step, object result);

    /// <summary>
    /// Runs the registered steps of a check-out or check-in in order, in the calling thread, and shows
    /// them in the MobileProgress window. The first step that fails (or is aborted) stops the run: that
    /// step and every step before it are rolled back, last first. OnFinish then gets the failed step and
    /// its result, or the last step and a success.
    /// </summary>
    public class ProcessManager
    {
        private readonly Direction _direction;
        private readonly List<Step> _steps = new List<Step>();
        private MobileProgress _progress;

        public ProcessManager(Direction direction)
        {
            _direction = direction;
        }

        public StepEvent OnFinish { get; set; }

        public bool Aborted { get; private set; }

        public void RegisterAction(Step step)
        {
            step.Process = this;
            _steps.Add(step);
        }

        public void Start(IMobileStorage db)
        {
            Step last = null;
            var result = new ActionResultToken();
            var executed = new List<Step>();
            // A WPF window can only live on an STA (UI) thread; a run from any other thread goes without it.
            bool showProgress = Thread.CurrentThread.GetApartmentState() == ApartmentState.STA;
            if (showProgress) ShowProgress();
            try
            {
                foreach (var step in _steps)
                {
                    last = step;
                    executed.Add(step);
                    if (showProgress) SelectProgressStep(step);
                    MCLogger.Log("Running step: " + step.Name);
                    try
                    {
                        result = step.RunExecute(db);
                    }
                    catch (Exception ex)
                    {
                        MCLogger.Log(ex, true);
                        result = new ActionResultToken(false, ex.Message);
                    }
                    if (result.Success && Aborted)
                        result = new ActionResultToken(false, L.Instance.__(_direction == Direction.CheckOut ? "MOBILE_CHECK_OUT_ABORTED" : "MOBILE_CHECK_IN_ABORTED"));
                    if (!result.Success)
                    {
                        MCLogger.Log($"Step {step.Name} failed: {result.Message} - rolling back...");
                        for (int i = executed.Count - 1; i >= 0; i--)
                        {
                            if (showProgress) SelectProgressStep(executed[i]);
                            executed[i].RunRollBack(db);
                        }
                        break;
                    }
                }
            }
            finally
            {
                if (showProgress) CloseProgress();
            }
            OnFinish?.Invoke(last, result);
        }

        /// <summary>A step reported that the user aborted it: no later step runs.</summary>
        internal void Abort(Step step)
        {
            MCLogger.Log("Process aborted by the user in step: " + step.Name);
            Aborted = true;
        }

        /// <summary>A step changed its status or percent: the progress window shows it.</summary>
        internal void StepChanged(Step step)
        {
            if (_progress != null) RefreshProgress();
        }

        private void ShowProgress()
        {
            _progress = new MobileProgress(_direction);
            foreach (var step in _steps)
                _progress.Steps.Add(step);
            _progress.Show();
        }

        private void SelectProgressStep(Step step) => _progress.SelectStep(step);

        private void RefreshProgress() => _progress.UpdateStepDetails();

        private void CloseProgress()
        {
            _progress.Close();
            _progress = null;
        }
    }
}
