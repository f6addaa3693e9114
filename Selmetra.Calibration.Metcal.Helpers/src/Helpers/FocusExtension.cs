/*
 * Attached boolean property that gives keyboard focus to its element when the value becomes true,
 * so a binding can move focus.
 */
using System.Windows;

namespace Selmetra.Calibration.Metcal.Helpers
{
    public class FocusExtension : FrameworkElement
    {
        public static bool GetIsFocused(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsFocusedProperty);
        }

        public static void SetIsFocused(DependencyObject obj, bool value)
        {
            obj.SetValue(IsFocusedProperty, value);
        }

        public static readonly DependencyProperty IsFocusedProperty =
            DependencyProperty.RegisterAttached("IsFocused", typeof(bool), typeof(FocusExtension),
                new PropertyMetadata(false, OnIsFocusedPropertyChanged));

        private static void OnIsFocusedPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            // The property must be attached to a FrameworkElement, or this cast throws.
            var elem = (FrameworkElement)obj;

            // Only a change to true acts, and false does not remove focus. The callback fires only
            // on a change, so the value must go back to false before focus can be requested again.
            if ((bool)args.NewValue)
            {
                elem.Focus();
            }
        }
    }
}
