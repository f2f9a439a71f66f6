/*
 * IntegerUpDown that writes Value to its binding source through UpdateSource. Changes made while
 * the left mouse button is down are held and written once on release, and other changes are
 * written immediately. The handlers are attached on Loaded and removed on Unloaded, so changes
 * while unloaded are not handled. Unlike the double control, values are not rounded.
 */
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Microsoft.Windows.Controls;


namespace DrabeVan.Controls.UpDownControl
{
    public class ExplicitUpdateIntegerUpDown : IntegerUpDown
    {
        /// <summary>
        /// True from a left-button press until its release; defers writes to the source.
        /// </summary>
        private bool _isMouseDown;

        /// <summary>
        /// Pending-change flag, set on each value change and cleared by every UpdateBindingValue
        /// call.
        /// </summary>
        private bool _isChange;
        
        public ExplicitUpdateIntegerUpDown()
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
            // A press and release that changed nothing writes nothing.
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
            // which writes that restored value.
            if (Value == null)
            {                
                Value = (int?) routedPropertyChangedEventArgs.OldValue;
            }

            if (_isMouseDown == false)
            {
                UpdateBindingValue();
            }
        }

        private void UpdateBindingValue()
        {
            BindingExpression bindingExpression = BindingOperations.GetBindingExpression(this, ValueProperty);
            if (bindingExpression != null)
            {
                bindingExpression.UpdateSource();
            }
            
            _isChange = false;
        }
    }
}
