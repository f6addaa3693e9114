// Stands in (test run under Mono only) for the WPF item controls, shapes and event arguments that the
// runtime's views and view models (mcr32lib, Selmetra.Calibration.Metcal) hold, so that their types load, with the members the
// message box and the export settings dialog set (items source, selected item, image source, click); nothing
// is drawn or clicked.
namespace System.Windows.Controls
{
    public class ItemsControl : Control
    {
        public Collections.IEnumerable ItemsSource { get; set; }
    }

    public class ListView : Primitives.Selector { }

    public class TreeView : ItemsControl { }

    public class TabControl : Primitives.Selector { }

    public class TabItem : ContentControl { }

    public class DataGrid : Primitives.Selector { }

    public class ColumnDefinition : FrameworkContentElement { }

    public class Image : FrameworkElement
    {
        public Media.ImageSource Source { get; set; }
    }

    public class Separator : Control { }

    public class ProgressBar : Primitives.RangeBase { }

    public class Slider : Primitives.RangeBase { }

    public class SelectionChangedEventArgs : RoutedEventArgs { }

    public class ScrollChangedEventArgs : RoutedEventArgs { }

    public class TextChangedEventArgs : RoutedEventArgs { }

    public enum DataGridSelectionMode { Single = 0, Extended = 1 }

    public class DataGridColumn : DependencyObject { }

    public class DataGridTextColumn : DataGridColumn { }

    public class DataGridTemplateColumn : DataGridColumn { }

    public class ContextMenu : ItemsControl { }

    public class DataGridRowEventArgs : EventArgs { }

    public class DataGridCellEditEndingEventArgs : EventArgs { }

    public class DataGridAutoGeneratingColumnEventArgs : EventArgs { }
}

namespace System.Windows.Controls.Primitives
{
    public class Selector : ItemsControl
    {
        public object SelectedItem { get; set; }
    }

    public class ButtonBase : ContentControl
    {
        public event RoutedEventHandler Click;
    }

    public class RangeBase : Control { }

    public class DragCompletedEventArgs : RoutedEventArgs { }
}

namespace System.Windows
{
    public class FrameworkContentElement : DependencyObject { }
}

namespace System.Windows.Shapes
{
    public class Shape : FrameworkElement { }

    public sealed class Path : Shape { }
}

namespace System.Windows.Interop
{
    public class HwndHost : FrameworkElement { }
}

namespace System.Windows.Data
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, Globalization.CultureInfo culture);

        object ConvertBack(object value, Type targetType, object parameter, Globalization.CultureInfo culture);
    }
}

namespace System.Windows.Markup
{
    public interface IStyleConnector
    {
        void Connect(int connectionId, object target);
    }
}
