/*
 * Logs user clicks while enabled. Start sets a static flag and, on its first call, registers WPF
 * class handlers for buttons, menu items and tab presses, all routed to OnClick. Class handlers
 * cannot be unregistered, so Stop only clears the flag. Both fields are static, so every instance
 * shares one on/off state.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Selmetra.Calibration.Metcal.Helpers;

namespace Selmetra.Calibration.Metcal
{
    /// <summary>Writes what the user does in the program to the log.</summary>
    public interface IUserInfoLogger
    {
        void Start();
        void Stop();
    }

    /// <summary>Logs each button, menu item and tab the user clicks (its name and text), while started.</summary>
    public class UserInteractionLogger : IUserInfoLogger
    {
        private static bool _handlersRegistered;
        private static volatile bool _enabled;

        public void Start()
        {
            _enabled = true;
            if (!_handlersRegistered)
            {
                _handlersRegistered = true;
                // The final true also delivers events already marked handled, so a click is logged
                // even after another handler consumes it.
                EventManager.RegisterClassHandler(typeof(ButtonBase), ButtonBase.ClickEvent, new RoutedEventHandler(OnClick), true);
                EventManager.RegisterClassHandler(typeof(MenuItem), MenuItem.ClickEvent, new RoutedEventHandler(OnClick), true);
                EventManager.RegisterClassHandler(typeof(TabItem), UIElement.PreviewMouseLeftButtonDownEvent, new RoutedEventHandler(OnClick), true);
            }
        }

        public void Stop()
        {
            _enabled = false;
        }

        private static void OnClick(object sender, RoutedEventArgs e)
        {
            if (!_enabled || !(sender is FrameworkElement element))
            {
                return;
            }
            // Order matters: TabItem is a HeaderedContentControl, which is also a ContentControl,
            // so checking Header first logs the tab title. A header or content that is not a
            // string becomes null below and logs no text.
            object text = (element as HeaderedItemsControl)?.Header ?? (element as HeaderedContentControl)?.Header ?? (element as ContentControl)?.Content;
            MCLogger.Log($"User clicked {element.GetType().Name} '{element.Name}' {text as string}", LogVerbosity.Detail);
        }
    }
}
