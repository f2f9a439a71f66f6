/*
 * Exposes two values through the dependency property system for templates and bindings to read: a
 * collection of diagnostic settings and an integer view selector. The control holds no logic
 * beyond storing and returning them.
 */
using System.Collections.ObjectModel;
using System.Windows;
using Common.Interfaces.Statistics;

namespace DrabeVan.Controls
{
    public class DiagnosticCharts : SolverelControl
    {
        /// <summary>
        /// Identifies the <see cref="ViewType"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ViewTypeProperty =
            DependencyProperty.Register("ViewType", typeof(int), typeof(DiagnosticCharts),
                                        new PropertyMetadata());

        /// <summary>
        /// Registered without a default value, so it reads null until a binding or setter supplies
        /// a collection.
        /// </summary>
        public static readonly DependencyProperty DiagnosticsSourceProperty =
            DependencyProperty.Register("DiagnosticsSource", typeof(ObservableCollection<IDiagnosticSettings>), typeof(DiagnosticCharts), new UIPropertyMetadata());

        public ObservableCollection<IDiagnosticSettings> DiagnosticsSource
        {
            get { return (ObservableCollection<IDiagnosticSettings>)GetValue(DiagnosticsSourceProperty); }
            set { SetValue(DiagnosticsSourceProperty, value); }
        }

        public int ViewType
        {
            // The unboxing cast cannot fail on an unset property, because an int property
            // registered without a default reads as 0.
            get { return (int)GetValue(ViewTypeProperty); }
            set { SetValue(ViewTypeProperty, value); }
        }
    }
}
