// Stands in for Caliburn.Micro's Execute: runs actions on the UI (dispatcher) thread.
using System;
using System.IO;
using System.Windows;

namespace Caliburn.Micro
{
    public static class Execute
    {
        public static bool InDesignMode => false;

        /// <summary>Runs the action on the UI thread and waits for it; runs it at once when there is no UI thread or we are on it.</summary>
        public static void OnUIThread(this Action action)
        {
            var invoke = UIInvoker(true);
            if (invoke == null) action();
            else invoke(action);
        }

        /// <summary>Queues the action on the UI thread; runs it at once when there is none.</summary>
        public static void BeginOnUIThread(this Action action)
        {
            var invoke = UIInvoker(false);
            if (invoke == null) action();
            else invoke(action);
        }

        /// <summary>The running application's dispatcher, or null when there is none (or no WPF, as under Mono).</summary>
        private static Action<Action> UIInvoker(bool wait)
        {
            try { return Wpf.Invoker(wait); }
            catch (Exception e) when (e is TypeLoadException || e is FileNotFoundException || e is FileLoadException) { return null; }
        }

        // Kept apart so that only this class needs the WPF assemblies.
        private static class Wpf
        {
            public static Action<Action> Invoker(bool wait)
            {
                var dispatcher = Application.Current?.Dispatcher;
                if (dispatcher == null) return null;
                return action =>
                {
                    if (!wait) dispatcher.BeginInvoke(action);
                    else if (dispatcher.CheckAccess()) action();
                    else dispatcher.Invoke(action);
                };
            }
        }
    }
}
