// Test-only stand-in for WPF's PresentationFramework assembly under Mono (see PresentationCore.cs in
// the folder beside): empty shells with the same assembly name and public key, so that classes
// whose signatures name these types load in tests. Nothing here shows a window or control.
namespace System.Windows
{
    public class FrameworkElement : UIElement { }
    public class Application { }
    public class Window : System.Windows.Controls.ContentControl { }
    public static class LogicalTreeHelper { }
    public sealed class MessageBox { }
    public enum MessageBoxResult { None = 0, OK = 1, Cancel = 2, Yes = 6, No = 7 }
    public enum MessageBoxButton { OK = 0, OKCancel = 1, YesNoCancel = 3, YesNo = 4 }
    public enum MessageBoxImage { None = 0 }
    public struct Thickness { }
}

namespace System.Windows.Controls
{
    public class Control : FrameworkElement { }
    public class ContentControl : Control { }
    public class UserControl : ContentControl { }
    public class ItemsControl : Control { }
    public class ContextMenu : ItemsControl { }
    public class MenuItem : ItemsControl { }
    public class Panel : FrameworkElement { }
    public class Canvas : Panel { }
    public class Grid : Panel { }
    public class GridSplitter : Control { }
    public class Image : FrameworkElement { }
    public sealed class ItemCollection { }
    public class UIElementCollection { }
}

namespace System.Windows.Data
{
    public class Binding { }
    public class CollectionView { }
    public interface IValueConverter { }
    public interface IMultiValueConverter { }
}
