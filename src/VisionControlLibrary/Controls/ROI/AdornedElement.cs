using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using VisionControlLibrary.Controls.ROI.Helpers;
using VisionControlLibrary.Controls.ROI.Helpers.Utils;

namespace VisionControlLibrary.Controls.ROI
{
    /// <summary>
    /// Base of the shapes the ROI adorners work on: a draggable element with a position on the
    /// image canvas (Left, Top), a rotation Angle about its centre and the bounding area
    /// (Bounding*) it has to stay in.
    /// </summary>
    public class AdornedElement : Thumb, IMovable
    {
        public static readonly DependencyProperty LeftProperty = DependencyProperty.Register("Left", typeof(double),
            typeof(AdornedElement), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnLeftChanged));

        public static readonly DependencyProperty TopProperty = DependencyProperty.Register("Top", typeof(double),
            typeof(AdornedElement), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTopChanged));

        public static readonly DependencyProperty AngleProperty = DependencyProperty.Register("Angle", typeof(double),
            typeof(AdornedElement), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnAngleChanged));

        public static readonly DependencyProperty BoundingLeftProperty = DependencyProperty.Register("BoundingLeft", typeof(double),
            typeof(AdornedElement), new UIPropertyMetadata(0.0, OnBoundingChanged));

        public static readonly DependencyProperty BoundingTopProperty = DependencyProperty.Register("BoundingTop", typeof(double),
            typeof(AdornedElement), new UIPropertyMetadata(0.0, OnBoundingChanged));

        public static readonly DependencyProperty BoundingWidthProperty = DependencyProperty.Register("BoundingWidth", typeof(double),
            typeof(AdornedElement), new UIPropertyMetadata(0.0, OnBoundingChanged));

        public static readonly DependencyProperty BoundingHeightProperty = DependencyProperty.Register("BoundingHeight", typeof(double),
            typeof(AdornedElement), new UIPropertyMetadata(0.0, OnBoundingChanged));

        public static readonly DependencyProperty ProportionalResizingProperty = DependencyProperty.Register("ProportionalResizing",
            typeof(bool), typeof(AdornedElement), new UIPropertyMetadata(false));

        public static readonly DependencyProperty IsMoveAdornerProperty = DependencyProperty.Register("IsMoveAdorner",
            typeof(bool), typeof(AdornedElement), new UIPropertyMetadata(false));

        /// <summary>
        /// The first four changes are the initial assignment of the four bounding values; the
        /// count stops at five, the state in which later changes are real moves of the area.
        /// </summary>
        private const int BOUND_CHANGES_AFTER_SETUP = 5;

        private EnumRoiSides _changedSide = EnumRoiSides.None;

        /// <summary>
        /// Raised after every change of one of the bounding values.
        /// </summary>
        public event EventHandler BoundingRectChanged;

        public double Left
        {
            get { return (double)GetValue(LeftProperty); }
            set { SetValue(LeftProperty, value); }
        }

        public double Top
        {
            get { return (double)GetValue(TopProperty); }
            set { SetValue(TopProperty, value); }
        }

        /// <summary>
        /// Rotation in degrees about the centre, kept in the element's RotateTransform.
        /// </summary>
        public double Angle
        {
            get { return (double)GetValue(AngleProperty); }
            set { SetValue(AngleProperty, value); }
        }

        public double BoundingLeft
        {
            get { return (double)GetValue(BoundingLeftProperty); }
            set { SetValue(BoundingLeftProperty, value); }
        }

        public double BoundingTop
        {
            get { return (double)GetValue(BoundingTopProperty); }
            set { SetValue(BoundingTopProperty, value); }
        }

        public double BoundingWidth
        {
            get { return (double)GetValue(BoundingWidthProperty); }
            set { SetValue(BoundingWidthProperty, value); }
        }

        public double BoundingHeight
        {
            get { return (double)GetValue(BoundingHeightProperty); }
            set { SetValue(BoundingHeightProperty, value); }
        }

        public bool ProportionalResizing
        {
            get { return (bool)GetValue(ProportionalResizingProperty); }
            set { SetValue(ProportionalResizingProperty, value); }
        }

        /// <summary>
        /// True while the element is being dragged.
        /// </summary>
        public bool IsMoveAdorner
        {
            get { return (bool)GetValue(IsMoveAdornerProperty); }
            set { SetValue(IsMoveAdornerProperty, value); }
        }

        /// <summary>
        /// Number of bounding value changes, counted up to five.
        /// </summary>
        public int CountBoundChange { get; private set; }

        /// <summary>
        /// Set while a click adds the element to the current selection instead of replacing it.
        /// </summary>
        public bool AddToSelectionGroup { get; set; }

        /// <summary>
        /// Elements selected together with this one.
        /// </summary>
        public IList<AdornedElement> ElementsGroup { get; set; }

        /// <summary>
        /// The side changed by the last resize.
        /// </summary>
        public EnumRoiSides ChangedSide
        {
            get { return _changedSide; }
            set
            {
                _changedSide = value;
                NotifyThatChangedSideNameWasChanged();
            }
        }

        protected virtual void NotifyThatChangedSideNameWasChanged()
        {
        }

        protected virtual void OnBoundingRectChanged()
        {
        }

        /// <summary>
        /// Left and Top place the element on its canvas.
        /// </summary>
        private static void OnLeftChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Canvas.SetLeft((UIElement)d, (double)e.NewValue);
        }

        private static void OnTopChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Canvas.SetTop((UIElement)d, (double)e.NewValue);
        }

        private static void OnAngleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TransformUtils.SetRotateTransform((AdornedElement)d, new RotateTransform((double)e.NewValue));
        }

        private static void OnBoundingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = (AdornedElement)d;
            if (element.CountBoundChange < BOUND_CHANGES_AFTER_SETUP)
            {
                element.CountBoundChange++;
            }
            element.OnBoundingRectChanged();
            var handler = element.BoundingRectChanged;
            if (handler != null)
            {
                handler(element, EventArgs.Empty);
            }
        }
    }
}
