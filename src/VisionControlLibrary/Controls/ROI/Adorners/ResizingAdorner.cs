/*
 * Places eight drag thumbs around a region-of-interest element and turns each drag into a resize
 * of one side or two, using the element's rotation angle. The constructor builds and styles the
 * thumbs. It then wires each thumb's DragDelta to a side or corner handler and sends every
 * DragStarted and DragCompleted to the base class. Corner handlers are built from side handlers.
 * When the middle thumbs are hidden, a corner drag becomes one delta of equal size on both axes,
 * and the second side moves only if the first one was accepted. Each accepted resize goes through
 * ResizeElement.RepositionElementAfterResize and then ElementShapeChanged, while ArrangeOverride
 * lays out the thumbs and refreshes their cursors on every pass.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using VisionControlLibrary.Controls.ROI.Adorners.Base;
using VisionControlLibrary.Controls.ROI.Helpers;
using VisionControlLibrary.Controls.ROI.Helpers.Cursor;
using VisionControlLibrary.Controls.ROI.Helpers.Utils;
using VisionControlLibrary.Controls.ROI.ShapeChange;

namespace VisionControlLibrary.Controls.ROI.Adorners
{
    public class ResizingAdorner : AdornerBase
    {
        /// <summary>
        /// Thumbs run clockwise from the top-left, as wired in the constructor: 0 TopLeft, 1 Top, 2
        /// TopRight, 3 Right, 4 BottomRight, 5 Bottom, 6 BottomLeft, 7 Left, so even indices are
        /// corners and odd indices are edge middles.
        /// </summary>
        private readonly Thumb[] _resizeThumbs;
        /// <summary>
        /// Owns the thumbs as this adorner's visual children; VisualChildrenCount and
        /// GetVisualChild read straight from it.
        /// </summary>
        private readonly VisualCollection _visualChildren;
        private bool _isCornerThumbsVisible;
        private bool _isMiddleThumbsVisible;

        public ResizingAdorner(AdornedElement adornedElement, int type)
            : base(adornedElement)
        {
            // Both flags start true, so edge thumbs span whole edges and corner thumbs are
            // arranged until a caller turns either off.
            IsCornerThumbsVisible = true;
            IsMiddleThumbsVisible = true;
            _visualChildren = new VisualCollection(this);
            _resizeThumbs = new Thumb[8];
            // The minimum size is copied once here; every side handler rejects a drag that would
            // take the element below it.
            MinWidth = adornedElement.MinWidth;
            MinHeight = adornedElement.MinHeight;
            
            // The thumbs must exist before the handler wiring below indexes into the array, and
            // type picks which style set they get.
            buildAdornerCorners(type);

            // Cursors are chosen by casting each array index to ResizeIndeces, so this
            // index-to-side mapping must follow that enum's numeric order.
            _resizeThumbs[0].DragDelta += handleTopLeft;
            _resizeThumbs[1].DragDelta += handleTop;
            _resizeThumbs[2].DragDelta += handleTopRight;
            _resizeThumbs[3].DragDelta += handleRight;
            _resizeThumbs[4].DragDelta += handleBottomRight;
            _resizeThumbs[5].DragDelta += handleBottom;
            _resizeThumbs[6].DragDelta += handleBottomLeft;
            _resizeThumbs[7].DragDelta += handleLeft;

            // Every per-thumb DragStarted wrapper only forwards to the base DragStarted, so all
            // eight behave the same at drag start.
            _resizeThumbs[0].DragStarted += topLeftDragStarted;
            _resizeThumbs[1].DragStarted += topDragStarted;
            _resizeThumbs[2].DragStarted += topRightDragStarted;
            _resizeThumbs[3].DragStarted += rightDragStarted;
            _resizeThumbs[4].DragStarted += bottomRightDragStarted;
            _resizeThumbs[5].DragStarted += bottomDragStarted;
            _resizeThumbs[6].DragStarted += bottomLeftDragStarted;
            _resizeThumbs[7].DragStarted += leftDragStarted;

            _resizeThumbs[0].DragCompleted += DragCompleted;
            _resizeThumbs[1].DragCompleted += DragCompleted;
            _resizeThumbs[2].DragCompleted += DragCompleted;
            _resizeThumbs[3].DragCompleted += DragCompleted;
            _resizeThumbs[4].DragCompleted += DragCompleted;
            _resizeThumbs[5].DragCompleted += DragCompleted;
            _resizeThumbs[6].DragCompleted += DragCompleted;
            _resizeThumbs[7].DragCompleted += DragCompleted;
        }

        /// <summary>
        /// Changing this flag calls UpdateLayout so that ArrangeOverride runs again with the new
        /// corner layout.
        /// </summary>
        public bool IsCornerThumbsVisible
        {
            get { return _isCornerThumbsVisible; }
            set
            {
                _isCornerThumbsVisible = value;
                UpdateLayout();
            }
        }

        /// <summary>
        /// Besides the layout, this flag changes how corner drags resize: independent axes when
        /// true, equal deltas on both axes when false.
        /// </summary>
        public bool IsMiddleThumbsVisible
        {
            get { return _isMiddleThumbsVisible; }
            set
            {
                _isMiddleThumbsVisible = value;
                UpdateLayout();
            }
        }

// ReSharper disable once InconsistentNaming
        private void topLeftDragStarted(object sender, DragStartedEventArgs args)
        {
            DragStarted(sender, args);
        }

        private void topDragStarted(object sender, DragStartedEventArgs args)
        {
            DragStarted(sender, args);
        }

        private void topRightDragStarted(object sender, DragStartedEventArgs args)
        {
            DragStarted(sender, args);
        }

        private void rightDragStarted(object sender, DragStartedEventArgs args)
        {
            DragStarted(sender, args);
        }

        private void bottomRightDragStarted(object sender, DragStartedEventArgs args)
        {
            DragStarted(sender, args);
        }

        private void bottomDragStarted(object sender, DragStartedEventArgs args)
        {
            DragStarted(sender, args);
        }

        private void bottomLeftDragStarted(object sender, DragStartedEventArgs args)
        {
            DragStarted(sender, args);
        }

        private void leftDragStarted(object sender, DragStartedEventArgs args)
        {
            DragStarted(sender, args);
        }

        private void setCursorsForThumbs()
        {
            // The array is assigned in the constructor, so this guard only matters if a layout
            // pass runs before that assignment.
            if (_resizeThumbs == null)
            {
                return;
            }

            for (var index = 0; index < _resizeThumbs.Length; index++)
            {
                // Runs from every ArrangeOverride, so cursors follow the element's current
                // rotation.
                _resizeThumbs[index].Cursor = getCursorForThumb((ResizeIndeces) index);
            }
        }

        /// <summary>
        /// getCursorForThumb() - This method creates a cursor for the specified
        /// resize thumb.  It is very important that the thumb index properties
        /// are mapped correctly here.
        /// </summary>
        /// <param name="thumbPosition">ResizeThumb Enum</param>
        /// <returns></returns>
        private System.Windows.Input.Cursor getCursorForThumb(ResizeIndeces thumbPosition)
        {
            return getCursorType(thumbPosition);
        }

        /// <summary>
        /// getCursorType() - This method decides which cursor to use based on set criteria.
        /// consideing the angle of the selected element.
        /// </summary>
        /// <param name="rectIndex"></param>
        /// <returns></returns>
        private System.Windows.Input.Cursor getCursorType(ResizeIndeces rectIndex)
        {
            // Starts from the unrotated compass direction; Last, which is returned for an unknown
            // index, skips the rotation shift and maps to Arrow.
            var cursorType = getDefaultCursorType(rectIndex);
            if (cursorType != CursorType.Last)
            { 
                cursorType = getCursorTypeWithRotationTwist(cursorType);
            }
            return CursorConverter.Convert(cursorType);
        }

        /// <summary>
        /// Shifts the cursor one step for each 45 degrees of rotation, using bins centred on
        /// multiples of 45. For example, NE at 100 degrees gets +2. Angles below 22.5 and from
        /// 292.5 upward match no range and leave the index unchanged.
        /// </summary>
        private CursorType getCursorTypeWithRotationTwist(CursorType cursorType)
        {
            var angle = AdornedFrameworkElement.GetNormalizedAngle();

            var cursorIndex = (int) cursorType;

            if (angle >= 22.5 && angle < 67.5)
                cursorIndex += 1;
            if (angle >= 67.5 && angle < 112.5)
                cursorIndex += 2;
            if (angle >= 112.5 && angle < 157.5)
                cursorIndex += 3;
            if (angle >= 157.5 && angle < 202.5)
                cursorIndex += 4;
            if (angle >= 202.5 && angle < 247.5)
                cursorIndex += 5;
            if (angle >= 247.5 && angle < 292.5)
                cursorIndex += 6;

            return cursorIndex.GetNormalizedCursorType();
        }

        /// <summary>
        /// Gives the compass direction each handle points to at zero rotation; any value outside
        /// the eight positions yields Last.
        /// </summary>
        private static CursorType getDefaultCursorType(ResizeIndeces rectIndex)
        {
            switch (rectIndex)
            {
                case ResizeIndeces.Left:
                    return CursorType.W;
                case ResizeIndeces.TopLeft:
                    return CursorType.NW;
                case ResizeIndeces.Top:
                    return CursorType.N;
                case ResizeIndeces.TopRight:
                    return CursorType.NE;
                case ResizeIndeces.Right:
                    return CursorType.E;
                case ResizeIndeces.BottomRight:
                    return CursorType.SE;
                case ResizeIndeces.Bottom:
                    return CursorType.S;
                case ResizeIndeces.BottomLeft:
                    return CursorType.SW;
                default:
                    return CursorType.Last;
            }
        }

        private void AdornedElementOnBoundingRectMoved()
        {
        }

        private void buildAdornerCorners(int type)
        {
            // An Application is created when none exists, because Application.LoadComponent and
            // Application.Current.Resources both need one.
            if (Application.Current == null)
            {
                new Application();
            }

            var resTemp = Application.LoadComponent(
                new Uri("/VisionControlLibrary;component/Resources/Styles/AdornersStyles.xaml", UriKind.Relative)) as ResourceDictionary;
            // If the dictionary cannot be loaded, the method returns before any thumb is created
            // or added.
            if (resTemp == null)
            {
                return;
            }

            Style cornerThumbStyle = null;
            Style originalCornerThumbStyle = null;
            Style invisibleMidThumbStyle = null;

            // Type 0 reads its styles from the loaded dictionary, while types 1 and 2 read from
            // Application.Current.Resources; any other value leaves all three styles null.
            switch (type)
            {
                case 0:
                    cornerThumbStyle = resTemp["CornerResizeThumbStyle0"] as Style;
                    originalCornerThumbStyle = resTemp["OriginCornerResizeThumbStyle0"] as Style;
                    invisibleMidThumbStyle = resTemp["MidResizeInvisibleThumbStyle"] as Style;
                    break;
                case 1:
                    cornerThumbStyle = Application.Current.Resources["CornerResizeThumbStyle1"] as Style;
                    originalCornerThumbStyle = Application.Current.Resources["OriginCornerResizeThumbStyle1"] as Style;
                    invisibleMidThumbStyle = Application.Current.Resources["MidResizeThumbStyle1"] as Style;
                    break;
                case 2:
                    cornerThumbStyle = Application.Current.Resources["CornerResizeThumbStyle2"] as Style;
                    originalCornerThumbStyle = Application.Current.Resources["OriginCornerResizeThumbStyle2"] as Style;
                    invisibleMidThumbStyle = Application.Current.Resources["MidResizeThumbStyle2"] as Style;
                    break;
            }

            for (var index = 0; index < 8; index++)
            {
                _resizeThumbs[index] = new Thumb();

                // Adding to the VisualCollection makes the thumb a visual child of this adorner,
                // so it is rendered and hit-tested.
                _visualChildren.Add(_resizeThumbs[index]);

                // The bottom-left corner gets the separate origin style, which marks it apart from
                // the other three corners.
                if (index == 6)
                {
                    _resizeThumbs[index].Style = originalCornerThumbStyle;
                }
                else
                {
                    // Even indices are corners and odd indices are edge middles, matching the
                    // clockwise order of the array.
                    _resizeThumbs[index].Style = index % 2 == 0 ? cornerThumbStyle : invisibleMidThumbStyle;
                }
            }
        }

        private void handleBottomRight(object sender, DragDeltaEventArgs args)
        {
            // With middle thumbs shown, the horizontal and vertical changes are applied to the
            // right and bottom sides independently.
            if (IsMiddleThumbsVisible)
            {
                handleRight(sender, args);
                handleBottom(sender, args);
            }
            else
            {
                // Otherwise the signed larger change drives both axes. For example, h=3 and v=7
                // become (7,7), and the right side moves only if the bottom resize was accepted.
                var relevantArg = args.VerticalChange > args.HorizontalChange
                    ? new DragDeltaEventArgs(args.VerticalChange, args.VerticalChange)
                    : new DragDeltaEventArgs(args.HorizontalChange, args.HorizontalChange);
                if (HandleBottomWithCheck(sender, relevantArg))
                {
                    handleRight(sender, relevantArg);
                }
            }
        }

        private void handleBottomLeft(object sender, DragDeltaEventArgs args)
        {
            if (IsMiddleThumbsVisible)
            {
                handleLeft(sender, args);
                handleBottom(sender, args);
            }
            else
            {
                // The left side grows when the horizontal change is negative, so v is compared
                // with -h. For example, h=-6 and v=4 give (-6,6): bottom grows by 6, then left
                // grows by 6.
                var relevantArg = (args.VerticalChange > -args.HorizontalChange
                    ? new DragDeltaEventArgs(-args.VerticalChange, args.VerticalChange)
                    : new DragDeltaEventArgs(args.HorizontalChange, -args.HorizontalChange));

                if (HandleBottomWithCheck(sender, relevantArg))
                {
                    handleLeft(sender, relevantArg);
                }
            }
        }

        private void handleTopRight(object sender, DragDeltaEventArgs args)
        {
            if (IsMiddleThumbsVisible)
            {
                handleTop(sender, args);
                handleRight(sender, args);
            }
            else
            {
                // The top side grows when the vertical change is negative, so -v is compared with
                // h. For example, h=5 and v=-3 give (5,-5): right grows by 5, then top grows by 5.
                var relevantArg = (-args.VerticalChange > args.HorizontalChange
                    ? new DragDeltaEventArgs(-args.VerticalChange, args.VerticalChange)
                    : new DragDeltaEventArgs(args.HorizontalChange, -args.HorizontalChange));
                if (HandleRightWithCheck(sender, relevantArg))
                {
                    handleTop(sender, relevantArg);
                }
            }
        }

        private void handleTopLeft(object sender, DragDeltaEventArgs args)
        {
            if (IsMiddleThumbsVisible)
            {
                handleLeft(sender, args);
                handleTop(sender, args);
            }
            else
            {
                // Both sides grow on negative changes, so the more negative change wins. For
                // example, h=-4 and v=-9 give (-9,-9): top grows by 9 first, then left grows by 9.
                var relevantArg = (-args.VerticalChange > -args.HorizontalChange
                    ? new DragDeltaEventArgs(args.VerticalChange, args.VerticalChange)
                    : new DragDeltaEventArgs(args.HorizontalChange, args.HorizontalChange));
                if (HandleTopWithCheck(sender, relevantArg))
                {
                    handleLeft(sender, relevantArg);
                }
            }
        }

        private void handleBottom(object sender, DragDeltaEventArgs args)
        {
            // The result is dropped here so the method fits the DragDelta handler signature;
            // corner handlers call the checked version directly.
            HandleBottomWithCheck(sender, args);
        }

        /// <summary>
        /// Returns true only when the bottom resize passed the limits and
        /// RepositionElementAfterResize accepted it.
        /// </summary>
        private bool HandleBottomWithCheck(object sender, DragDeltaEventArgs args)
        {
            var adornedElement = AdornedElement as AdornedElement;
            var thumb = sender as Thumb;

            if (adornedElement == null || thumb == null)
            {
                return false;
            }

            // ChangedSide is set before any limit check, so it names this side even when the drag
            // is rejected.
            adornedElement.ChangedSide = EnumRoiSides.Bottom;

            var angle = adornedElement.GetAngle()*Math.PI/180;
            // Truncates the delta toward zero to a multiple of 2, so that half of it is whole. For
            // example, 7 becomes 6 and -7 becomes -6, since % keeps the dividend's sign.
            var dragDelta = args.VerticalChange - args.VerticalChange % 2;
            // Half the size change is projected by the rotation angle: at 0 degrees the shift is
            // (0, d/2), and at 90 degrees it is (-d/2, 0).
            var displacementX = -(dragDelta/2)*Math.Sin(angle);
            var displacementY = (dragDelta/2)*Math.Cos(angle);

            // Rejects the change if the new height would fall under MinHeight or the new bottom
            // edge would pass the bottom of the bounding area.
            if (adornedElement.Height + dragDelta < MinHeight ||
                adornedElement.Top + adornedElement.Height + dragDelta >
                adornedElement.BoundingTop + adornedElement.BoundingHeight)
                return false;

            // Top and bottom pass the delta in the third argument with 0 in the fourth; left and
            // right swap these two slots.
            if (ResizeElement.RepositionElementAfterResize(displacementX, displacementY, dragDelta, 0, adornedElement, Bounds,
                EnumRoiSides.Bottom))
            {
                ElementShapeChanged();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns nothing, so the corner handlers always call it last, after the checked side
        /// call.
        /// </summary>
        private void handleLeft(object sender, DragDeltaEventArgs args)
        {
            var adornedElement = AdornedElement as AdornedElement;
            var thumb = sender as Thumb;

            if (adornedElement == null || thumb == null)
            {
                return;
            }

            adornedElement.ChangedSide = EnumRoiSides.Left;

            var angle = adornedElement.GetAngle()*Math.PI/180;
            // The sign is flipped so that dragging left grows the width. For example, h=-5 gives
            // -(-5 - (-1)) = 4.
            var dragDelta = -(args.HorizontalChange - args.HorizontalChange % 2);
            var displacementX = -(dragDelta/2)*Math.Cos(angle);
            var displacementY = -(dragDelta/2)*Math.Sin(angle);

            // Besides the minimum width and the bounding left edge, the shifted Left must not go
            // negative.
            if (adornedElement.Width + dragDelta < MinWidth || adornedElement.Left - dragDelta < adornedElement.BoundingLeft
                || (adornedElement.Left + displacementX < 0))
                return;

            if (ResizeElement.RepositionElementAfterResize(displacementX, displacementY, 0, dragDelta, adornedElement, Bounds,
                EnumRoiSides.Left))
            {
                ElementShapeChanged();
            }
        }

        private void handleTop(object sender, DragDeltaEventArgs args)
        {
            HandleTopWithCheck(sender, args);
        }

        private bool HandleTopWithCheck(object sender, DragDeltaEventArgs args)
        {
            var adornedElement = AdornedElement as AdornedElement;
            var thumb = sender as Thumb;

            if (adornedElement == null || thumb == null)
            {
                return false;
            }

            adornedElement.ChangedSide = EnumRoiSides.Top;

            var angle = adornedElement.GetAngle()*Math.PI/180;
            // The sign is flipped so that dragging upward grows the height. For example, v=-9
            // gives 8 after the even truncation.
            var dragDelta = -(args.VerticalChange - args.VerticalChange % 2);
            var displacementX = (dragDelta/2)*Math.Sin(angle);
            var displacementY = -(dragDelta/2)*Math.Cos(angle);

            // Rejects the change below MinHeight, past the bounding top, or when the shifted Top
            // would go negative.
            if (adornedElement.Height + dragDelta < MinHeight || adornedElement.Top - dragDelta < adornedElement.BoundingTop ||
                (adornedElement.Top + displacementY < 0)) return false;

            if (ResizeElement.RepositionElementAfterResize(displacementX, displacementY, dragDelta, 0, adornedElement, Bounds,
                EnumRoiSides.Top))
            {
                ElementShapeChanged();
                return true;
            }
            return false;
        }

        private void handleRight(object sender, DragDeltaEventArgs args)
        {
            HandleRightWithCheck(sender, args);
        }

        private bool HandleRightWithCheck(object sender, DragDeltaEventArgs args)
        {
            var adornedElement = AdornedElement as AdornedElement;
            var thumb = sender as Thumb;

            if (adornedElement == null || thumb == null)
            {
                return false;
            }

            adornedElement.ChangedSide = EnumRoiSides.Right;

            var angle = adornedElement.GetAngle()*Math.PI/180;
            // Dragging right grows the width directly. For example, h=5 gives 4.
            var dragDelta = args.HorizontalChange - args.HorizontalChange % 2;
            var displacementX = (dragDelta/2)*Math.Cos(angle);
            var displacementY = (dragDelta/2)*Math.Sin(angle);

            // Rejects the change below MinWidth or when the new right edge would pass the right
            // side of the bounding area.
            if (adornedElement.Width + dragDelta < MinWidth || adornedElement.Left + adornedElement.Width + dragDelta >
                adornedElement.BoundingLeft + adornedElement.BoundingWidth)
                return false;

            if (ResizeElement.RepositionElementAfterResize(displacementX, displacementY, 0, dragDelta, adornedElement, Bounds,
                EnumRoiSides.Right))
            {
                ElementShapeChanged();
                return true;
            }
            return false;
        }

        #region ArrangeOverride

        protected override int VisualChildrenCount
        {
            get { return _visualChildren.Count; }
        }

        /// <summary>
        /// arrangeOverride() - This method arranges each of the thumbs around the adorned element.
        /// </summary>
        /// <param name="finalSize"></param>
        /// <returns>Size of element</returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // Thickness of the strip used for each edge thumb when the middle thumbs are visible.
            const double thick = 5;

            // The top-left thumb's measured size is used for every corner's offset and size.
            var desiredSize = _resizeThumbs[0].DesiredSize;

            // The rectangle is shifted up and left by half a thumb, so a thumb arranged at a
            // corner point is centred on the real corner.
            var adornedRect = new Rect(AdornedElement.DesiredSize);
            adornedRect.Y -= desiredSize.Height/2;
            adornedRect.X -= desiredSize.Width/2;

            // These midpoints are only used when the middle thumbs are hidden.
            var middleTop = new Point(adornedRect.Left + adornedRect.Width/2, adornedRect.Top);
            var middleRight = new Point(adornedRect.Right, adornedRect.Top + adornedRect.Height/2);
            var middleBottom = new Point(adornedRect.Left + adornedRect.Width/2, adornedRect.Bottom);
            var middleLeft = new Point(adornedRect.Left, adornedRect.Top + adornedRect.Height/2);

            // Top middle
            if (IsMiddleThumbsVisible)
            {
                // A visible edge thumb is arranged over the whole area, then resized to a 5-unit
                // strip aligned to one edge, which makes the full edge draggable.
                _resizeThumbs[1].Arrange(new Rect(new Point(0, 0), finalSize));
                _resizeThumbs[1].Width = finalSize.Width;
                _resizeThumbs[1].Height = thick;
                _resizeThumbs[1].VerticalAlignment = VerticalAlignment.Top;

                // Middle right
                _resizeThumbs[3].Arrange(new Rect(new Point(0, 0), finalSize));
                _resizeThumbs[3].Width = thick;
                _resizeThumbs[3].Height = finalSize.Height;
                _resizeThumbs[3].HorizontalAlignment = HorizontalAlignment.Right;

                // Bottom middle
                _resizeThumbs[5].Arrange(new Rect(new Point(0, 0), finalSize));
                _resizeThumbs[5].Width = finalSize.Width;
                _resizeThumbs[5].Height = thick;
                _resizeThumbs[5].VerticalAlignment = VerticalAlignment.Bottom;

                // Middle left
                _resizeThumbs[7].Arrange(new Rect(new Point(0, 0), finalSize));
                _resizeThumbs[7].Width = thick;
                _resizeThumbs[7].Height = finalSize.Height;
                _resizeThumbs[7].HorizontalAlignment = HorizontalAlignment.Left;
            }
            else
            {
                // Hidden edge thumbs are arranged at zero size on the edge midpoints, so they
                // cannot be grabbed.
                _resizeThumbs[1].Arrange(new Rect(middleTop, new Size(0, 0)));
                _resizeThumbs[3].Arrange(new Rect(middleRight, new Size(0, 0)));
                _resizeThumbs[5].Arrange(new Rect(middleBottom, new Size(0, 0)));
                _resizeThumbs[7].Arrange(new Rect(middleLeft, new Size(0, 0)));
            }

            // Corners
            if (IsCornerThumbsVisible)
            {
                // Corner thumbs are only arranged when they are enabled.
                _resizeThumbs[0].Arrange(new Rect(adornedRect.TopLeft, desiredSize));
                _resizeThumbs[2].Arrange(new Rect(adornedRect.TopRight, desiredSize));
                _resizeThumbs[4].Arrange(new Rect(adornedRect.BottomRight, desiredSize));
                _resizeThumbs[6].Arrange(new Rect(adornedRect.BottomLeft, desiredSize));
            }

            // Cursors are recomputed on every arrange, so they match the current rotation angle.
            setCursorsForThumbs();
            return finalSize;
        }

        protected override Visual GetVisualChild(int index)
        {
            return _visualChildren[index];
        }

        #endregion
    }
}
