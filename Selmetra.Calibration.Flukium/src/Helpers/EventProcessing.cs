using System;
using System.Threading;
using System.Windows.Threading;

namespace Selmetra.Calibration.Flukium.Helpers
{
    public static class EventProcessing
    {
        /// <summary>
        /// Lets the WPF dispatcher run the work queued so far (the WPF form of DoEvents). On a thread that runs no
        /// dispatcher loop there is nothing queued to run.
        /// </summary>
        public static void WpfDoEvents()
        {
            if (!(SynchronizationContext.Current is DispatcherSynchronizationContext)) return;
            Dispatcher.CurrentDispatcher.Invoke(DispatcherPriority.Background, new Action(() => { }));
        }
    }
}
