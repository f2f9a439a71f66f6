/*
 * Builds a toolbar split button for adding channels: its drop-down lists the supplied tools and
 * runs the command bound at AddChannelCommand for the one picked. The menu is rebuilt on Loaded,
 * and again each time the shared step informer reports a changed selected step sub-item, for as
 * long as the button stays loaded; Unloaded drops that subscription. Each item carries its
 * dictionary entry in Tag. A click passes that entry to the command and then calls
 * RaiseStepNumber. An empty dictionary leaves the button disabled and dimmed.
 */
using System;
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
using UIController.Helpers;
using UIController.SplitButton;

namespace UIController.JobContent.ActionButtons
{
    /// <summary>
    /// Semantic class for 'Add Channel' action button item.
    /// Needs to different between this button and general use of split button.
    /// </summary>
    public class AddChannelActionButton : SplitButton.SplitButton, IActionButton
    {
        /// <summary>
        /// These are resource key names, handed out by the two overrides below.
        /// </summary>
        private const string ENABLED_IMAGE = "ChannelImage";
        private const string DISABLED_IMAGE = "DisabledChannelImage";

        /// <summary>
        /// Holds a reference to the caller's dictionary, not a copy, so changes the caller makes
        /// show up at the next reload.
        /// </summary>
        private readonly IDictionary<string, string> _tools;

        protected override string GetEnabledImageSource()
        {
            return ENABLED_IMAGE;
        }

        protected override string GetDisabledImageSource()
        {
            return DISABLED_IMAGE;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddChannelActionButton"/> class.
        /// </summary>
        public AddChannelActionButton(Dictionary<string, string> tools)
        {
            _tools = tools;

            // Loaded and Unloaded are paired so the informer subscription exists only while the
            // button sits in a loaded tree. Both events can fire more than once.
            Loaded += onLoaded;
            Unloaded += onUnloaded;

            var buttonImageStyle = Application.Current.FindResource("ToolbarButtonImageStyle") as Style;
            var image = new Image();
            BindImage(image);
            image.Style = buttonImageStyle;
            Content = image;

            Margin = new Thickness(2, 1, 1, 1);

            //Set the tooltip:
            BindingToolTip("Step.AddChannel");

            //Set ContextMenu:
            ContextMenu = new ContextMenu { PlacementTarget = this };

            Mode = SplitButtonMode.Context;

            // Bottom is copied onto the ContextMenu in OnApplyTemplate, so the list opens below
            // the button.
            Placement = PlacementMode.Bottom;

            //Set the command binding:
            SetCommandBinding();
        }

        private void SetCommandBinding()
        {
            // No Source is set, so the path resolves against the inherited DataContext, which must
            // expose AddChannelCommand.
            var commandBinding = new Binding
            {
                Path = new PropertyPath("AddChannelCommand"),
                Mode = BindingMode.TwoWay
            };
            SetBinding(CommandProperty, commandBinding);
        }

        private void BindingToolTip(string contentToolTip)
        {
            // Keeps the tooltip visible while an empty tool set has the button disabled.
            SetValue(ToolTipService.ShowOnDisabledProperty, true);
            var headerBinding = new Binding("Dictionary")
            {
                Source = WindowManager.Instance.UIControllerComponent.LanguagesManager.CurrentLanguageContext,
                Mode = BindingMode.TwoWay
            };
            var converter = new LanguageConverter(WindowManager.Instance.UIControllerComponent.LanguagesManager, contentToolTip, "Text");
            headerBinding.Converter = converter;
            SetBinding(ToolTipProperty, headerBinding);
        }

        private void onLoaded(object sender, RoutedEventArgs e)
        {
            // The informer is a shared instance, so this handler keeps the button reachable until
            // the matching removal in onUnloaded.
            ConfigurationStepsInformer.Instance.SelectedStepSubItemChanged += onSelectedStepSubItemChanged;
            reloadTools();
        }

        private void onUnloaded(object sender, RoutedEventArgs e)
        {
            // Without this removal, a button taken out of the tree would keep rebuilding its menu
            // on every step change.
            ConfigurationStepsInformer.Instance.SelectedStepSubItemChanged -= onSelectedStepSubItemChanged;
        }
        private void onSelectedStepSubItemChanged(object sender, EventArgs e)
        {
            // The event arguments are ignored; every change rebuilds the menu from the whole
            // dictionary.
            reloadTools();
        }

        private void reloadTools()
        {
            // Clearing first stops each reload from appending a second copy of every item.
            ContextMenu.Items.Clear();

            foreach (var kvp in _tools)
            {
                var menuItem = new MenuItem();
                // The header is bound to the language context's Dictionary through a converter
                // keyed by the entry's key, so the item shows the localized "Text" for that key.
                var headerBinding = new Binding("Dictionary")
                {
                    Source = WindowManager.Instance.UIControllerComponent.LanguagesManager.CurrentLanguageContext,
                    Mode = BindingMode.TwoWay
                };
                var converter = new LanguageConverter(WindowManager.Instance.UIControllerComponent.LanguagesManager, kvp.Key, "Text");
                headerBinding.Converter = converter;
                menuItem.SetBinding(HeaderedItemsControl.HeaderProperty, headerBinding);
                // The whole KeyValuePair becomes the command parameter when the item is clicked.
                menuItem.Tag = kvp;

                menuItem.Click += onMenuItemClick;

                ContextMenu.Items.Add(menuItem);
            }

            // With an empty dictionary nothing is added, so the button is disabled, dimmed to 0.4
            // and any open menu is closed. A later reload with entries resets IsEnabled and full
            // opacity.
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

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            ContextMenu.Placement = Placement;
            // These handlers keep IsContextMenuOpen matching the menu's actual open state.
            ContextMenu.Opened += (sender, routedEventArgs) => IsContextMenuOpen = true;
            ContextMenu.Closed += (sender, routedEventArgs) => IsContextMenuOpen = false;
        }

        private void onMenuItemClick(object sender, RoutedEventArgs e)
        {
            var menuItem = (MenuItem) sender;
            // Command stays null until the DataContext binding resolves; then no command runs.
            if (Command != null)
            {
                Command.Execute(menuItem.Tag);
            }

            // This runs after every menu click, whether or not a command was bound and executed.
            ConvertersHelper.Current.RaiseStepNumber();
        }

        #region Implementation of IActionButton

        /// <summary>
        /// These explicit interface members forward to the button's own Command, CommandParameter
        /// and ToolTip for callers that hold only IActionButton.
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
