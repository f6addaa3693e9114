// Stands in (test run under Mono only) for the WPF panels and controls that the option and
// instrument pages (MetCalInstrumentLibrary, MetCalOptions) hold as named elements, so their types load, and the panels the
// message box and the export settings dialog are built of (their children kept); nothing is drawn.
using System.Collections;
using System.Collections.Generic;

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

    public enum Orientation { Horizontal = 0, Vertical = 1 }

    public enum Dock { Left = 0, Top = 1, Right = 2, Bottom = 3 }

    public class UIElementCollection : IEnumerable
    {
        private readonly List<UIElement> _elements = new List<UIElement>();

        public UIElementCollection(UIElement visualParent, FrameworkElement logicalParent) { }

        public virtual int Add(UIElement element)
        {
            _elements.Add(element ?? throw new ArgumentNullException(nameof(element)));
            return _elements.Count - 1;
        }

        public virtual IEnumerator GetEnumerator() => _elements.GetEnumerator();
    }

    public class Panel : FrameworkElement
    {
        public Panel()
        {
            Children = new UIElementCollection(this, this);
        }

        public UIElementCollection Children { get; }
    }

    public class StackPanel : Panel
    {
        public Orientation Orientation { get; set; }
    }

    public class DockPanel : Panel
    {
        /// <summary>Where the element docks; nothing is laid out here.</summary>
        public static void SetDock(UIElement element, Dock dock)
        {
            if (element == null) throw new ArgumentNullException(nameof(element));
        }
    }

    public class Grid : Panel { }

    public class ScrollViewer : ContentControl { }

    public class Label : ContentControl { }

    public class CheckBox : Primitives.ToggleButton { }
}

namespace System.Windows.Controls.Primitives
{
    public class ToggleButton : ContentControl { }
}
