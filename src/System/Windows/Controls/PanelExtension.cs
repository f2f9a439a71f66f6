/*
 * Extension methods on Grid that attach or detach one mouse handler on every GridSplitter among
 * the grid's direct children. Each method pairs with a matching one for the same event:
 * PreviewMouseDown, PreviewMouseUp or PreviewMouseMove. Only splitters already in Children when
 * the call runs are affected, and nested splitters are not. To detach, pass the same delegate
 * instance that was attached.
 */
using System;
using System.Linq;
using System.Windows.Input;

namespace System.Windows.Controls
{
    public static class PanelExtension
    {
        /// <summary>
        /// A null handler throws ArgumentNullException before any splitter is touched. A null grid
        /// fails with NullReferenceException at grid.Children. A grid with no splitters does
        /// nothing.
        /// </summary>
        public static void SubscribeOnGridSplittersPreviewMouseDown(this Grid grid, MouseButtonEventHandler eventHandler)
        {
            if (eventHandler == null) throw new ArgumentNullException("eventHandler");

            var gridSplitters = grid.Children.OfType<GridSplitter>();
            foreach (var gridSplitter in gridSplitters)
            {
                gridSplitter.PreviewMouseDown += eventHandler;
            }
        }

        /// <summary>
        /// Removing a handler that was never added leaves that splitter unchanged. The handler must
        /// be the same delegate that was passed to the subscribe call.
        /// </summary>
        public static void UnsubscribeOnGridSplittersPreviewMouseDown(this Grid grid, MouseButtonEventHandler eventHandler)
        {
            if (eventHandler == null) throw new ArgumentNullException("eventHandler");

            var gridSplitters = grid.Children.OfType<GridSplitter>();
            foreach (var gridSplitter in gridSplitters)
            {
                gridSplitter.PreviewMouseDown -= eventHandler;
            }
        }

        public static void SubscribeOnGridSplittersPreviewMouseUp(this Grid grid, MouseButtonEventHandler eventHandler)
        {
            if (eventHandler == null) throw new ArgumentNullException("eventHandler");

            var gridSplitters = grid.Children.OfType<GridSplitter>();
            foreach (var gridSplitter in gridSplitters)
            {
                gridSplitter.PreviewMouseUp += eventHandler;
            }
        }

        /// <summary>
        /// Pairs with SubscribeOnGridSplittersPreviewMouseUp and takes the same handler instance.
        /// </summary>
        public static void UnsubscribeOnOnGridSplittersPreviewMouseUp(this Grid grid, MouseButtonEventHandler eventHandler)
        {
            if (eventHandler == null) throw new ArgumentNullException("eventHandler");

            var gridSplitters = grid.Children.OfType<GridSplitter>();
            foreach (var gridSplitter in gridSplitters)
            {
                gridSplitter.PreviewMouseUp -= eventHandler;
            }
        }

        public static void SubscribeOnGridSplittersPreviewMouseMove(this Grid grid, MouseEventHandler eventHandler)
        {
            if (eventHandler == null) throw new ArgumentNullException("eventHandler");

            var gridSplitters = grid.Children.OfType<GridSplitter>();
            foreach (var gridSplitter in gridSplitters)
            {
                gridSplitter.PreviewMouseMove += eventHandler;
            }
        }

        /// <summary>
        /// Pairs with SubscribeOnGridSplittersPreviewMouseMove and takes the same handler instance.
        /// </summary>
        public static void UnsubscribeOnOnGridSplittersPreviewMouseMove(this Grid grid, MouseEventHandler eventHandler)
        {
            if (eventHandler == null) throw new ArgumentNullException("eventHandler");

            var gridSplitters = grid.Children.OfType<GridSplitter>();
            foreach (var gridSplitter in gridSplitters)
            {
                gridSplitter.PreviewMouseMove -= eventHandler;
            }
        }
    }
}
