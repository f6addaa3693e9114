// Stands in for Caliburn.Micro's IViewAware / ViewAware / Screen (view tracking and closing).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Caliburn.Micro
{
    public class ViewAttachedEventArgs : EventArgs
    {
        public object View { get; set; }
        public object Context { get; set; }
    }

    public interface IViewAware
    {
        void AttachView(object view, object context = null);
        object GetView(object context = null);
        event EventHandler<ViewAttachedEventArgs> ViewAttached;
    }

    public interface IHaveDisplayName
    {
        string DisplayName { get; set; }
    }

    public class ViewAware : PropertyChangedBase, IViewAware
    {
        public static readonly object DefaultContext = new object();

        protected readonly Dictionary<object, object> Views = new Dictionary<object, object>();

        public event EventHandler<ViewAttachedEventArgs> ViewAttached;

        public virtual void AttachView(object view, object context = null)
        {
            Views[context ?? DefaultContext] = view;
            OnViewAttached(view, context);
            ViewAttached?.Invoke(this, new ViewAttachedEventArgs { View = view, Context = context });
        }

        protected virtual void OnViewAttached(object view, object context) { }

        public virtual object GetView(object context = null)
        {
            Views.TryGetValue(context ?? DefaultContext, out var view);
            return view;
        }
    }

    public class Screen : ViewAware, IHaveDisplayName
    {
        private string _displayName;
        private bool _isActive;

        public Screen() { _displayName = GetType().FullName; }

        public virtual string DisplayName
        {
            get => _displayName;
            set { _displayName = value; NotifyOfPropertyChange(nameof(DisplayName)); }
        }

        public bool IsActive
        {
            get => _isActive;
            internal set { _isActive = value; NotifyOfPropertyChange(nameof(IsActive)); }
        }

        protected virtual void OnInitialize() { }
        protected virtual void OnActivate() { }
        protected virtual void OnDeactivate(bool close) { }

        /// <summary>
        /// OnInitialize runs on every activation here, unlike Caliburn.Micro's Screen, which runs
        /// it only on the first one and tracks that with IsInitialized.
        /// </summary>
        internal void Activate() { if (!_isActive) { OnInitialize(); IsActive = true; OnActivate(); } }

        /// <summary>
        /// Closing leaves Views as they are, unlike Caliburn.Micro, which clears them when the
        /// screen is closed.
        /// </summary>
        internal void Deactivate(bool close) { if (_isActive) { IsActive = false; OnDeactivate(close); } }

        /// <summary>Closes the window (or dialog) showing this screen; a dialog's result is set when given.</summary>
        public virtual void TryClose(bool? dialogResult = null)
        {
            Execute.OnUIThread(() =>
            {
                foreach (var window in Views.Values.OfType<Window>().ToList())
                {
                    if (dialogResult != null)
                    {
                        // Only a window shown as a dialog takes a DialogResult (which also closes it).
                        try { window.DialogResult = dialogResult; continue; }
                        catch (InvalidOperationException) { }
                    }
                    window.Close();
                }
            });
        }
    }
}
