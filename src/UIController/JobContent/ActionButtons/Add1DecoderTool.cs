/*
 * A toolbar split button that adds a tool chosen from a menu. The dictionary given to the
 * constructor becomes one context menu item per entry, each with a localized header. Clicking an
 * item runs the button's Command with that entry as the parameter. The constructor sets up the
 * image, the localized tooltip and a Command binding to the data context. The menu is built on
 * Loaded, and OnApplyTemplate keeps the menu's placement and the open flag in step with the
 * button. An empty dictionary leaves the button disabled and dimmed.
 */
using System;
using System.Collections.Generic;
using Common.Enums;
using Common.Interfaces;
using Localization;
using System.Windows.Controls;
using System.Windows.Data;
using UIController.Base;
using UIController.SplitButton;
using Image = System.Windows.Controls.Image;
using System.Windows;
using System.Windows.Input;

namespace UIController.JobContent.ActionButtons
{
    public class Add1DecoderTool : SplitButton.SplitButton, IActionButton
    {
        #region Fields

        private const string ENABLED_IMAGE = "IDCodeImage";
        private const string DISABLED_IMAGE = "IDDisabledCodeImage";
        private const string COMMAND = "AddToolCommand";
        private const string TOOL_TIP = "Step.Add1dCoder";

        #endregion

        #region Properties

        /// <summary>
        /// Per instance, so each button keeps the dictionary given to its own constructor.
        /// </summary>
        private IDictionary<string, string> _tools;

        #endregion

        /// <summary>
        /// tools must not be null, because OnLoaded enumerates it without a check.
        /// </summary>
        public Add1DecoderTool(Dictionary<string, string> tools)
        {
            _tools = tools;
            Loaded += OnLoaded;
            var image = new Image();
            var imageStyle = Application.Current.FindResource("ToolbarButtonImageStyle") as Style;
            BindImage(image);
            image.Style = imageStyle;
            Content = image;
            Margin = new Thickness(2, 1, 1, 1);
            BindingToolTip();
            // PlacementTarget ties the menu to this button, so the menu opens next to it when
            // placement is applied.
            ContextMenu = new ContextMenu { PlacementTarget = this };
            Mode = SplitButtonMode.Click;
            Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            SetCommandBinding();
        }

        #region Initialization

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // WPF can raise Loaded more than once, for example when the control is re-parented;
            // clearing first keeps items from being added twice.
            ContextMenu.Items.Clear();

            foreach (var tool in _tools)
            {
                var menuItem = new MenuItem();
                // The binding source is the current language dictionary, so the header text is
                // converted again whenever the dictionary changes, for example after a language
                // switch.
                Binding languageConverterBinding = new Binding { Source = WindowManager.Instance.UIControllerComponent.LanguagesManager.CurrentLanguageContext, Path = new PropertyPath("Dictionary"), Mode = BindingMode.TwoWay };
                LanguageConverter languageConverter = new LanguageConverter(WindowManager.Instance.UIControllerComponent.LanguagesManager, tool.Key, "Text", null);
                languageConverterBinding.Converter = languageConverter;
                menuItem.SetBinding(HeaderedItemsControl.HeaderProperty, languageConverterBinding);
                // The tag holds the whole key-value pair, and OnMenuItemClick passes it on
                // unchanged as the command parameter.
                menuItem.Tag = tool;
                menuItem.Click += OnMenuItemClick;
                ContextMenu.Items.Add(menuItem);
            }

            // With no entries, the button is disabled and dimmed to 0.4 opacity, and any open menu
            // is closed.
            if (ContextMenu.Items.Count == 0)
            {
                IsEnabled = false;
                Opacity = 0.4;
                ContextMenu.IsOpen = false;
            }
            else
            {
                IsEnabled = true;
                Opacity = 1;
            }
        }

        private void OnMenuItemClick(object sender, RoutedEventArgs e)
        {
            MenuItem mi = (MenuItem)sender;
            if (Command != null)
            {
                // When no Command is bound, a click on a menu item does nothing.
                Command.Execute(mi.Tag);
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            ContextMenu.Placement = Placement;
            // These handlers keep IsContextMenuOpen in line with the menu's real state, including
            // when the menu is closed by clicking elsewhere.
            ContextMenu.Opened += (sender, routedEventArgs) => IsContextMenuOpen = true;
            ContextMenu.Closed += (sender, routedEventArgs) => IsContextMenuOpen = false;
        }

        private void SetCommandBinding()
        {
            // No Source is set, so the path is resolved against the DataContext and needs a
            // property named AddToolCommand there.
            var commandBinding = new Binding
            {
                Path = new PropertyPath(COMMAND),
                Mode = BindingMode.TwoWay,
            };
            SetBinding(System.Windows.Controls.Primitives.ButtonBase.CommandProperty, commandBinding);
        }
        private void BindingToolTip()
        {
            // Disabled buttons normally show no tooltip; this lets the tooltip still appear when
            // the button is disabled because its menu is empty.
            SetValue(ToolTipService.ShowOnDisabledProperty, true);
            Binding languageConverterBinding = new Binding { Source = WindowManager.Instance.UIControllerComponent.LanguagesManager.CurrentLanguageContext, Path = new PropertyPath("Dictionary"), Mode = BindingMode.TwoWay };
            LanguageConverter languageConverter = new LanguageConverter(WindowManager.Instance.UIControllerComponent.LanguagesManager, TOOL_TIP, "Text", null);
            languageConverterBinding.Converter = languageConverter;
            SetBinding(ToolTipProperty, languageConverterBinding);
        }

        #endregion

        #region Overrides of SplitButton

        override protected string GetEnabledImageSource()
        {
            return ENABLED_IMAGE;
        }

        override protected string GetDisabledImageSource()
        {
            return DISABLED_IMAGE;
        }

        #endregion

        #region IActionButton

        /// <summary>
        /// The explicit interface members pass their values to the inherited button properties, so
        /// an IActionButton caller and WPF bindings both act on the same Command.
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
            get
            {
                return ToolTip;
            }
            set
            {
                ToolTip = value;
            }
        }

        #endregion


    }
}
