using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DrabeVan.Controls
{
    /// <summary>
    /// This is inteded use for voiding scatch on the slider while changing value's
    /// to preview only the last value after mouse up using MouseUpValue.
    /// </summary>
    public class SliderUpdateSourceOnMouseUp : Slider
    {
        /// <summary>
        /// Holds the value captured on the last mouse release. Binding to this instead of Value
        /// gives one update per drag rather than one per step.
        /// </summary>
        public static readonly DependencyProperty MouseUpValueProperty = DependencyProperty.Register(
        "MouseUpValue", typeof(int), typeof(SliderUpdateSourceOnMouseUp),
        new UIPropertyMetadata(0));

        public SliderUpdateSourceOnMouseUp()
        {
            // The handler is attached only while the slider is loaded. Each reload re-adds it
            // after unload removed it, so it is never attached twice.
            Loaded += SliderUpdateSourceOnMouseUpLoaded;
            Unloaded += SliderUpdateSourceOnMouseUpUnloaded;
        }

        public int MouseUpValue
        {
            get { return (int) GetValue(MouseUpValueProperty); }
            set { SetValue(MouseUpValueProperty, value); }
        }

        /// <summary>
        /// Unsubscribe from mouse up event
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void SliderUpdateSourceOnMouseUpUnloaded(object sender, RoutedEventArgs e)
        {
            PreviewMouseUp -= OnPreviewMouseUp;
        }

        /// <summary>
        /// Subscribe to mouse up event
        /// </summary>
        /// <param name="sender">_The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void SliderUpdateSourceOnMouseUpLoaded(object sender, RoutedEventArgs e)
        {
            PreviewMouseUp += OnPreviewMouseUp;
        }

        /// <summary>
        /// Stores the current value as the mouse up value.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The instance containing the event data.</param>
        private void OnPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // The cast truncates toward zero, so a Value of 4.9 is stored as 4.
            MouseUpValue = (int) Value;
            ((Slider)sender).Focus();
        }
    }
}
