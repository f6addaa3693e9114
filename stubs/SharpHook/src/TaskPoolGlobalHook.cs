// Stand-in for SharpHook's TaskPoolGlobalHook (a system-wide keyboard/mouse hook over the native libuiohook).
// No hook is installed here: RunAsync runs until the hook is disposed and no key events are raised.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace SharpHook
{
    public class TaskPoolGlobalHook : IDisposable
    {
        private readonly CancellationTokenSource stop = new CancellationTokenSource();

        public event EventHandler<KeyboardHookEventArgs> KeyPressed;

        public event EventHandler<KeyboardHookEventArgs> KeyReleased;

        public bool IsRunning { get; private set; }

        public Task RunAsync()
        {
            IsRunning = true;
            var done = new TaskCompletionSource<bool>();
            stop.Token.Register(() => { IsRunning = false; done.TrySetResult(true); });
            return done.Task;
        }

        public void Dispose() => stop.Cancel();
    }

    public sealed class KeyboardHookEventArgs : EventArgs
    {
        public KeyboardHookEventArgs(Native.KeyboardEventData data) => Data = data;

        public Native.KeyboardEventData Data { get; }
    }
}
