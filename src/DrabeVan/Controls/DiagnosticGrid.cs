/*
 * Makes clicking inside a templated DataGrid open a Popup found in the clicked element's visual
 * tree. When the template is applied, the grid part is located and both mouse presses and mouse
 * leave are hooked to shared handlers. A press closes the popup opened by the previous press, then
 * searches downward from the clicked element and opens the first Popup it finds. That popup is
 * remembered in a field until the next press or until the pointer leaves the grid. The two command
 * properties are only stored; nothing in this class executes them.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace DrabeVan.Controls
{
    /// <summary>
    /// OnApplyTemplate looks the grid up by this name, and the handlers are attached to it without
    /// a null check, so the template must supply a DataGrid under it.
    /// </summary>
    [TemplatePart(Name = "PartDiagnosticGrid", Type = typeof(DataGrid))]
    public class DiagnosticGrid : SolverelControl
    {
        #region public commands
        /// <summary>
        /// Identifies the <see cref="OnMouseDownCommand"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OnMouseDownCommandProperty =
            DependencyProperty.Register("OnMouseDownCommand", typeof(ICommand), typeof(DiagnosticGrid),
                                        new UIPropertyMetadata());

        /// <summary>
        /// Identifies the <see cref="OnMouseUpCommand"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OnMouseUpCommandProperty =
            DependencyProperty.Register("OnMouseUpCommand", typeof(ICommand), typeof(DiagnosticGrid),
                                        new UIPropertyMetadata());

        /// <summary>
        /// Gets or sets OnMouseDownCommand.
        /// </summary>
        /// <value>OnMouseDownCommand.</value>
        [Description("OnMouseDownCommand"), Category("Behavior")]
        public ICommand OnMouseDownCommand
        {
            // Stored only; no handler in this class calls Execute on it.
            get { return (ICommand)GetValue(OnMouseDownCommandProperty); }
            set { SetValue(OnMouseDownCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets MouseUpCommand.
        /// </summary>
        /// <value>MouseUpCommand.</value>
        [Description("MouseUpCommand"), Category("Behavior")]
        public ICommand OnMouseUpCommand
        {
            get { return (ICommand)GetValue(OnMouseUpCommandProperty); }
            set { SetValue(OnMouseUpCommandProperty, value); }
        }
        #endregion

        /// <summary>
        /// Assigned in OnApplyTemplate from the template part.
        /// </summary>
        private DataGrid _grid;
        /// <summary>
        /// Popup opened by the last press, or null when none is open; both handlers clear it so at
        /// most one popup is open at a time.
        /// </summary>
        private Popup _popup;

        #region override methods
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _grid = GetTemplateChild("PartDiagnosticGrid") as DataGrid;
            // Passing true registers for handled events too, so the handler still runs after an
            // inner element such as a cell has marked the left press as handled.
            _grid.AddHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(gridMouseDown), true);
            // Right presses use a normal subscription, so they reach the handler only while the
            // event is still unhandled.
            _grid.MouseRightButtonDown += gridMouseDown;
            _grid.MouseLeave += gridMouseLeave;
        }
        #endregion

        #region private methods

        /// <summary>
        /// Grids the mouse leave.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        private void gridMouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the grid closes and forgets the popup, so none stays open with the pointer
            // outside.
            if (_popup != null)
            {
                _popup.IsOpen = false;
                _popup = null;
            }
        }

        private void gridMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The previous popup is closed first, so a new press switches popups rather than
            // stacking them.
            if (_popup != null)
            {
                _popup.IsOpen = false;
                _popup = null;
            }

            var originalSource = (DependencyObject)e.OriginalSource;
            // Presses whose original source is a ScrollViewer only close the current popup and
            // open nothing.
            if (originalSource == null || originalSource is ScrollViewer)
            {
                return;
            }
            var element = originalSource as FrameworkElement;
            if (element != null)
            {
                // Only descendants of the clicked element are searched, never the element itself,
                // and the first match in depth-first order wins.
                _popup = FindVisualChildren<Popup>(element).FirstOrDefault();
                if (_popup != null)
                {
                    _popup.IsOpen = true;
                }
            }
        }

        /// <summary>
        /// Pops the up visible changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private void _popup_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Finds the visual children.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="depObj">The dep obj.</param>
        /// <returns></returns>
        public static IEnumerable<T> FindVisualChildren<T>(DependencyObject depObj) where T : DependencyObject
        {
            // Walks the tree depth-first in pre-order and never yields the starting object; for A
            // with children B (which holds C) and D, all of type T, it yields B, C, D. A null
            // start yields nothing.
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    if (child != null && child is T)
                    {
                        yield return (T)child;
                    }

                    // Recursion enters every child whether it matched or not, so nested matches
                    // are returned too; because the iterator is lazy, FirstOrDefault stops the
                    // walk at the first hit.
                    foreach (T childOfChild in FindVisualChildren<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }
        #endregion
    }
}
