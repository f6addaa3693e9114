/*
 * Returns the culture that a newly started thread gets, which can differ from the caller's culture
 * if the caller's was changed. A worker thread writes its culture into a State object, and the
 * caller reads it after Join.
 */
using System.Globalization;
using System.Threading;

namespace Selmetra.Calibration.Metcal.Helpers
{
    public class CultureHelper
    {
        public CultureInfo CurrentCulture()
        {
            //Remove cached data
            Thread.CurrentThread.CurrentCulture.ClearCachedData();

            var threadState = new State();
            // A new thread's CurrentCulture is the process default, not a copy of the calling
            // thread's culture.
            var backgroundThread = new Thread(s => ((State)s).Result = Thread.CurrentThread.CurrentCulture);
            backgroundThread.Start(threadState);
            backgroundThread.Join();
            return threadState.Result;
        }
    }

    internal class State
    {
        public CultureInfo Result { get; set; }
    }
}
