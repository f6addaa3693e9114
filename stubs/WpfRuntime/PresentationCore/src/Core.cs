// Stands in (test run under Mono only) for the PresentationCore types the tested code touches: the element
// base (UIElement/Visual), a few enums (same values as WPF), ImageSource, XmlLanguage, routed events, and
// the brush, input and command types that the runtime's views hold (so that the start's composition can
// read their types); nothing is drawn or routed.
namespace System.Windows
{
    public enum Visibility { Visible = 0, Hidden = 1, Collapsed = 2 }

    public enum TextWrapping { WrapWithOverflow = 0, NoWrap = 1, Wrap = 2 }

    public enum SizeToContent { Manual = 0, Width = 1, Height = 2, WidthAndHeight = 3 }

    public class RoutedEventArgs : EventArgs
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class UIElement : Media.Visual
    {
        public Visibility Visibility { get; set; }

        public bool Focusable { get; set; }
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
