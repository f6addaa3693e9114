// Stands in (test run under Mono only) for the WPF panels and controls that the option and
// instrument pages (parts 001, 004) hold as named elements, so their types load; nothing is drawn.
namespace System.Windows
{
    public struct GridLength
    {
        public GridLength(double pixels) { Value = pixels; }

        public double Value { get; }
    }
}

namespace System.Windows.Controls
{
    public class UserControl : ContentControl { }

    public class Panel : FrameworkElement { }

    public class StackPanel : Panel { }

    public class DockPanel : Panel { }

    public class Grid : Panel { }

    public class ScrollViewer : ContentControl { }

    public class Label : ContentControl { }

    public class CheckBox : Primitives.ToggleButton { }
}

namespace System.Windows.Controls.Primitives
{
    public class ToggleButton : ContentControl { }
}
