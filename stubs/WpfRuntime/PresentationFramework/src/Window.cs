// Stands in (test run under Mono only) for WPF's System.Windows.Window and the controls that classes
// under test hold as fields; nothing is shown.
namespace System.Windows
{
    public class Window
    {
        public void Show() { }
        public void Close() { }
    }
}

namespace System.Windows.Controls
{
    public class ListBox { }
}
