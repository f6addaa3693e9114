// Stands in (test run under Mono only) for WPF's System.Windows.Window and the elements and controls the
// tested code touches; nothing is drawn or laid out. Show/ShowDialog make the window "loaded" (Loaded is
// raised, after the class handlers of FrameworkElement.LoadedEvent); ShowDialog returns once the window is
// closed, from any thread.
using System.ComponentModel;
using System.Threading;

namespace System.Windows
{
    public enum WindowStartupLocation { Manual = 0, CenterScreen = 1, CenterOwner = 2 }

    public enum WindowState { Normal = 0, Minimized = 1, Maximized = 2 }

    public enum ResizeMode { NoResize = 0, CanMinimize = 1, CanResize = 2, CanResizeWithGrip = 3 }

    public enum MessageBoxResult { None = 0, OK = 1, Cancel = 2, Yes = 6, No = 7 }

    public enum HorizontalAlignment { Left = 0, Center = 1, Right = 2, Stretch = 3 }

    public enum VerticalAlignment { Top = 0, Center = 1, Bottom = 2, Stretch = 3 }

    public struct Thickness
    {
        public Thickness(double uniformLength) : this(uniformLength, uniformLength, uniformLength, uniformLength) { }

        public Thickness(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public double Left { get; set; }

        public double Top { get; set; }

        public double Right { get; set; }

        public double Bottom { get; set; }
    }

    public class FrameworkElement : UIElement
    {
        /// <summary>
        /// Width and Height default to 0 in this stub, unlike WPF, where both default to NaN for
        /// automatic size.
        /// </summary>
        public double Width { get; set; }

        public double Height { get; set; }

        public double MinWidth { get; set; }

        public double MaxWidth { get; set; } = double.PositiveInfinity;

        public Thickness Margin { get; set; }

        public HorizontalAlignment HorizontalAlignment { get; set; } = HorizontalAlignment.Stretch;

        public VerticalAlignment VerticalAlignment { get; set; } = VerticalAlignment.Stretch;

        public Markup.XmlLanguage Language { get; set; }

        public object Tag { get; set; }

        public object DataContext { get; set; }

        public static readonly RoutedEvent LoadedEvent = new RoutedEvent();

        public bool IsLoaded { get; private set; }

        public event RoutedEventHandler Loaded;

        internal void OnLoaded()
        {
            if (IsLoaded) return;
            IsLoaded = true;
            var args = new RoutedEventArgs(LoadedEvent);
            RaiseEvent(args);
            Loaded?.Invoke(this, args);
        }
    }

    public class Window : Controls.ContentControl
    {
        private readonly ManualResetEventSlim _closed = new ManualResetEventSlim(false);

        public string Title { get; set; }

        public bool ShowInTaskbar { get; set; } = true;

        public double Top { get; set; } = double.NaN;

        public Window Owner { get; set; }

        public WindowStartupLocation WindowStartupLocation { get; set; }

        public WindowState WindowState { get; set; }

        public SizeToContent SizeToContent { get; set; }

        /// <summary>
        /// Defaults to NoResize here, unlike WPF, whose default is CanResize.
        /// </summary>
        public ResizeMode ResizeMode { get; set; }

        public Media.ImageSource Icon { get; set; }

        /// <summary>
        /// A plain property in this stub; in WPF, setting it on a window shown with ShowDialog also
        /// closes the window.
        /// </summary>
        public bool? DialogResult { get; set; }

        public event CancelEventHandler Closing;

        public event EventHandler Closed;

        public void Show() => OnLoaded();

        /// <summary>
        /// Does nothing in this stub, unlike WPF, which hides the window.
        /// </summary>
        public void Hide()
        {
        }

        public bool Activate() => true;

        public bool? ShowDialog()
        {
            OnLoaded();
            _closed.Wait();
            return DialogResult;
        }

        public void Close()
        {
            if (_closed.IsSet) return;
            var args = new CancelEventArgs();
            Closing?.Invoke(this, args);
            if (args.Cancel) return;
            _closed.Set();
            Closed?.Invoke(this, EventArgs.Empty);
        }
    }

    public partial class Application
    {
        public static Application Current { get; private set; }

        public Window MainWindow { get; set; }
    }
}

namespace System.Windows.Controls
{
    public enum CharacterCasing { Normal = 0, Lower = 1, Upper = 2 }

    public class Control : FrameworkElement
    {
    }

    public class ContentControl : Control
    {
        public object Content { get; set; }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }

        public TextWrapping TextWrapping { get; set; }
    }

    public class ListBox : Control
    {
    }

    public class TextBox : Control
    {
        public string Text { get; set; } = string.Empty;
    }

    public class Button : Primitives.ButtonBase
    {
        public bool IsDefault { get; set; }

        public bool IsCancel { get; set; }
    }

    public class ComboBox : Primitives.Selector
    {
    }

    public class ComboBoxItem : ContentControl
    {
    }

    public class PasswordBox : Control
    {
        public string Password { get; set; } = string.Empty;

        public int MaxLength { get; set; }
    }
}
