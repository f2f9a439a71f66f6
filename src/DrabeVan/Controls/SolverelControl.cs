using System.Windows;
using System.Windows.Controls;
using ApplicationDiagnostics;

namespace DrabeVan.Controls
{
    /// <summary>
    /// Base of the library's templated controls: a Control that carries the Diagnostics object
    /// it logs through.
    /// </summary>
    public class SolverelControl : Control, ISolverelControl
    {
        public static readonly DependencyProperty DiagnosticsProperty = DependencyProperty.Register("Diagnostics",
            typeof(Diagnostics), typeof(SolverelControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        public Diagnostics Diagnostics
        {
            get { return (Diagnostics)GetValue(DiagnosticsProperty); }
            set { SetValue(DiagnosticsProperty, value); }
        }
    }

    /// <summary>
    /// Base of the library's canvases: a Canvas that carries the Diagnostics object it logs
    /// through.
    /// </summary>
    public class SolverelCanvasControl : Canvas, ISolverelControl
    {
        public static readonly DependencyProperty DiagnosticsProperty = SolverelControl.DiagnosticsProperty.AddOwner(typeof(SolverelCanvasControl));

        public Diagnostics Diagnostics
        {
            get { return (Diagnostics)GetValue(DiagnosticsProperty); }
            set { SetValue(DiagnosticsProperty, value); }
        }
    }
}
