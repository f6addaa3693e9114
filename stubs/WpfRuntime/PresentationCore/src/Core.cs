// Stands in (test run under Mono only) for the PresentationCore types the tested code touches: the element
// base (UIElement/Visual), a few enums (same values as WPF), ImageSource, XmlLanguage, routed events (an
// element's RaiseEvent calls the class handlers of its class and its base classes; there is no route), the
// brush, input and command types that the runtime's views hold (so that the start's composition can
// read their types), the bitmap a message box makes of a system icon, and the clipboard's text (kept in
// this process); nothing is drawn or routed.
using System.Collections.Generic;
using System.Linq;

namespace System.Windows
{
    public enum Visibility { Visible = 0, Hidden = 1, Collapsed = 2 }

    public enum TextWrapping { WrapWithOverflow = 0, NoWrap = 1, Wrap = 2 }

    public enum SizeToContent { Manual = 0, Width = 1, Height = 2, WidthAndHeight = 3 }

    public class RoutedEventArgs : EventArgs
    {
        public RoutedEventArgs()
        {
        }

        public RoutedEventArgs(RoutedEvent routedEvent)
        {
            RoutedEvent = routedEvent;
        }

        public RoutedEvent RoutedEvent { get; set; }
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public static class EventManager
    {
        private static readonly List<Tuple<Type, RoutedEvent, Delegate>> ClassHandlers = new List<Tuple<Type, RoutedEvent, Delegate>>();

        public static void RegisterClassHandler(Type classType, RoutedEvent routedEvent, Delegate handler)
        {
            lock (ClassHandlers) ClassHandlers.Add(Tuple.Create(classType, routedEvent, handler));
        }

        internal static Delegate[] ClassHandlersOf(object element, RoutedEvent routedEvent)
        {
            lock (ClassHandlers) return ClassHandlers.Where(h => h.Item2 == routedEvent && h.Item1.IsInstanceOfType(element)).Select(h => h.Item3).ToArray();
        }
    }

    public class UIElement : Media.Visual
    {
        public Visibility Visibility { get; set; }

        public bool Focusable { get; set; }

        public void RaiseEvent(RoutedEventArgs e)
        {
            foreach (var handler in EventManager.ClassHandlersOf(this, e.RoutedEvent))
                handler.DynamicInvoke(this, e);
        }
    }
}

namespace System.Windows.Media
{
    public abstract class Visual : DependencyObject
    {
    }

    public abstract class ImageSource
    {
    }
}

namespace System.Windows.Markup
{
    public class XmlLanguage
    {
        private XmlLanguage(string tag) { IetfLanguageTag = tag; }

        public string IetfLanguageTag { get; }

        public static XmlLanguage GetLanguage(string ietfLanguageTag) => new XmlLanguage(ietfLanguageTag ?? string.Empty);
    }
}

namespace System.Windows
{
    public sealed class RoutedEvent
    {
    }
}

namespace System.Windows.Media
{
    public class Brush
    {
    }

    public class SolidColorBrush : Brush
    {
    }

    public class Geometry
    {
    }
}

namespace System.Windows.Input
{
    public class InputEventArgs : RoutedEventArgs
    {
    }

    public class KeyEventArgs : InputEventArgs
    {
    }

    public class MouseEventArgs : InputEventArgs
    {
    }

    public class MouseButtonEventArgs : MouseEventArgs
    {
    }

    public sealed class ExecutedRoutedEventArgs : RoutedEventArgs
    {
    }

    public sealed class CanExecuteRoutedEventArgs : RoutedEventArgs
    {
    }

    public class RoutedCommand
    {
    }
}

namespace System.Windows
{
    /// <summary>The clipboard's text, kept in this process.</summary>
    public static class Clipboard
    {
        private static string _text = string.Empty;

        public static void SetText(string text) => _text = text ?? throw new ArgumentNullException(nameof(text));

        public static string GetText() => _text;
    }
}

namespace System.Windows.Media.Imaging
{
    public abstract class BitmapSource : ImageSource
    {
    }

    public class BitmapSizeOptions
    {
        private BitmapSizeOptions() { }

        public static BitmapSizeOptions FromEmptyOptions() => new BitmapSizeOptions();
    }
}

namespace System.Windows.Interop
{
    public sealed class InteropBitmap : Media.Imaging.BitmapSource
    {
        internal InteropBitmap() { }
    }

    public static class Imaging
    {
        /// <summary>A bitmap of the icon (nothing is drawn from it here).</summary>
        public static Media.Imaging.BitmapSource CreateBitmapSourceFromHIcon(IntPtr icon, Int32Rect sourceRect, Media.Imaging.BitmapSizeOptions sizeOptions)
        {
            if (icon == IntPtr.Zero) throw new ArgumentNullException(nameof(icon));
            return new InteropBitmap();
        }
    }
}
