/*
 * Provides a toolbar split button whose context menu offers four image scaling percentages. The
 * constructor sets up an image as content, a localized tooltip binding and an empty context menu.
 * The menu must exist there because OnApplyTemplate wires its Opened and Closed events and its
 * placement. Loaded fills the menu. Choosing an item passes its percentage as an int to Command.
 * Each time the menu opens, the item equal to SelectedImageScaling is checked; when none matches,
 * the property is reset to 100.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Common.Interfaces;
using Localization;
using UIController.Base;
using UIController.SplitButton;

namespace DrabeVan.Controls
{
    public class ImageScalingButton : SplitButton, IActionButton
    {
        private const string ENABLED_IMAGE = "ImagesScaling";
        private const string DISABLED_IMAGE = "ImagesScalingDisabled";
        private const string TOOL_TIP = "ToolTip.ImageScaling";
        /// <summary>
        /// Fallback when SelectedImageScaling matches no entry; since "100%" is one of the entries,
        /// the fallback always checks exactly one item.
        /// </summary>
        private const byte DEFAULT_SCALING = 100;

        /// <summary>
        /// Registered without a default, so it starts at 0, which matches no entry; the first
        /// opening of the menu therefore switches it to 100.
        /// </summary>
        public static readonly DependencyProperty SelectedImageScalingProperty =
            DependencyProperty.Register("SelectedImageScaling", typeof(byte), typeof(ImageScalingButton), new UIPropertyMetadata());

        public byte SelectedImageScaling
        {
            get { return (byte)GetValue(SelectedImageScalingProperty); }
            set { SetValue(SelectedImageScalingProperty, value); }
        }

        #region Interface Realization

        /// <summary>
        /// Write-only explicit members that forward to the inherited Command and CommandParameter,
        /// so callers using the interface set the same values the click handler reads.
        /// </summary>
        ICommand IActionButton.Command
        {
            set { Command = value; }
        }

        object IActionButton.CommandParameter
        {
            set { CommandParameter = value; }
        }

        object IActionButton.ToolTip
        {
            get { return ToolTip; }
            set { ToolTip = value; }
        }
        #endregion  
        public ImageScalingButton()
        {
            Loaded += OnLoaded;
            // FindResource throws when the key is absent, so the application resources must define
            // ToolbarButtonImageStyle before this button is constructed.
            var style = Application.Current.FindResource("ToolbarButtonImageStyle") as System.Windows.Style;
            var imageControl = new Image();
            BindImage(imageControl);
            imageControl.Style = style;
            Content = imageControl;
            Margin = new Thickness(2, 1, 1, 1);
            BindingToolTip();
            // PlacementTarget anchors the menu to this button.
            ContextMenu = new ContextMenu { PlacementTarget = this };
            Mode = Common.Enums.SplitButtonMode.Select;
            Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
        }

        #region Events

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the button is re-added to a visual tree, so clearing
            // first keeps the four entries from being duplicated.
            ContextMenu.Items.Clear();
            var list = new List<string>() { "100%", "75%", "50%", "25%" };
            foreach (var item in list)
            {
                var itemMenu = new MenuItem();
                itemMenu.Header = item;
                itemMenu.Tag = item;
                itemMenu.IsCheckable = true;
                itemMenu.Click += OnMenuItemClick;
                ContextMenu.Items.Add(itemMenu);
            }
            if (ContextMenu.Items.Count == 0)
            {
                IsEnabled = false;
                Opacity = 0.4;
                ContextMenu.IsOpen = false;
            }
            else
            {
                IsEnabled = true;
                Opacity = 1.0;
            }
        }

        private void OnMenuItemClick(object sender, RoutedEventArgs e)
        {
            var senderMenuitem = (MenuItem)sender;
            // The Tag "75%" trims to "75" and parses to 75; Command receives an int, and
            // SelectedImageScaling is not changed here.
            var item = int.Parse(senderMenuitem.Tag.ToString().Trim(new char[] { '%' }));
            if (Command != null)
            {
                Command.Execute(item);
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Placement is copied only after the base template is applied, so the menu opens where
            // the button's Placement says.
            ContextMenu.Placement = Placement;
            ContextMenu.Opened += OnContextMenuOpen;
            // Resets the base class flag when the menu closes, so the split button no longer
            // treats it as open.
            ContextMenu.Closed += (sender, routedEventArgs) => { IsContextMenuOpen = false; };
        }

        private void OnContextMenuOpen(object sender, RoutedEventArgs e)
        {
            var menu = sender as ContextMenu;
            if (menu != null)
            {
                var someItemSelected = false;
                // Each item is checked exactly when its parsed number equals SelectedImageScaling;
                // for example, 50 checks "50%" and unchecks the other three.
                foreach (var item in menu.Items)
                {
                    (item as MenuItem).IsChecked = SelectedImageScaling == int.Parse((item as MenuItem).Tag.ToString().Trim(new char[] { '%' }));
                    if ((item as MenuItem).IsChecked)
                    {
                        someItemSelected = true;
                    }
                }
                // No match (for example 0 or 30): the property is set to 100 and the "100%" item
                // is checked.
                if (!someItemSelected)
                {
                    SelectedImageScaling = ImageScalingButton.DEFAULT_SCALING;
                    foreach (var item in menu.Items)
                    {
                        if (int.Parse((item as MenuItem).Tag.ToString().Trim(new char[] { '%' })) == ImageScalingButton.DEFAULT_SCALING)
                        {
                            (item as MenuItem).IsChecked = true;
                        }
                    }
                }
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// The tooltip binds to Dictionary on the current language context, so a change to that
        /// property re-runs the converter with the TOOL_TIP key.
        /// </summary>
        private void BindingToolTip()
        {
            var binding = new Binding("Dictionary")
            {
                Source = WindowManager.Instance.UIControllerComponent.LanguagesManager.CurrentLanguageContext,
                Mode = BindingMode.TwoWay
            };
            var converter = new LanguageConverter(WindowManager.Instance.UIControllerComponent.LanguagesManager,
                                                  TOOL_TIP, "Text", null);
            binding.Converter = converter;
            SetBinding(ToolTipProperty, binding);
        }
        #endregion
        #region Overrides

        protected override string GetEnabledImageSource()
        {
            return ENABLED_IMAGE;
        }

        protected override string GetDisabledImageSource()
        {
            return DISABLED_IMAGE;
        }

        #endregion
    }
}
