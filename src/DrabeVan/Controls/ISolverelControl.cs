/*
 * Declares a contract for controls that expose a settable Diagnostics object.
 */
using System.Windows;
using ApplicationDiagnostics;

namespace DrabeVan.Controls
{
    public interface ISolverelControl
    {
        Diagnostics Diagnostics { get; set; }
    }
}
