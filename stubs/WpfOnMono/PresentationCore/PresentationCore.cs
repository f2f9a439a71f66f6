// Test-only stand-in for WPF's PresentationCore assembly. Mono has no WPF, and it refuses to load a
// class whose method signatures name a type it cannot find (the device client's interface names
// BitmapSource, for example). This assembly carries the same name and public key (delay-signed
// with the public key only) so that such classes load in tests under Mono. The types are empty
// shells: nothing here draws, decodes or renders. It is copied next to the tests only.
namespace System.Windows
{
    public class UIElement : System.Windows.Media.Visual { }
    public enum Visibility { Visible, Hidden, Collapsed }
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);
    public class RoutedEventArgs : EventArgs { }
}

namespace System.Windows.Input
{
    public class MouseEventArgs : System.Windows.RoutedEventArgs { }
    public class MouseButtonEventArgs : MouseEventArgs { }
    public delegate void MouseEventHandler(object sender, MouseEventArgs e);
    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);
}

namespace System.Windows.Media
{
    public abstract class Visual : System.Windows.DependencyObject { }
    public abstract class ImageSource : System.Windows.Freezable { protected override System.Windows.Freezable CreateInstanceCore() { return null; } }
    public struct PixelFormat { }
    public static class PixelFormats { }
    public sealed class PointCollection { }
    public enum Stretch { None, Fill, Uniform, UniformToFill }
    public abstract class Transform { }
    public sealed class RotateTransform : Transform { }
    public sealed class ScaleTransform : Transform { }
    public sealed class TranslateTransform : Transform { }
    public sealed class TransformGroup : Transform { }
    public sealed class TransformCollection { }
    public static class VisualTreeHelper { }
}

namespace System.Windows.Media.Media3D
{
    public abstract class Visual3D : System.Windows.DependencyObject { }
}

namespace System.Windows.Media.Imaging
{
    public abstract class BitmapSource : System.Windows.Media.ImageSource { }
    public sealed class BitmapImage : BitmapSource { }
    public sealed class BitmapFrame : BitmapSource { }
    public sealed class CroppedBitmap : BitmapSource { }
    public sealed class FormatConvertedBitmap : BitmapSource { }
    public sealed class TransformedBitmap : BitmapSource { }
    public sealed class RenderTargetBitmap : BitmapSource { }
    public sealed class BitmapPalette { }
    public static class BitmapPalettes { }
    public enum BitmapCacheOption { Default, OnDemand, OnLoad, None }
    [Flags] public enum BitmapCreateOptions { None = 0 }
    public abstract class BitmapDecoder { }
    public sealed class BmpBitmapDecoder : BitmapDecoder { }
    public abstract class BitmapEncoder { }
    public sealed class BmpBitmapEncoder : BitmapEncoder { }
    public sealed class GifBitmapEncoder : BitmapEncoder { }
    public sealed class JpegBitmapEncoder : BitmapEncoder { }
    public sealed class TiffBitmapEncoder : BitmapEncoder { }
    public sealed class PngBitmapEncoder : BitmapEncoder { }
}
