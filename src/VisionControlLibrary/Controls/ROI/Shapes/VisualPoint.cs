/*
 * Positions a draggable point through the Left and Top dependency properties: each change to
 * either one rebuilds the RenderTransform as a translation to (Left, Top) and then raises
 * PositionChanged. PointId is a plain integer tag, -1 until set, whose changes move nothing and
 * raise no event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace VisionControlLibrary.Controls.ROI.Shapes
{
    public class VisualPoint : Thumb, IMovable
    {
        /// <summary>
        /// Raised after the translation is updated, once per changed coordinate, so moving both
        /// Left and Top raises it twice and the first handler call sees a half-updated position.
        /// </summary>
        public event EventHandler PositionChanged;

        public static readonly DependencyProperty LeftProperty;
        public static readonly DependencyProperty TopProperty;
        public static readonly DependencyProperty PointIdProperty;

        static VisualPoint()
        {
            LeftProperty = DependencyProperty.Register("Left", typeof(double), typeof(VisualPoint), new UIPropertyMetadata(0.0, onLeftPropertyChanged));
            TopProperty = DependencyProperty.Register("Top", typeof(double), typeof(VisualPoint), new UIPropertyMetadata(0.0, onTopPropertyChanged));
            PointIdProperty = DependencyProperty.Register("PointId", typeof(int), typeof(VisualPoint), new UIPropertyMetadata(-1));
            // Makes WPF look up the default style keyed by the VisualPoint type instead of using
            // Thumb's look.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VisualPoint), new FrameworkPropertyMetadata(typeof(VisualPoint)));
        }

        public int PointId
        {
            get { return (int)GetValue(PointIdProperty); }
            set { SetValue(PointIdProperty, value); }
        }

        public double Top
        {
            get { return (double)GetValue(TopProperty); }
            set { SetValue(TopProperty, value); }
        }

        public double Left
        {
            get { return (double)GetValue(LeftProperty); }
            set { SetValue(LeftProperty, value); }
        }

        private static void onLeftPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            VisualPoint visualPoint = d as VisualPoint;
            if (visualPoint == null) return;

            // The offset lives in RenderTransform, so layout is unaffected; with Top at 5, setting
            // Left to 10 yields TranslateTransform(10, 5).
            visualPoint.RenderTransform = new TranslateTransform((double)e.NewValue, visualPoint.Top);

            if (visualPoint.PositionChanged != null)
            {
                visualPoint.PositionChanged.Invoke(visualPoint, EventArgs.Empty);
            }
        }

        private static void onTopPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            VisualPoint visualPoint = d as VisualPoint;
            if (visualPoint == null) return;

            // Keeps the current Left so only the vertical offset changes.
            visualPoint.RenderTransform = new TranslateTransform(visualPoint.Left, (double)e.NewValue);

            if (visualPoint.PositionChanged != null)
            {
                visualPoint.PositionChanged.Invoke(visualPoint, EventArgs.Empty);
            }
        }
    }
}
