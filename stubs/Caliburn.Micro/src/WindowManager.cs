// Stands in for Caliburn.Micro's IWindowManager / WindowManager: shows a view model's view in a window.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace Caliburn.Micro
{
    public interface IWindowManager
    {
        bool? ShowDialog(object rootModel, object context = null, IDictionary<string, object> settings = null);
        void ShowWindow(object rootModel, object context = null, IDictionary<string, object> settings = null);
    }

    public class WindowManager : IWindowManager
    {
        public virtual bool? ShowDialog(object rootModel, object context = null, IDictionary<string, object> settings = null)
        {
            return CreateWindow(rootModel, true, context, settings).ShowDialog();
        }

        public virtual void ShowWindow(object rootModel, object context = null, IDictionary<string, object> settings = null)
        {
            CreateWindow(rootModel, false, context, settings).Show();
        }

        /// <summary>
        /// Locates the model's view, wraps it in a Window unless it is one, binds it to the model,
        /// applies the settings (property name -> value on the window), activates a Screen and
        /// deactivates it when the window closes.
        /// </summary>
        protected virtual Window CreateWindow(object rootModel, bool isDialog, object context, IDictionary<string, object> settings)
        {
            var view = ViewLocator.LocateForModel(rootModel, context);
            var window = view as Window;
            // A view that is already a Window gets no owner here, unlike Caliburn.Micro, which
            // gives such a window the inferred owner when it is shown as a dialog.
            if (window == null)
            {
                window = new Window { Content = view, SizeToContent = SizeToContent.WidthAndHeight };
                if (isDialog) window.ResizeMode = ResizeMode.NoResize;
                var owner = InferOwnerOf(window);
                if (owner != null)
                {
                    window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    window.Owner = owner;
                }
                else window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
            // The title is copied once and overwrites any title the window has. Caliburn.Micro
            // binds Title to DisplayName, and only when the window has no title.
            if (rootModel is IHaveDisplayName named && !string.IsNullOrEmpty(named.DisplayName))
                window.Title = named.DisplayName;

            ViewModelBinder.Bind(rootModel, window, context);
            ApplySettings(window, settings);

            if (rootModel is Screen screen)
            {
                screen.Activate();
                // The window closes without first asking the screen whether it may, unlike
                // Caliburn.Micro's window conductor, which checks CanClose first.
                window.Closed += (s, e) => screen.Deactivate(true);
            }
            return window;
        }

        protected virtual Window InferOwnerOf(Window window)
        {
            var application = Application.Current;
            if (application == null) return null;
            foreach (Window candidate in application.Windows)
            {
                if (candidate.IsActive && candidate != window) return candidate;
            }
            var main = application.MainWindow;
            return main != null && main != window && main.IsLoaded ? main : null;
        }

        private static void ApplySettings(object target, IEnumerable<KeyValuePair<string, object>> settings)
        {
            if (settings == null) return;
            var type = target.GetType();
            foreach (var pair in settings)
            {
                var property = type.GetProperty(pair.Key, BindingFlags.Public | BindingFlags.Instance);
                if (property != null && property.CanWrite) property.SetValue(target, pair.Value, null);
            }
        }
    }
}
