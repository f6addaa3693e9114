using System;
using System.Collections.Generic;

namespace Selmetra.Calibration.Metcal
{
    /// <summary>
    /// The procedure editor's part of the registry: the compile error stream the editor listens to
    /// while it compiles, the loaders the engine reads procedures through during a test run, and
    /// the mass-conversion flag.
    /// </summary>
    public static partial class McRegistry
    {
        private static readonly McErrorTracker errorTracker = new McErrorTracker();

        /// <summary>True while procedures are converted in bulk; the editor then skips its text taggers.</summary>
        public static bool IsMassConversion { get; set; }

        /// <summary>Compile errors as the engine reports them; a subscription lasts until it is disposed.</summary>
        public static IObservable<McError> ErrorTracker => errorTracker;

        /// <summary>Reads the procedures of a test run from their .mc files.</summary>
        public static IMcByteLoader McByteLoader { get; set; }

        /// <summary>Reads the procedures of a test run from the project's package.</summary>
        public static IMcByteLoader PxeByteLoader { get; set; }

        /// <summary>Sends a compile error to every current subscriber.</summary>
        public static void ReportError(string text) => errorTracker.Report(new McError(text));

        /// <summary>Releases the loaders held between two projects of a bulk conversion.</summary>
        public static void Cleanup()
        {
            (PxeByteLoader as IDisposable)?.Dispose();
            PxeByteLoader = null;
            (McByteLoader as IDisposable)?.Dispose();
            McByteLoader = null;
        }

        private sealed class McErrorTracker : IObservable<McError>
        {
            private readonly List<IObserver<McError>> observers = new List<IObserver<McError>>();

            public IDisposable Subscribe(IObserver<McError> observer)
            {
                lock (observers)
                {
                    observers.Add(observer);
                }

                return new Unsubscriber(() => { lock (observers) { observers.Remove(observer); } });
            }

            public void Report(McError error)
            {
                IObserver<McError>[] current;
                lock (observers)
                {
                    current = observers.ToArray();
                }

                foreach (var observer in current)
                {
                    observer.OnNext(error);
                }
            }
        }

        private sealed class Unsubscriber : IDisposable
        {
            private Action action;

            public Unsubscriber(Action action) => this.action = action;

            public void Dispose()
            {
                action?.Invoke();
                action = null;
            }
        }
    }

    /// <summary>A compile error of a procedure.</summary>
    public class McError
    {
        public McError(string text) => Text = text;

        public string Text { get; }
    }

    /// <summary>Gives the engine the bytes of a procedure (.mc) by its file name.</summary>
    public interface IMcByteLoader
    {
        byte[] ReadMc(string name);
    }
}
