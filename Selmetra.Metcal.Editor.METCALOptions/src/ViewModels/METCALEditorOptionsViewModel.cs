/*
 * Acts as the root view model of the options dialog: it wraps an OptionsDialogViewModel and closes
 * its own window when an EventCloseOptionsDialog message arrives through the runner. Caliburn
 * passes the view in through AttachView, and Close later acts on that stored window.
 */
using System;
using System.Windows;
using Caliburn.Micro;
using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Events;
using MetCalOptions.ViewModels;
using MetCalOptions.Views;

namespace Selmetra.Metcal.Editor.METCALOptions.ViewModels
{
    public class METCALEditorOptionsViewModel : PropertyChangedBase, IHandle<EventCloseOptionsDialog>, IViewAware
    {
        private OptionsDialogViewModel _options;
        private Window _dialogWindow;
        private CommandRunner _runner;

        public METCALEditorOptionsViewModel(CommandRunner runner)
        {
            this.Options = new OptionsDialogViewModel(runner, true);
            _runner = runner;
            // Subscribing is what lets Handle receive close messages.
            _runner.Subscribe(this);
        }      

        public OptionsDialogViewModel Options
        {
            get => _options;
            private set => _options = value;
        }        

        public void Close()
        {
            // The field is null before a view is attached, or when the view is not a Window; in
            // both cases Close does nothing.
            if (_dialogWindow != null)
            {
                _dialogWindow.Close();
            }
        }

        public void AttachView(object view, object context = null)
        {
            // A view that is not a Window gives null here.
            _dialogWindow = view as Window;
            ViewAttached?.Invoke(this, new ViewAttachedEventArgs { View = view, Context = context });
        }
        public object GetView(object context = null)
        {
            return _dialogWindow;
        }
        public event EventHandler<ViewAttachedEventArgs> ViewAttached;

        public void Handle(EventCloseOptionsDialog message)
        {
            this.Close();
        }
    }
}
