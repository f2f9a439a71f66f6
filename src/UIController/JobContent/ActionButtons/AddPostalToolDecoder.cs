/*
 * Builds a toolbar split button for postal decoder tools: its drop-down lists the supplied tools
 * and runs the command bound at AddToolCommand for the one chosen. The constructor prepares the
 * image, the localized tooltip, the context menu and the command binding. The menu entries are
 * created only when Loaded fires. Each item keeps its dictionary entry in Tag, and clicking it
 * passes that entry to the command. With no entries the button is disabled and dimmed.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Common.Enums;
using Common.Helpers;
using Common.Interfaces;
using Localization;
using UIController.Base;
using UIController.SplitButton;

namespace UIController.JobContent.ActionButtons
{
    /// <summary>
    /// Semantic class for add postal tool decoder action button item.
    /// </summary>
    public class AddPostalToolDecoder : SplitButton.SplitButton, IActionButton
    {
        #region Constants

        /// <summary>
        /// The image constants are resource key names returned by the overrides below. COMMAND is a
        /// binding path and TOOL_TIP is a localization key.
        /// </summary>
        private const string ENABLED_IMAGE = "PostalImage";
        private const string DISABLED_IMAGE = "PostalDisabledImage";
        private const string COMMAND = "AddToolCommand";
        private const string TOOL_TIP = "Step.AddPostalCoder";

        #endregion

        #region Fields

        /// <summary>
        /// Held per button; each instance rebuilds its menu from its own dictionary.
        /// </summary>
        private IDictionary<string, string> _tools;

        #endregion

        protected override string GetEnabledImageSource()
        {
            return ENABLED_IMAGE;
        }

        protected override string GetDisabledImageSource()
        {
            return DISABLED_IMAGE;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddPostalToolDecoder"/> class.
        /// </summary>
        public AddPostalToolDecoder(Dictionary<string, string> tools)
        {
            // The dictionary is stored by reference, so the caller's later changes are picked up
            // at the next Loaded rebuild.
            _tools = tools;

            // Loaded can fire again whenever the button rejoins a loaded visual tree, and each
            // firing rebuilds the menu.
            Loaded += OnLoaded;

            var image = new Image();
            BindImage(image);

            var buttonImageStyle = Application.Current.FindResource("ToolbarButtonImageStyle") as Style;
            image.Style = buttonImageStyle;
            Content = image;

            Margin = new Thickness(2, 1, 1, 1);

            //Set the tooltip:
            BindingToolTip();

            //Set ContextMenu:
            ContextMenu = new ContextMenu {PlacementTarget = this};

            Mode = SplitButtonMode.Context;

            // Bottom is later copied onto the ContextMenu in OnApplyTemplate, so the menu drops
            // below the button.
            Placement = PlacementMode.Bottom;

            //Set the command binding:
            SetCommandBinding();
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // Clearing first prevents duplicate items when Loaded fires more than once.
            ContextMenu.Items.Clear();

            foreach (var kvp in _tools)
            {
                var menuItem = new MenuItem();
                // The header is bound to the current language Dictionary, and the converter
                // resolves the entry's key to its "Text" value, so items show localized names
                // instead of keys.
                var headerBinding = new Binding("Dictionary")
                {
                    Source = WindowManager.Instance.UIControllerComponent.LanguagesManager.CurrentLanguageContext,
                    Mode = BindingMode.TwoWay
                };
                var converter = new LanguageConverter(WindowManager.Instance.UIControllerComponent.LanguagesManager, kvp.Key, "Text");
                headerBinding.Converter = converter;
                menuItem.SetBinding(HeaderedItemsControl.HeaderProperty, headerBinding);
                // The complete KeyValuePair becomes the command parameter when this item is
                // clicked.
                menuItem.Tag = kvp;

                menuItem.Click += OnMenuItemClick;

                ContextMenu.Items.Add(menuItem);
            }

            // With an empty dictionary no items exist, so the button is disabled, shown at 0.4
            // opacity and any open menu is closed. Otherwise IsEnabled and opacity are restored,
            // which undoes an earlier empty load.
            if (ContextMenu.Items.Count == 0)
            {
                IsEnabled = false;
                Opacity = 0.4;
                ContextMenu.IsOpen = false;
                return;
            }

            IsEnabled = true;
            Opacity = 1;
        }

        private void OnMenuItemClick(object sender, RoutedEventArgs e)
        {
            var menuItem = (MenuItem)sender;
            // Command is null until the DataContext binding resolves, and in that case the click
            // has no effect.
            if (Command != null)
            {
                Command.Execute(menuItem.Tag);
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // This runs after the template is applied. The Opened and Closed handlers keep
            // IsContextMenuOpen in step with the menu.
            ContextMenu.Placement = Placement;
            ContextMenu.Opened += (sender, routedEventArgs) => IsContextMenuOpen = true;
            ContextMenu.Closed += (sender, routedEventArgs) => IsContextMenuOpen = false;
        }

        /// <summary>
        /// Sets the command binding.
        /// </summary>
        private void SetCommandBinding()
        {
            // Without a Source, the path resolves against the inherited DataContext, which must
            // provide AddToolCommand.
            var commandBinding = new Binding
            {
                Path = new PropertyPath(COMMAND),
                Mode = BindingMode.TwoWay
            };
            SetBinding(CommandProperty, commandBinding);
        }

        /// <summary>
        /// Adds binding to tool tip.
        /// </summary>
        private void BindingToolTip()
        {
            // Keeps the tooltip visible even when an empty tool set has disabled the button.
            SetValue(ToolTipService.ShowOnDisabledProperty, true);
            var headerBinding = new Binding("Dictionary")
            {
                Source = WindowManager.Instance.UIControllerComponent.LanguagesManager.CurrentLanguageContext,
                Mode = BindingMode.TwoWay
            };
            // Uses the same converter lookup as the menu headers, with TOOL_TIP as the key.
            var converter = new LanguageConverter(WindowManager.Instance.UIControllerComponent.LanguagesManager, TOOL_TIP, "Text");
            headerBinding.Converter = converter;
            SetBinding(ToolTipProperty, headerBinding);
        }

        #region Implementation of IActionButton

        /// <summary>
        /// These explicit interface members forward to the button's own properties, so code that
        /// holds only IActionButton can set the command, the parameter and the tooltip.
        /// </summary>
        ICommand IActionButton.Command
        {
            set { Command = value; }
        }

        object IActionButton.CommandParameter
        {
            set { CommandParameter = value; }
        }

        object IActionButton.ToolTip { get => ToolTip; set => ToolTip = value; }

        #endregion
    }
}
