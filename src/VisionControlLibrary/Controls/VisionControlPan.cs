/*
 * Lets the user pan a ScrollViewer's content by holding Space and dragging with the left button.
 * Space sets a flag and a hand cursor. A left press while the flag is set captures the mouse to
 * the content. Each move while captured scrolls by the pointer's travel since the last move, and
 * releasing the button ends the drag. Dispose detaches the handlers that the constructor attached.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VisionControlLibrary.Controls
{
    /// <summary>
    /// Implements panning support for complex VisionControl's content
    /// </summary>
    public class VisionControlPan : IDisposable
    {
        #region Fields

        /// <summary>
        /// Pointer position in ScrollViewer coordinates at the previous move of the current drag;
        /// null between drags.
        /// </summary>
        private Point? _panningStartPoint;
        private bool _isSpaceKeyPressed;

        private ScrollViewer _scrollViewer;
        private UIElement _content;

        #endregion

        #region Constuctor

        internal VisionControlPan(ScrollViewer scrollViewer)
        {
            if (scrollViewer == null)
                throw new ArgumentNullException("scrollViewer");

            if (scrollViewer.Content == null)
                throw new NotSupportedException("Empty ScrollViewer's content is not supported.");

            // The content must be a UIElement because mouse capture is taken on it.
            if (!(scrollViewer.Content is UIElement))
                throw new NotSupportedException("Not supported ScrollViewer's content..");

            _scrollViewer = scrollViewer;
            _content = (UIElement)_scrollViewer.Content;


            _scrollViewer.MouseMove += onMainScrollViewerOnMouseMove;
            _scrollViewer.MouseLeftButtonUp += onMainScrollViewerOnMouseLeftButtonUp;
            _scrollViewer.PreviewMouseLeftButtonDown += onMainScrollViewerOnPreviewMouseLeftButtonDown;

            _scrollViewer.PreviewKeyDown += onMainScrollViewerOnPreviewKeyDown;
            _scrollViewer.KeyUp += onMainScrollViewerOnKeyUp;
        }

        #endregion

        #region Methods

        public void Dispose()
        {
            if (_scrollViewer != null)
            {
                _scrollViewer.MouseMove -= onMainScrollViewerOnMouseMove;
                _scrollViewer.MouseLeftButtonUp -= onMainScrollViewerOnMouseLeftButtonUp;
                _scrollViewer.PreviewMouseLeftButtonDown -= onMainScrollViewerOnPreviewMouseLeftButtonDown;

                _scrollViewer.PreviewKeyDown -= onMainScrollViewerOnPreviewKeyDown;
                _scrollViewer.KeyUp -= onMainScrollViewerOnKeyUp;
            }

            _content = null;
            _scrollViewer = null;
        }

        private void onMainScrollViewerOnKeyUp(object sender, KeyEventArgs e)
        {
            // Releasing any key while the flag is set clears it, not only Space.
            if (!_isSpaceKeyPressed)
                return;

            _isSpaceKeyPressed = false;
            _scrollViewer.Cursor = Cursors.Arrow;
        }

        private void onMainScrollViewerOnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            _isSpaceKeyPressed = e.Key == Key.Space;
            if (_isSpaceKeyPressed)
            {
                _scrollViewer.Cursor = Cursors.Hand;
                // Marking the key handled stops the Space press from going on to the ScrollViewer
                // and its content.
                e.Handled = true;
            }
        }

        private void onMainScrollViewerOnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!_isSpaceKeyPressed)
                return;

            // Once the content holds capture, mouse events go to it and bubble up to the
            // ScrollViewer, so the move handler still runs.
            _content.CaptureMouse();
        }

        private void onMainScrollViewerOnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _content.ReleaseMouseCapture();
            _panningStartPoint = null;
        }

        private void onMainScrollViewerOnMouseMove(object sender, MouseEventArgs e)
        {
            if (!_content.IsMouseCaptured)
                return;

            // The first move after capture only records the start point, so it scrolls by zero.
            if (_panningStartPoint == null)
                _panningStartPoint = e.GetPosition(_scrollViewer);

            Vector d = e.GetPosition(_scrollViewer) - _panningStartPoint.Value;
            // Offsets move opposite to the drag so the content follows the pointer: going from
            // (100,50) to (90,60) gives d = (-10,10), which raises the horizontal offset by 10 and
            // lowers the vertical one by 10.
            _scrollViewer.ScrollToHorizontalOffset(_scrollViewer.HorizontalOffset - d.X);
            _scrollViewer.ScrollToVerticalOffset(_scrollViewer.VerticalOffset - d.Y);

            // Resetting the start on each move makes every scroll step relative to the last move,
            // not to where the drag began.
            _panningStartPoint = e.GetPosition(_scrollViewer);
        }

        #endregion
    }
}
