/*
 * Text box that reports through IsValid whether its text length is in range and falls back to the
 * last in-range text when editing ends. Handlers are attached only once the control loads, and the
 * text at that moment becomes the first fallback. Each change re-checks the length and records
 * in-range text; losing focus always restores the fallback, while Return restores it only when the
 * text is invalid.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DrabeVan.Controls
{

    /// <summary>
    /// Textbox с ограничением минимальной и максимальной длины текста
    /// </summary>
    public class RangeTextBox : TextBox
    {
        public static readonly DependencyProperty MinLengthProperty =
            DependencyProperty.Register("MinLength", typeof (int), 
            typeof (RangeTextBox), new PropertyMetadata(default(int)));
        public static readonly DependencyProperty IsValidProperty =
           DependencyProperty.Register("IsValid", typeof(bool),
           typeof (RangeTextBox), new UIPropertyMetadata(true));
        /// <summary>
        /// Last text whose length was in range, written back by SetLastValidText.
        /// </summary>
        private string _oldText;

        #region public properties
        public int MinLength
        {
            get { return (int)GetValue(MinLengthProperty); }
            set { SetValue(MinLengthProperty, value); }
        }

        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            private set { SetValue(IsValidProperty, value); }
        }
        #endregion 

        public RangeTextBox()
        {
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            _oldText = Text;
            // Subscribing here rather than in the constructor means that text set before loading
            // is neither checked nor recorded.
            TextChanged += OnTextChanged;
            LostFocus += OnLostFocus;
            KeyDown += OnKeyDown;
        }

        private void OnKeyDown(object sender, KeyEventArgs keyEventArgs)
        {
            if (keyEventArgs.Key == Key.Return && !IsValid)
            {
                SetLastValidText();
            }
        }

        private void OnLostFocus(object sender, RoutedEventArgs routedEventArgs)
        {
            SetLastValidText();
        }
 

        private void SetLastValidText()
        {
            // Assigning Text raises TextChanged, so OnTextChanged checks the restored value again.
            Text = _oldText;
            CaretIndex = _oldText.Length;
        }

        private void OnTextChanged(object sender, TextChangedEventArgs textChangedEventArgs)
        {
            // A MaxLength of zero means no upper limit, so with MinLength 3 and MaxLength 0 any
            // text of three or more characters passes. Invalid text leaves _oldText unchanged.
            if (Text.Length < MinLength || (MaxLength > 0 && Text.Length > MaxLength))
            {
                IsValid = false;
                return;
            }
            IsValid = true;
            _oldText = Text;
        }
    }
}
