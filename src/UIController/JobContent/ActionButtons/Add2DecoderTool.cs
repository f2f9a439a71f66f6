/*
 * Builds a toolbar split button whose drop-down lists the tools passed to the constructor, and
 * runs the bound tool command for the tool the user picks. The constructor sets up the image, the
 * localized tooltip, the context menu and the command binding. The menu itself is only filled when
 * the Loaded event fires. Each menu item carries its dictionary entry in Tag, and a click hands
 * that entry to the command. An empty dictionary leaves the button disabled and dimmed.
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
    /// Semantic class for add 2dDecoder action button item.
    /// </summary>
    public class Add2DecoderTool : SplitButton.SplitButton, IActionButton
    {
        #region Constants

        /// <summary>
        /// The image constants are resource key names handed out by the two overrides below.
        /// COMMAND is a binding path and TOOL_TIP is a localization key; neither is display text.
        /// </summary>
        private const string ENABLED_IMAGE = "2DCodeImage";
        private const string DISABLED_IMAGE = "2DDisabledCodeImage";
        private const string COMMAND = "AddToolCommand";
        private const string TOOL_TIP = "Step.Add2dCoder";

        #endregion

        #region Fields

        /// <summary>
        /// Per instance, so each button keeps the tool set it was constructed with.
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
        /// Initializes a new instance of the <see cref="Add2DecoderTool"/> class.
        /// </summary>
        public Add2DecoderTool(Dictionary<string, string> tools)
        {
            // The caller's dictionary is kept by reference, not copied, so entries the caller adds
            // or removes before a later Loaded event appear in the rebuilt menu.
            _tools = tools;

            // Loaded can fire again each time the button re-enters a loaded visual tree, and every
            // firing rebuilds the menu from the dictionary as it is at that moment.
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
            ContextMenu = new ContextMenu { PlacementTarget = this };

            // Bottom is copied onto the ContextMenu in OnApplyTemplate, so the tool list opens
            // below the button.
            Mode = SplitButtonMode.Context;

            Placement = PlacementMode.Bottom;

            //Set the command binding:
            SetCommandBinding();
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // Clearing first keeps a repeated Loaded event from appending a second copy of every
            // item.
            ContextMenu.Items.Clear();

            foreach (var kvp in _tools)
            {
                var menuItem = new MenuItem();
                // The header is bound to the language context's Dictionary through a converter
                // keyed by the entry's key, so the item shows the looked-up "Text" for that key
                // rather than the raw key.
                var headerBinding = new Binding("Dictionary")
                {
                    Source = WindowManager.Instance.UIControllerComponent.LanguagesManager.CurrentLanguageContext,
                    Mode = BindingMode.TwoWay
                };
                var converter = new LanguageConverter(WindowManager.Instance.UIControllerComponent.LanguagesManager, kvp.Key, "Text");
                headerBinding.Converter = converter;
                menuItem.SetBinding(HeaderedItemsControl.HeaderProperty, headerBinding);
                // The whole KeyValuePair, key and value, becomes the command parameter on click.
                // This matches the KeyValuePair shape the filter button passes to the same
                // AddToolCommand.
                menuItem.Tag = kvp;

                menuItem.Click += OnMenuItemClick;

                ContextMenu.Items.Add(menuItem);
            }

            // With an empty dictionary no items are added, so the button is disabled, drawn at 0.4
            // opacity, and any menu left open is closed. Otherwise both are reset, which
            // re-enables a button that an earlier empty load disabled.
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
            // Command comes from the DataContext binding and stays null until that binding
            // resolves; a click in that state does nothing.
            if (Command != null)
            {
                Command.Execute(menuItem.Tag);
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // This runs once the template exists. The Opened and Closed handlers keep
            // IsContextMenuOpen in step with the menu's real state.
            ContextMenu.Placement = Placement;
            ContextMenu.Opened += (sender, routedEventArgs) => IsContextMenuOpen = true;
            ContextMenu.Closed += (sender, routedEventArgs) => IsContextMenuOpen = false;
        }

        /// <summary>
        /// Sets the command binding.
        /// </summary>
        private void SetCommandBinding()
        {
            // No Source is set, so the path resolves against the inherited DataContext, which must
            // expose AddToolCommand.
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
            // Lets the localized tooltip still appear after an empty tool set has disabled the
            // button.
            SetValue(ToolTipService.ShowOnDisabledProperty, true);
            var headerBinding = new Binding("Dictionary")
            {
                Source = WindowManager.Instance.UIControllerComponent.LanguagesManager.CurrentLanguageContext,
                Mode = BindingMode.TwoWay
            };
            // Uses the same converter lookup as the menu headers, keyed by TOOL_TIP.
            var converter = new LanguageConverter(WindowManager.Instance.UIControllerComponent.LanguagesManager, TOOL_TIP, "Text");
            headerBinding.Converter = converter;
            SetBinding(ToolTipProperty, headerBinding);
        }

        #region Implementation of IActionButton

        /// <summary>
        /// These explicit interface members forward to the button's own Command, CommandParameter
        /// and ToolTip, so code holding only IActionButton can set them.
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
