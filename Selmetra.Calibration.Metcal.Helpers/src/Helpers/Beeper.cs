using System;
using System.Media;
using System.Threading;

namespace Selmetra.Calibration.Metcal.Helpers
{
    /// <summary>
    /// Sounds the prompt beep pattern (Settings: groups of beeps, metcal.ini beep_groups) while a
    /// prompt is up. Beep starts the pattern; nested prompts each call Beep and Stop, and a normal
    /// Stop ends the pattern when the last of them stops, while Stop(true) ends it at once. Nothing
    /// sounds until Settings holds an enabled pattern.
    /// </summary>
    public sealed class Beeper
    {
        private static readonly Beeper _instance = new Beeper();
        private readonly object _sync = new object();
        private int _users;
        private CancellationTokenSource _running;

        private Beeper() { }

        public static Beeper Instance => _instance;

        public BeepGroupSettings Settings { get; set; }

        public void Beep()
        {
            var settings = Settings;
            lock (_sync)
            {
                _users++;
                if (_running != null || settings == null || !settings.Enabled) return;
                _running = new CancellationTokenSource();
                var token = _running.Token;
                var thread = new Thread(() => Run(settings, token)) { IsBackground = true, Name = "Beeper" };
                thread.Start();
            }
        }

        public void Stop(bool forceStop = false)
        {
            lock (_sync)
            {
                if (_users > 0) _users--;
                if (forceStop) _users = 0;
                if (_users > 0 || _running == null) return;
                _running.Cancel();
                _running = null;
            }
        }

        private void Run(BeepGroupSettings settings, CancellationToken token)
        {
            // GroupCount 0 or above 100 (shown as 101) beeps until stopped.
            bool unlimited = settings.GroupCount <= 0 || settings.GroupCount > BeepGroupSettings.BEEP_GROUP_COUNT_MAX;
            for (int group = 0; unlimited || group < settings.GroupCount; group++)
            {
                if (group > 0 && token.WaitHandle.WaitOne(TimeSpan.FromSeconds(settings.DelayBetweenGroups))) break;
                for (int beep = 0; beep < settings.BeepsPerGroup; beep++)
                {
                    if (beep > 0 && token.WaitHandle.WaitOne(TimeSpan.FromSeconds(settings.DelayBetweenBeeps))) return;
                    if (token.IsCancellationRequested) return;
                    SystemSounds.Beep.Play();
                }
            }
            lock (_sync)
            {
                if (_running != null && _running.Token == token) _running = null;
            }
        }
    }
}
