/*
 * Runs pending dispatcher work on the current thread before returning. It queues a low-priority
 * callback that ends a nested frame, then pushes that frame so higher-priority work queued earlier
 * runs first.
 */
using System;
using System.Security.Permissions;
using System.Windows.Threading;

namespace Selmetra.Calibration.Metcal.Helpers
{
    public class EventProcessing
    {
        public static void WpfDoEvents()
        {
            processEvents();
        }

        [SecurityPermissionAttribute(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        private static void processEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();
            // At Background priority, ExitFrame runs only after input, render and normal work
            // already waiting in the queue.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background,
                new DispatcherOperationCallback(ExitFrame), frame);
            // Blocks in a nested message loop until ExitFrame sets Continue to false.
            Dispatcher.PushFrame(frame);
        }

        private static Object ExitFrame(Object f)
        {
            ((DispatcherFrame)f).Continue = false;
            return null;
        }
    }
}
