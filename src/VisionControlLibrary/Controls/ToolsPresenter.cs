namespace VisionControlLibrary.Controls
{
    using System;
    using System.Collections.Specialized;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using Common.Helpers;
    using Common.Helpers.SelectableCollection;
    using Common.Interfaces.Controls;

    using VisionControlLibrary.Controls.ROI;

    using SelectionChangedEventArgs = Common.Helpers.SelectableCollection.SelectionChangedEventArgs;

    /// <summary>
    /// When combined with a DataTemplate that defines the visual
    /// representation of a Shape object, this control displays
    /// that Shape.
    /// </summary>
    [TemplatePart(Name = "PART_ResultImagePresenter", Type = typeof(ContentPresenter))]
    public class ToolsPresenter : Control, ISelectable, IDisposable
    {
        /// <summary>
        /// Id for DependencyProperty IsSelected
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool),  typeof(ToolsPresenter), new UIPropertyMetadata(false, OnIsSelectedPropertyChanged));

        /// <summary>
        /// Id for DependencyProperty ToolsCollection
        /// </summary>
        public static readonly DependencyProperty ToolsCollectionProperty =
        DependencyProperty.Register("ToolsCollection", typeof(SelectableCollection<IVisionTool>), typeof(ToolsPresenter), new UIPropertyMetadata(null, OnToolsCollectionPropertyChanged));

        /// <summary>
        /// The SelectionChanged event
        /// </summary>
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        /// <summary>
        /// Associates the default style key with the ToolsPresenter class type.
        /// </summary>
        static ToolsPresenter()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ToolsPresenter), new FrameworkPropertyMetadata(typeof(ToolsPresenter)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolsPresenter" /> class.
        /// </summary>
        public ToolsPresenter()
        {
            // Tracks every RoiControl that has a Click handler from this control, so Unloaded can
            // detach exactly those.
            RoiControlsSubscribedOn = new System.Collections.Generic.List<RoiControl>();
            MouseLeftButtonDown += OnMouseLeftButtonDown;
            LayoutUpdated += OnLayoutUpdated;
            Loaded += OnToolsPresenterLoaded;
            Unloaded += OnToolsPresenterUnloaded;
        }
        
        /// <summary>
        /// Detaches every Click handler added by addMouseDownHandler and empties the list. A later
        /// Loaded or LayoutUpdated subscribes again from scratch.
        /// </summary>
        private void OnToolsPresenterUnloaded(object sender, RoutedEventArgs e)
        {
            foreach (RoiControl roiControl in RoiControlsSubscribedOn)
            { 
                roiControl.Click -= OnRoiOnClick;
            }

            RoiControlsSubscribedOn.Clear();
        }

        private void OnToolsPresenterLoaded(object sender, RoutedEventArgs e)
        {
            addMouseDownHandler();
        }

        [System.Diagnostics.DebuggerStepThrough]
        private void addMouseDownHandler()
        {
            // Runs on Loaded, on every LayoutUpdated and after each Add to the tools collection,
            // because RoiControls appear in the tree only after templates are applied. The list is
            // built again on each call.
            var children = this.GetChildObjects<RoiControl>();
            foreach (RoiControl roiControl in children)
            {
                // The -= before += keeps one subscription per control even though this runs on
                // every layout pass. Without it, a click would raise OnRoiOnClick once for each
                // earlier pass.
                roiControl.Click -= OnRoiOnClick;
                roiControl.Click += OnRoiOnClick;
                // Only the tracking list needs this check. The handler is already single because
                // of the line above.
                if (!RoiControlsSubscribedOn.Contains(roiControl))
                {
                    RoiControlsSubscribedOn.Add(roiControl);
                }
            }
        }

        /// <summary>
        /// Called when the value of ToolsCollectionProperty changed.
        /// </summary>
        /// <param name="d">The Dependency Property.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnToolsCollectionPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var toolsPresenter = (ToolsPresenter)d;
            var collection = (SelectableCollection<IVisionTool>)e.NewValue;
            var oldCollection = (SelectableCollection<IVisionTool>)e.OldValue;

            // Detaches from the old collection first so a replaced collection no longer reaches
            // this control. Copy, Paste and DeleteObject handlers on the old collection's tools
            // stay attached.
            if (oldCollection != null)
            {
                oldCollection.CollectionChanged -= toolsPresenter.OnToolsCollectionChanged;
            }

            if (collection != null)
            {
                var visionTools = (e.NewValue as SelectableCollection<IVisionTool>);
                if (visionTools != null)
                {
                    foreach (var visionTool in visionTools)
                    {
                        // Tools with no SearchRoi get no Copy, Paste or Delete handlers, so
                        // deleting them from their own menu does nothing here. The Add branch
                        // below keeps the same rule.
                        if (visionTool != null && visionTool.SearchRoi != null)
                        {
                            visionTool.Copy += toolsPresenter.OnVisionToolOnCopy;
                            visionTool.Paste += toolsPresenter.OnVisionToolOnPaste;
                            visionTool.DeleteObject += toolsPresenter.OnVisionToolOnDelete;
                        }
                    }
                }

                collection.CollectionChanged += toolsPresenter.OnToolsCollectionChanged;
            }
        }

        private void OnVisionToolOnPaste(object sender, EventArgs e)
        {
        }

        private void OnVisionToolOnCopy(object sender, EventArgs e)
        {   
        }


        /// <summary>
        /// Called when the layout is updated.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        [System.Diagnostics.DebuggerStepThrough]
        private void OnLayoutUpdated(object sender, EventArgs e)
        {
            addMouseDownHandler();

        }

        private void OnRoiOnClick(object sender, EventArgs e)
        {
            IsSelected = true;
          
        }

        /// <summary>
        /// Handles the CollectionChanged event of the VisionTools control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Collections.Specialized.NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
        private void OnToolsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add is handled. Remove, Replace, Move and Reset return early without walking
            // the visual tree again, and removed tools keep their handlers.
            switch (e.Action)
            { 
                case NotifyCollectionChangedAction.Add:
                    {
                        foreach (IVisionTool visionTool in e.NewItems)
                        {
                            if (visionTool != null && visionTool.SearchRoi!=null)
                            {
                               visionTool.Copy += OnVisionToolOnCopy;
                               visionTool.Paste += OnVisionToolOnPaste;
                               visionTool.DeleteObject += OnVisionToolOnDelete;
                            }
                        }
                        break;
                    }
                default:
                    return;
            }

            addMouseDownHandler();
            
        }

        private void OnVisionToolOnDelete(object sender, EventArgs e)
        {
            // With more than one tool selected, a delete from any single tool removes the whole
            // selection. Otherwise only the sender is removed, whether or not it is selected.
            if (ToolsCollection.SelectedItems.Count > 1)
            {
                ToolsCollection.RemoveSelectedItems();
            }
            else
            {
                ToolsCollection.Remove(sender as IVisionTool);
            }
        }

        /// <summary>
        /// Handles the MouseLeftButtonDown event of this control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            IsSelected = true;
        }

        /// <summary>
        /// Called when the value of IsSelectedProperty changed.
        /// </summary>
        /// <param name="d">The Dependency Property.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnIsSelectedPropertyChanged(
                                                        DependencyObject d, 
                                                        DependencyPropertyChangedEventArgs e)
        {
            var toolsPresenter = (ToolsPresenter)d;

            // Raised with false whatever the new IsSelected value is, and before the visual state
            // changes.
            if (toolsPresenter.SelectionChanged != null)
            {
                toolsPresenter.SelectionChanged(toolsPresenter, new SelectionChangedEventArgs(false));
            }

            var isSelcted = (bool)e.NewValue;
            VisualStateManager.GoToState(toolsPresenter, !isSelcted ? "NormalState" : "Selected", true);
            
            // This throws if ToolsCollection is null. A selection change (a click on the control)
            // must wait until a collection is bound.
            if (toolsPresenter.ToolsCollection.SelectedItem != null
                && toolsPresenter.ToolsCollection.SelectedItem.SearchRoi != null)
            {
                // AdornersType 0 shows the handles of the selected tool's ROI and -1 hides them.
                toolsPresenter.ToolsCollection.SelectedItem.SearchRoi.AdornersType = !isSelcted ? -1 : 0;
            }
        }

        public bool IsSelected
        {
            get
            {
                return (bool)this.GetValue(IsSelectedProperty);
            }
            set
            {
                SetValue(IsSelectedProperty, value);
            }
        }

        public SelectableCollection<IVisionTool> ToolsCollection
        {
            get
            {
                return (SelectableCollection<IVisionTool>) GetValue(ToolsCollectionProperty);
            }
            set
            {
                SetValue(ToolsCollectionProperty, value);
            }
        }

        public System.Collections.Generic.List<RoiControl> RoiControlsSubscribedOn { get; set; }

        /// <summary>
        /// Detaches only the collection handler. Tool and RoiControl subscriptions are dropped on
        /// Unloaded instead.
        /// </summary>
        public void Dispose()
        {
            if (ToolsCollection != null)
            {
                ToolsCollection.CollectionChanged -= OnToolsCollectionChanged;
            }
        }
    }
}
