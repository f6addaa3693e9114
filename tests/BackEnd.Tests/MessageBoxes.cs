using System;
using System.Collections.Generic;
using System.Windows;

namespace BackEnd.Tests
{
    /// <summary>The user of a job that ends with message boxes (the dialogs' MCMessageBox, on the WPF stand-in).</summary>
    internal static class MessageBoxes
    {
        [ThreadStatic]
        private static List<string> _answering;

        static MessageBoxes()
        {
            // Each window as it is shown: a message box of a job being answered is read and closed.
            EventManager.RegisterClassHandler(typeof(Window), FrameworkElement.LoadedEvent, new RoutedEventHandler((sender, e) =>
            {
                if (_answering == null || sender.GetType().Name != "MessageBox") return;
                _answering.Add((string)sender.GetType().GetProperty("Message").GetValue(sender));
                ((Window)sender).Close();
            }));
        }

        /// <summary>Runs the job, closing each message box it shows as a user answering it would; returns the job's result and the boxes' messages.</summary>
        public static (T Result, List<string> Messages) Answered<T>(Func<T> job)
        {
            var messages = _answering = new List<string>();
            try
            {
                return (job(), messages);
            }
            finally
            {
                _answering = null;
            }
        }
    }
}
