// Stand-in for the spin boxes IntegerUpDown and DoubleUpDown (namespace Microsoft.Windows.Controls)
// of an old WPF toolkit that no registry serves. Written from the program's calls: a text box whose
// Text and nullable Value follow each other, clamped to Minimum/Maximum, stepped by Increment with
// the Up/Down keys and the mouse wheel, raising ValueChanged with the old and new value.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Microsoft.Windows.Controls
{
    /// <summary>
    /// Spin boxes built here as plain text boxes with no up and down buttons, unlike the toolkit's
    /// IntegerUpDown and DoubleUpDown, which draw a spinner beside the text. In this class,
    /// stepping works only through the Up and Down keys and the mouse wheel.
    /// </summary>
    public abstract class UpDownBase<T> : TextBox where T : struct, IComparable<T>
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(T?),
            typeof(UpDownBase<T>), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                OnValueChanged, CoerceValue));

        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum", typeof(T?),
            typeof(UpDownBase<T>), new UIPropertyMetadata(null, OnLimitChanged));

        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(T?),
            typeof(UpDownBase<T>), new UIPropertyMetadata(null, OnLimitChanged));

        public static readonly DependencyProperty IncrementProperty = DependencyProperty.Register("Increment", typeof(T),
            typeof(UpDownBase<T>), new UIPropertyMetadata(default(T)));

        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent("ValueChanged",
            RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<object>), typeof(UpDownBase<T>));

        private bool _isSyncing;

        protected UpDownBase(T increment)
        {
            Increment = increment;
        }

        public event RoutedPropertyChangedEventHandler<object> ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }

        public T? Value
        {
            get { return (T?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public T? Minimum
        {
            get { return (T?)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public T? Maximum
        {
            get { return (T?)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public T Increment
        {
            get { return (T)GetValue(IncrementProperty); }
            set { SetValue(IncrementProperty, value); }
        }

        protected abstract bool TryParse(string text, out T value);

        protected abstract string Format(T value);

        protected abstract T Add(T value, T increment, int sign);

        /// <summary>
        /// Typed text sets Value; an empty box sets null, text that is no number keeps Value.
        /// </summary>
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (_isSyncing)
            {
                return;
            }
            T parsed;
            if (string.IsNullOrEmpty(Text))
            {
                syncValue(null);
            }
            else if (TryParse(Text, out parsed))
            {
                syncValue(parsed);
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            if (e.Handled || IsReadOnly)
            {
                return;
            }
            if (e.Key == Key.Up || e.Key == Key.Down)
            {
                step(e.Key == Key.Up ? 1 : -1);
                e.Handled = true;
            }
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            base.OnMouseWheel(e);
            if (!e.Handled && IsKeyboardFocusWithin && !IsReadOnly && e.Delta != 0)
            {
                step(e.Delta > 0 ? 1 : -1);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Leaving the box shows Value in its own format again.
        /// </summary>
        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            showValue(Value);
        }

        private void step(int sign)
        {
            var start = Value ?? Minimum ?? default(T);
            Value = Add(start, Increment, sign);
            SelectAll();
        }

        private void syncValue(T? value)
        {
            _isSyncing = true;
            try
            {
                Value = value;
            }
            finally
            {
                _isSyncing = false;
            }
        }

        private void showValue(T? value)
        {
            var text = value.HasValue ? Format(value.Value) : string.Empty;
            if (Text == text)
            {
                return;
            }
            _isSyncing = true;
            try
            {
                Text = text;
            }
            finally
            {
                _isSyncing = false;
            }
        }

        private static object CoerceValue(DependencyObject d, object value)
        {
            var upDown = (UpDownBase<T>)d;
            var typed = (T?)value;
            if (!typed.HasValue)
            {
                return value;
            }
            var result = typed.Value;
            if (upDown.Minimum.HasValue && result.CompareTo(upDown.Minimum.Value) < 0)
            {
                result = upDown.Minimum.Value;
            }
            if (upDown.Maximum.HasValue && result.CompareTo(upDown.Maximum.Value) > 0)
            {
                result = upDown.Maximum.Value;
            }
            return result;
        }

        private static void OnLimitChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.CoerceValue(ValueProperty);
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var upDown = (UpDownBase<T>)d;
            if (!upDown._isSyncing)
            {
                upDown.showValue((T?)e.NewValue);
            }
            upDown.RaiseEvent(new RoutedPropertyChangedEventArgs<object>(e.OldValue, e.NewValue, ValueChangedEvent));
        }
    }

    public class IntegerUpDown : UpDownBase<int>
    {
        public IntegerUpDown() : base(1)
        {
        }

        protected override bool TryParse(string text, out int value)
        {
            return int.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out value);
        }

        protected override string Format(int value)
        {
            return value.ToString(CultureInfo.CurrentCulture);
        }

        protected override int Add(int value, int increment, int sign)
        {
            return value + sign * increment;
        }
    }

    public class DoubleUpDown : UpDownBase<double>
    {
        public DoubleUpDown() : base(1.0)
        {
        }

        protected override bool TryParse(string text, out double value)
        {
            return double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out value);
        }

        protected override string Format(double value)
        {
            return value.ToString(CultureInfo.CurrentCulture);
        }

        protected override double Add(double value, double increment, int sign)
        {
            return value + sign * increment;
        }
    }
}
