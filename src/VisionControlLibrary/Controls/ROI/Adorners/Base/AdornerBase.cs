/*
 * Provides a shared base for adorners over an AdornedElement: it copies the element's minimum size
 * once, at construction, and exposes three events that report when a drag starts, moves or ends.
 * Derived adorners can hook their thumbs' drag events to the virtual DragStarted and DragCompleted
 * handlers, which raise the start and end events. They call ElementShapeChanged after each change
 * to raise the delta event.
 */
namespace VisionControlLibrary.Controls.ROI.Adorners.Base
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Documents;

    using VisionControlLibrary.Controls.ROI.ShapeChange;

    public abstract class AdornerBase : Adorner
    {
        #region Public Events

        public delegate void AdornerElementPropertyChangeDragCompletedHandler();
        public event AdornerElementPropertyChangeDragCompletedHandler AdornerElementPropertyChangeDragCompleted;

        public delegate void AdornerElementPropertyChangeDragStartedHandler(AdornerBase source);
        public event AdornerElementPropertyChangeDragStartedHandler AdornerElementPropertyChangeDragStarted;

        public delegate void AdornerElementPropertyChangeDragDeltaHandler();
        /// <summary>
        /// Обработчик события о том, что положение и/или размер элемента адорннера
        /// поменялся.
        /// </summary>
        public event AdornerElementPropertyChangeDragDeltaHandler AdornerElementProperyChangeDragDelta;

        #endregion

        #region Constructors

        protected AdornerBase(AdornedElement adornedElement) : base(adornedElement)
        {
            // Copied once here, so later changes to the element's MinWidth or MinHeight do not
            // reach the adorner.
            MinWidth = adornedElement.MinWidth;
            MinHeight = adornedElement.MinHeight;
        }

        #endregion

        #region Public Properties

        public ElementBounds Bounds { get; set; }

        protected AdornedElement AdornedFrameworkElement
        {
            get
            {
                // Returns null when the base AdornedElement is not of the AdornedElement type.
                return AdornedElement as AdornedElement;
            }
        }

        #endregion

        #region Protected Methods

        protected void OnAdornerElementPropertyChangeDragCompletedHandler()
        {
            if (AdornerElementPropertyChangeDragCompleted != null)
                AdornerElementPropertyChangeDragCompleted.Invoke();

        }

        /// <summary>
        /// Unlike the other two events, this one passes the adorner itself, so listeners can tell
        /// which adorner began the drag.
        /// </summary>
        protected void OnAdornerElementPropertyChangeDragStartedHandler()
        {
            if (AdornerElementPropertyChangeDragStarted != null)
                AdornerElementPropertyChangeDragStarted.Invoke(this);
        }


        /// <summary>
        /// Derived adorners call this after each step that moves or resizes the element, raising
        /// AdornerElementProperyChangeDragDelta.
        /// </summary>
        protected void ElementShapeChanged()
        {
            if (AdornerElementProperyChangeDragDelta != null)
                AdornerElementProperyChangeDragDelta.Invoke();
        }

        protected virtual void DragCompleted(object sender, DragCompletedEventArgs args)
        {
            OnAdornerElementPropertyChangeDragCompletedHandler();
        }

        protected virtual void DragStarted(object sender, DragStartedEventArgs args)
        {
            OnAdornerElementPropertyChangeDragStartedHandler();
        }

        #endregion
    }
}
