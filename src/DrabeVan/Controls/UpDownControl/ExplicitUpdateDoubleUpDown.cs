/*
 * DoubleUpDown that writes Value to its binding source by calling UpdateSource itself. A change
 * made while the left mouse button is held only sets a pending flag, and the source is written
 * once on release; any other change is written at once. The handlers exist only between Loaded and
 * Unloaded, and each handled value is rounded to ten decimal places.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Microsoft.Windows.Controls;

namespace DrabeVan.Controls.UpDownControl
{
    public class ExplicitUpdateDoubleUpDown : DoubleUpDown
    {
        /// <summary>
        /// True from a left-button press anywhere in the control until its release; while set,
        /// writes are deferred.
        /// </summary>
        private bool _isMouseDown;

        /// <summary>
        /// Marks a change not yet written to the source; UpdateBindingValue clears it.
        /// </summary>
        private bool _isChange;

        public ExplicitUpdateDoubleUpDown()
        {
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            PreviewMouseLeftButtonDown += OnPreviewMouseLeftButtonDown;
            PreviewMouseLeftButtonUp += OnPreviewMouseLeftButtonUp;
            ValueChanged += OnValueChanged;
        }

        private void OnUnloaded(object sender, RoutedEventArgs routedEventArgs)
        {
            PreviewMouseLeftButtonDown -= OnPreviewMouseLeftButtonDown;
            PreviewMouseLeftButtonUp -= OnPreviewMouseLeftButtonUp;
            ValueChanged -= OnValueChanged;
        }

        private void OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            if (_isChange)
            {
                UpdateBindingValue();
            }

            _isMouseDown = false;
        }

        private void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            _isMouseDown = true;
        }

        private void OnValueChanged(object sender, RoutedPropertyChangedEventArgs<object> routedPropertyChangedEventArgs)
        {
            _isChange = true;

            // A cleared field gets its previous value back; the assignment re-enters this handler,
            // which rounds and writes the restored value.
            if (Value == null)
            {                
                Value = (double?)routedPropertyChangedEventArgs.OldValue;
            }

            // Values that fit in decimal are rounded, e.g. 0.1 + 0.2 = 0.30000000000000004 becomes
            // 0.3; larger values skip this because Convert.ToDecimal would overflow, and a null
            // Value becomes 0.
            if (Value == null || Math.Abs(Value.Value) < (double)decimal.MaxValue)
            {
                Value = Convert.ToDouble(Math.Round(Convert.ToDecimal(Value), 10));
            }

            if (_isMouseDown == false)
            {
                UpdateBindingValue();
            }
        }

        private void UpdateBindingValue()
        {
            // Without a binding on ValueProperty nothing is written, but the pending flag is still
            // cleared.
            BindingExpression bindingExpression = BindingOperations.GetBindingExpression(this, ValueProperty);
            if (bindingExpression != null)
            {
                bindingExpression.UpdateSource();
            }     
            
            _isChange = false;
        }
    }
}
