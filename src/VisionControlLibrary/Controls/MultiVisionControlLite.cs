/*
 * A template-driven WPF control that holds zoom, frame-rate and result-visibility state as
 * dependency properties for its template to bind to. It also offers three zoom commands, each
 * built on first read and then cached, that read and write Zoom through its dependency property.
 * Zoom starts at and resets to one absolute value, and steps by a fixed offset between a minimum
 * and a maximum taken from shared constants.
 */
using GalaSoft.MvvmLight.CommandWpf;
using System.Windows;
using System.Windows.Controls;

namespace VisionControlLibrary.Controls
{
    public class MultiVisionControlLite : Control
    {
        #region Fields
        /// <summary>
        /// Each stays null until its command property is first read, so every later read returns
        /// the same command instance.
        /// </summary>
        private RelayCommand _zoomInCommand;
        private RelayCommand _zoomOutCommand;
        private RelayCommand _zoomToFitCommand;

        public static readonly DependencyProperty ZoomProperty;
        public static readonly DependencyProperty ResultsVisibilityProperty;
        public static readonly DependencyProperty IsFrameRateVisibleProperty;
        public static readonly DependencyProperty FrameRateProperty;
        #endregion

        #region Constructor
        static MultiVisionControlLite()
        {
            // The default is the value that ZoomToFitCommand restores, so on a new control that
            // command reports it cannot execute.
            ZoomProperty = DependencyProperty.Register(
                "Zoom", typeof(double), typeof(MultiVisionControlLite), new UIPropertyMetadata(UIController.Helpers.Constants.ZoomAbsoluteValue));

            ResultsVisibilityProperty = DependencyProperty.Register(
                "ResultsVisibility", typeof(Visibility), typeof(MultiVisionControlLite), new UIPropertyMetadata(Visibility.Visible));

            IsFrameRateVisibleProperty = DependencyProperty.Register(
                "IsFrameRateVisible", typeof(bool), typeof(MultiVisionControlLite), new UIPropertyMetadata(false));

            // No default is given, so the property system uses the decimal default of zero.
            FrameRateProperty = DependencyProperty.Register(
             "FrameRate", typeof(decimal), typeof(MultiVisionControlLite), new UIPropertyMetadata());

            // Re-keys the default style to this type so WPF looks up a theme style keyed by
            // MultiVisionControlLite; without it the control would not get its own template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MultiVisionControlLite), new FrameworkPropertyMetadata(typeof(MultiVisionControlLite)));
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets framerate
        /// </summary>
        public decimal FrameRate
        {
            get { return (decimal)GetValue(FrameRateProperty); }
            set { SetValue(FrameRateProperty, value); }
        }

        /// <summary>
        /// Gets or sets frame rate visibility
        /// </summary>
        public bool IsFrameRateVisible
        {
            get { return (bool)GetValue(IsFrameRateVisibleProperty); }
            set { SetValue(IsFrameRateVisibleProperty, value); }
        }

        /// <summary>
        /// Gets or sets visibility for inspection results
        /// </summary>
        public Visibility ResultsVisibility
        {
            get { return (Visibility)GetValue(ResultsVisibilityProperty); }
            set { SetValue(ResultsVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets zoom
        /// </summary>
        public double Zoom
        {
            get { return (double)GetValue(ZoomProperty); }
            set { SetValue(ZoomProperty, value); }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Gets zoom in operation
        /// </summary>
        public RelayCommand ZoomInCommand
        {
            get
            {
                // Checks the limit before stepping, so the last step can carry Zoom past the
                // maximum by less than one offset. WPF's command manager requeries CanExecute, so
                // a bound button turns off once the limit is reached.
                return _zoomInCommand ?? (_zoomInCommand =
                    new RelayCommand(() => { Zoom += UIController.Helpers.Constants.ZoomOffsetValue; }, () => Zoom < UIController.Helpers.Constants.ZoomMaxValue));
            }
        }

        /// <summary>
        /// Gets zoom out operation
        /// </summary>
        public RelayCommand ZoomOutCommand
        {
            get
            {
                // Works like ZoomInCommand but steps down while Zoom is above the minimum, and can
                // likewise end below it by less than one offset.
                return _zoomOutCommand ?? (_zoomOutCommand =
                    new RelayCommand(() => { Zoom -= UIController.Helpers.Constants.ZoomOffsetValue; }, () => Zoom > UIController.Helpers.Constants.ZoomMinValue));
            }
        }

        /// <summary>
        /// Gets zoom to fit operation
        /// </summary>
        public RelayCommand ZoomToFitCommand
        {
            get
            {
                // Enabled only while Zoom is not exactly equal to the absolute value.
                return _zoomToFitCommand ?? (_zoomToFitCommand =
                                            new RelayCommand(() => { Zoom = UIController.Helpers.Constants.ZoomAbsoluteValue; }, () => Zoom != UIController.Helpers.Constants.ZoomAbsoluteValue));
            }
        }

        #endregion
    }
}
