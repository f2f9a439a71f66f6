/*
 * A dropdown split button listing one menu item per entry in the dictionary it was given. Clicking
 * an item executes the bound command, passing the whole key/value pair as the parameter. The menu
 * is rebuilt on every Loaded, with each header translated from its entry's key through the current
 * language context. When the dictionary is empty, the button is disabled and faded. Command is
 * bound to AddToolCommand on the DataContext, and the tooltip uses a fixed translation key.
 */
using System;
using System.Collections.Generic;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Common.Enums;
using Common.Interfaces;
using Common.Interfaces.DomainObjects;
using Localization;
using UIController.Base;
using UIController.Helpers;
using UIController.SplitButton;
using UIController.ViewModels;
using Utilities;
using Managers;
using Point = System.Windows.Point;
using Size = System.Windows.Size;

namespace UIController.JobContent.ActionButtons
{
    public class AddVericodeToolDecoder : SplitButton.SplitButton, IActionButton
    {
        #region Fields

        /// <summary>
        /// These resource names are handed to the base SplitButton through the two overrides below.
        /// </summary>
        private const string ENABLED_IMAGE = "VericodeImage";
        private const string DISABLED_IMAGE = "VericodeDisabledImage";
        private const string COMMAND = "AddToolCommand";
        private const string TOOL_TIP = "Step.AddVericodeCoder";

        /// <summary>
        /// The dictionary passed to this instance's constructor; the menu is rebuilt from it on
        /// each Loaded.
        /// </summary>
        private IDictionary<string, string> _tools;

        #endregion

        #region Overrides of SplitButton
        protected override string GetEnabledImageSource()
        {
            return ENABLED_IMAGE;
        }

        protected override string GetDisabledImageSource()
        {
            return DISABLED_IMAGE;
        }
        #endregion


        public AddVericodeToolDecoder(Dictionary<string, string> tools)
        {
            // Only the reference is stored, so entries changed in that dictionary appear at the
            // next Loaded.
            _tools = tools;
            // Loaded can fire more than once, for example when the control re-enters the visual
            // tree, which is why OnLoaded clears the menu first.
            Loaded += OnLoaded;
            var image = new Image();
            BindImage(image);
            var style = Application.Current.FindResource("ToolbarButtonImageStyle") as Style;
            image.Style = style;
            Content = image;
            Margin = new Thickness(2, 1, 1, 1);
            BindingToolTip();
            // PlacementTarget makes the menu position itself relative to this button.
            ContextMenu = new ContextMenu { PlacementTarget = this };
            Mode = SplitButtonMode.Dropdown;
            Placement = PlacementMode.Bottom;
            SetCommandBinding();
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // Clearing first prevents duplicate items, and duplicate click handlers, after
            // repeated Loaded events.
            ContextMenu.Items.Clear();
            
            MenuItem menuItem;
            Binding binding;
            LanguageConverter lc;
            foreach (KeyValuePair<string,string> keyValue in _tools)
            {                
                menuItem = new MenuItem();
                binding = new Binding("Dictionary")
                {
                    Source = WindowManager.Instance.UIControllerComponent.LanguagesManager.CurrentLanguageContext,
                    Mode = BindingMode.TwoWay
                };
                // The dictionary key serves as the translation key for the header text.
                lc = new LanguageConverter(WindowManager.Instance.UIControllerComponent.LanguagesManager, keyValue.Key);
                binding.Converter = lc;
                menuItem.SetBinding(HeaderedItemsControl.HeaderProperty, binding);                
                // The Tag holds the whole KeyValuePair<string, string>, so the command receives
                // the pair, not just the key.
                menuItem.Tag = keyValue;
                menuItem.Click += OnMenuItemClick;
                ContextMenu.Items.Add(menuItem);
            }
            // With an empty dictionary the item count is 0, so the button is disabled, drawn at
            // 0.4 opacity and its menu closed. Otherwise it is re-enabled at full opacity, though
            // a bound command's CanExecute can still disable it.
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

            var control = (MenuItem)sender;
            // When no command is bound, clicking an item does nothing.
            if (Command != null)
            {
                Command.Execute(control.Tag);
            }
        }
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The ContextMenu was created in the constructor, so it exists here. These handlers
            // keep IsContextMenuOpen in step with the menu.
            ContextMenu.Placement = Placement;
            ContextMenu.Opened += (sender, routedEventArgs) => { IsContextMenuOpen = true; };
            ContextMenu.Closed += (sender, routedEventArgs) => { IsContextMenuOpen = false; };
        }

        private void SetCommandBinding()
        {
            // Unlike ActionButtonBase's OneTime binding, this one stays live, so a change
            // notification for AddToolCommand replaces the command.
            var binding = new Binding
            {
                Path = new PropertyPath(COMMAND),
                Mode = BindingMode.TwoWay
            };
            SetBinding(ButtonBase.CommandProperty, binding);
        }

        private void BindingToolTip()
        {
            SetValue(ToolTipService.ShowOnDisabledProperty, true);
            var binding = new Binding("Dictionary")
            {
                Source = WindowManager.Instance.UIControllerComponent.LanguagesManager.CurrentLanguageContext,
                Mode = BindingMode.TwoWay
            };

            var lc = new LanguageConverter(WindowManager.Instance.UIControllerComponent.LanguagesManager, TOOL_TIP);
            binding.Converter = lc;
            SetBinding(ToolTipProperty, binding);    
        }

        #region Implementation of IActionButton
        /// <summary>
        /// The explicit interface members forward to the SplitButton's own Command,
        /// CommandParameter and ToolTip.
        /// </summary>
        ICommand IActionButton.Command { set { Command = value; } }
        object IActionButton.CommandParameter { set { CommandParameter = value; } }
        object IActionButton.ToolTip { get { return ToolTip; } set { ToolTip = value; } }
        #endregion
    }
}
