/*
 * Slider that pushes Value to its binding source when a mouse button is released after the value
 * changed during the press. While IsUpdateBinding is true, which is the default, it also pushes
 * every single change straight away. _isMouseDown tracks the press and _sliderValueChanged records
 * a change made during it, and OnPreviewMouseUp reads and resets both flags. Handlers are attached
 * on Loaded and removed on Unloaded, so nothing is tracked while the slider is unloaded.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;

namespace DrabeVan.Controls
{
    /// <summary>
    /// Custom <see cref="Slider"/> control that updated its <see cref="RangeBase.ValueProperty"/> Binding
    /// when the <see cref="MouseButton"/> is released.
    /// </summary>
    public class SliderUpdateSourceOnMouseLeave : Slider
    {
        /// <summary>
        /// Set it to false so the source is updated only on mouse up.
        /// </summary>
        public static readonly DependencyProperty IsUpdateBindingProperty =
            DependencyProperty.Register("IsUpdateBinding", typeof (bool), typeof (SliderUpdateSourceOnMouseLeave),
                                        new UIPropertyMetadata(true));

        private bool _isMouseDown;
        private bool _sliderValueChanged;

        public bool IsUpdateBinding
        {
            get { return (bool) GetValue(IsUpdateBindingProperty); }
            set { SetValue(IsUpdateBindingProperty, value); }
        }

        public SliderUpdateSourceOnMouseLeave()
        {
            _sliderValueChanged = false;

            // A slider that is unloaded and then loaded again subscribes again.
            Loaded += SliderUpdateSourceOnMouseLeaveLoaded;
            Unloaded += SliderUpdateSourceOnMouseLeaveUnloaded;
        }

        private void SliderUpdateSourceOnMouseLeaveUnloaded(object sender, RoutedEventArgs e)
        {
            PreviewMouseDown -= OnPreviewMouseDown;
            PreviewMouseUp -= OnPreviewMouseUp;
            ValueChanged -= OnValueChanged;
        }

        private void SliderUpdateSourceOnMouseLeaveLoaded(object sender, RoutedEventArgs e)
        {
            PreviewMouseDown += OnPreviewMouseDown;
            PreviewMouseUp += OnPreviewMouseUp;
            ValueChanged += OnValueChanged;
        }

        private void OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            _isMouseDown = true;
        }

        private void OnPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Commits only if the value changed while a button was pressed. The event passes on
            // unhandled, so the thumb ends its drag and releases the mouse.
            if (_sliderValueChanged)
            {
                // Null when Value has no binding, in which case nothing is pushed.
                BindingExpression binding = BindingOperations.GetBindingExpression(this, ValueProperty);

                if (binding != null)
                    binding.UpdateSource();

                ((Slider)sender).Focus();

                _sliderValueChanged = false;
            }

            // Reset on every release, whether or not anything was committed.
            _isMouseDown = false;
        }

        private void OnValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Only changes made while a button is held count, so changes from the keyboard or from
            // code do not set the flag.
            if (_isMouseDown)
                _sliderValueChanged = true;
            // When this is true, the commit on mouse up repeats an update that has already been
            // made.
            if (IsUpdateBinding)
            {
                BindingExpression binding = BindingOperations.GetBindingExpression(this, ValueProperty);

                if (binding != null)
                    binding.UpdateSource();
            }
        }
    }
}
