using System;
using EnvDTE;

namespace Selmetra.Metcal.Editor.Project
{
    /// <summary>
    /// Watches one shell command (command set GUID and id) and raises BeforeExecute, where a handler
    /// may cancel the command's default action, and AfterExecute. The shell's command events object
    /// is kept here so the subscription lives as long as the interceptor.
    /// </summary>
    public class VSCommandInterceptor
    {
        private readonly CommandEvents commandEvents;

        public VSCommandInterceptor(IServiceProvider serviceProvider, Guid commandGuid, int commandId)
        {
            Dte = serviceProvider.GetService(typeof(DTE)) as DTE;
            commandEvents = Dte?.Events?.get_CommandEvents(commandGuid.ToString("B"), commandId);
            if (commandEvents != null)
            {
                commandEvents.BeforeExecute += OnBeforeExecute;
                commandEvents.AfterExecute += OnAfterExecute;
            }
        }

        public DTE Dte { get; private set; }

        public event EventHandler<VSCommandEventArgs> BeforeExecute;

        public event EventHandler<EventArgs> AfterExecute;

        private void OnBeforeExecute(string guid, int id, object customIn, object customOut, ref bool cancelDefault)
        {
            var args = new VSCommandEventArgs();
            BeforeExecute?.Invoke(this, args);
            cancelDefault = args.CancelDefault;
        }

        private void OnAfterExecute(string guid, int id, object customIn, object customOut)
        {
            AfterExecute?.Invoke(this, EventArgs.Empty);
        }
    }
}
