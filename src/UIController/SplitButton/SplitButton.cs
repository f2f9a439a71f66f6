using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Common.Enums;

namespace UIController.SplitButton
{
    /// <summary>
    /// Toolbar button with a menu of items (its ContextMenu). A press opens the menu, for the
    /// user to pick the item to run (SimpleToggle closes it again when open); a button whose menu
    /// is empty runs its command, as a plain button. The button image shows the enabled or the
    /// disabled image resource.
    /// </summary>
    public abstract class SplitButton : Button
    {
        public static readonly DependencyProperty ModeProperty =
            DependencyProperty.Register("Mode", typeof(SplitButtonMode), typeof(SplitButton), new UIPropertyMetadata(SplitButtonMode.Click));

        public static readonly DependencyProperty PlacementProperty =
            DependencyProperty.Register("Placement", typeof(PlacementMode), typeof(SplitButton), new UIPropertyMetadata(PlacementMode.Bottom));

        public static readonly DependencyProperty IsContextMenuOpenProperty =
            DependencyProperty.Register("IsContextMenuOpen", typeof(bool), typeof(SplitButton), new UIPropertyMetadata(false));

        public SplitButton()
        {
            SetResourceReference(StyleProperty, "ToolbarButtonStyle");
        }

        public SplitButtonMode Mode
        {
            get { return (SplitButtonMode)GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
        }

        /// <summary>
        /// Where the menu opens, relative to the button.
        /// </summary>
        public PlacementMode Placement
        {
            get { return (PlacementMode)GetValue(PlacementProperty); }
            set { SetValue(PlacementProperty, value); }
        }

        public bool IsContextMenuOpen
        {
            get { return (bool)GetValue(IsContextMenuOpenProperty); }
            set { SetValue(IsContextMenuOpenProperty, value); }
        }

        /// <summary>
        /// Key of the image resource shown while the button is enabled.
        /// </summary>
        protected abstract string GetEnabledImageSource();

        /// <summary>
        /// Key of the image resource shown while the button is disabled.
        /// </summary>
        protected abstract string GetDisabledImageSource();

        /// <summary>
        /// Shows the enabled or the disabled image in the image, following IsEnabled.
        /// </summary>
        protected void BindImage(Image image)
        {
            image.SetResourceReference(Image.SourceProperty, IsEnabled ? GetEnabledImageSource() : GetDisabledImageSource());
            IsEnabledChanged += (sender, e) =>
                image.SetResourceReference(Image.SourceProperty, (bool)e.NewValue ? GetEnabledImageSource() : GetDisabledImageSource());
        }

        protected override void OnClick()
        {
            if (ContextMenu == null || ContextMenu.Items.Count == 0)
            {
                base.OnClick();
                return;
            }

            if (Mode == SplitButtonMode.SimpleToggle && ContextMenu.IsOpen)
            {
                ContextMenu.IsOpen = false;
                return;
            }

            ContextMenu.PlacementTarget = this;
            ContextMenu.Placement = Placement;
            ContextMenu.IsOpen = true;
        }
    }
}
