/*
 * Wraps a slider with step buttons whose clicks move the slider at once but commit the change to
 * Value later. Each click command turns off the slider's IsUpdateBinding, counts the step and
 * moves the slider by one. The matching increment or decrement command then turns updating back on
 * and applies the counted steps to Value, clamped between MinValue and MaxValue. It also resets
 * the count. The slider is found by name in the template, so the commands depend on the template
 * having been applied.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;

namespace DrabeVan.Controls
{
    public class TrackBar : SolverelControl
    {
        #region Dependency Properity
        public static readonly DependencyProperty MinValueProperty =
            DependencyProperty.Register("MinValue", typeof(double), typeof(TrackBar),
            new UIPropertyMetadata());

        public static readonly DependencyProperty MaxValueProperty =
            DependencyProperty.Register("MaxValue", typeof(double), typeof(TrackBar),
            new UIPropertyMetadata());

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(double), typeof(TrackBar),
            new UIPropertyMetadata());

        #endregion

        public TrackBar()
        {
            // Every instance takes its look from the application-level TrackBarStyle resource.
            Style = Application.Current.Resources["TrackBarStyle"] as Style;
        }

        private ICommand _incremantCommand;

        private ICommand _decrementCommand;

        private ICommand _decrementClickCommand;

        private ICommand _incremantClickCommand;

        #region Public properties

        public double MinValue
        {
            get { return (double)GetValue(MinValueProperty); }
            set { SetValue(MinValueProperty, value); }
        }

        public double MaxValue
        {
            get { return (double)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set
            {
                SetValue(ValueProperty, value);
            }
        }

        #endregion

        public ICommand IncremantCommand
        {
            get { return _incremantCommand ?? (_incremantCommand = new RelayCommand(IncrementCommndExecuted)); }
        }

        public ICommand DecrementCommand
        {
            get
            {
                return _decrementCommand ??
                       (_decrementCommand = new RelayCommand(DecrementCommndExecuted));
            }
        }

        public ICommand IncremantClickCommand
        {
            get
            {
                // Each click adds one to the pending offset and to the slider's own value, leaving
                // Value unchanged until IncremantCommand runs.
                return _incremantClickCommand ?? (_incremantClickCommand = new RelayCommand(() =>
                      {
                          slider.IsUpdateBinding = false;
                          _incrementOffset++;
                          slider.Value += 1.0;
                      }));
            }
        }

        public ICommand DecrementClickCommand
        {
            get
            {
                return _decrementClickCommand ?? (_decrementClickCommand = new RelayCommand(() =>
                      {
                          slider.IsUpdateBinding = false;
                          _decrementOffset++;
                          slider.Value -= 1.0;
                      }));
            }
        }

        /// <summary>
        /// Pending step counts from clicks, applied and set back to zero by the increment and
        /// decrement commands.
        /// </summary>
        private int _incrementOffset = 0;
        private int _decrementOffset = 0;
        private SliderUpdateSourceOnMouseLeave slider;

        public override void OnApplyTemplate()
        {
            // Both click and commit commands use this reference, so it must be found before any of
            // them runs.
            slider = GetTemplateChild("slider") as SliderUpdateSourceOnMouseLeave;
            base.OnApplyTemplate();
        }

        private void DecrementCommndExecuted()
        {
            slider.IsUpdateBinding = true;
            // Example: Value 2, MinValue 0, MaxValue 10 and three pending decrement clicks give
            // max(0, -1) = 0.
            Value = Math.Min(MaxValue, Math.Max(MinValue, Value - _decrementOffset));
            _decrementOffset = 0;
        }

        private void IncrementCommndExecuted()
        {
            slider.IsUpdateBinding = true;
            // Example: Value 5 with two pending increments gives 7, while Value 9 with two gives
            // 11, which is clamped to a MaxValue of 10.
            Value = Math.Min(MaxValue, Math.Max(MinValue, Value + _incrementOffset));
            _incrementOffset = 0;
        }
    }
}
