/*
 * Offers autolearn operations as a split button whose drop-down menu lists the names of
 * ToolBarAutolearn, leaving out DmpTrain when the constructor flag is false. The constructor sets
 * up the image, a visibility binding, a localized tooltip, an empty context menu and a one-way
 * binding from the data context's "CodeAutolearnInitCommand" to Command. Each Loaded rebuilds the
 * menu, and clicking an entry executes that command with the entry's enum name as its parameter.
 * Menu placement and the open-state flag are wired once the template has been applied.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Common.Enums;
using Common.Helpers.Converters;
using Common.Interfaces;
using Localization;
using UIController.Base;
using UIController.SplitButton;
using UIController.Converters;

namespace UIController.JobContent.ActionButtons
{
    /// <summary>
    /// Semantic class for PIELH Autolearn action button item.
    /// </summary>
    class CodeAutolearnActionButton : SplitButton.SplitButton, IActionButton
    {
        private const string ENABLED_IMAGE = "AutoLearnImage";
        private const string DISABLED_IMAGE = "DisabledAutoLearnImage";
        private const string TOOL_TIP = "Step.CodeAutolearn";
        private const string COMMAND = "CodeAutolearnInitCommand";

        protected override string GetEnabledImageSource()
        {
            return ENABLED_IMAGE;
        }

        protected override string GetDisabledImageSource()
        {
            return DISABLED_IMAGE;
        }

        /// <summary>
        /// When false, the DmpTrain entry is dropped from the menu.
        /// </summary>
        private bool _dpmtrain = true;

        /// <summary>
        /// The flag is stored in the constructor, before any Loaded, so the first menu build
        /// already honours it and the field's initial true is always replaced.
        /// </summary>
        public CodeAutolearnActionButton(bool dpmtrain)
        {
            // OnLoaded uses ContextMenu, which is only created further down; this works because
            // Loaded is raised after construction has finished.
            Loaded += OnLoaded;

            _dpmtrain = dpmtrain;
            var buttonImageStyle = Application.Current.FindResource("ToolbarButtonImageStyle") as Style;
            var image = new Image();
            BindImage(image);
            // Visibility is bound to "IsSlaveSelected" through an opposite converter, so the
            // button is hidden exactly when that value is true.
            BindVisibility();
            image.Style = buttonImageStyle;
            Content = image;

            Margin = new Thickness(2, 1, 1, 1);

            //Set the tooltip:
            BindingToolTip();

            //Set ContextMenu:
            ContextMenu = new ContextMenu { PlacementTarget = this };

            Mode = SplitButtonMode.Context;

            // Kept on the button here and copied to the context menu in OnApplyTemplate.
            Placement = PlacementMode.Bottom;

            //Set the command binding:
            SetCommandBinding();
        }

        private void BindVisibility()
        {
            var binding = new Binding("IsSlaveSelected");
            var converter = new BoolToVisibilityOppositeConverter();
            binding.Converter = converter;
            SetBinding(VisibilityProperty, binding);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Loaded can be raised more than once, so clearing first keeps entries from being
            // duplicated.
            ContextMenu.Items.Clear();
            // Menu entries come from the enum names; the name doubles as the localization key and
            // as the command parameter.
            foreach (var tool in Enum.GetNames(typeof(ToolBarAutolearn)))
            {
                // The comparison is by name, so renaming the enum member changes which entry is
                // filtered.
                if (!_dpmtrain && tool == ToolBarAutolearn.DmpTrain.ToString())
                    continue;

                var menuItem = new MenuItem();

                // The header binds to the current language dictionary, so captions follow a
                // language switch without rebuilding the menu.
                var headerBinding = new Binding("Dictionary")
                {
                    Source = WindowManager.Instance.UIControllerComponent.LanguagesManager.CurrentLanguageContext,
                    Mode = BindingMode.TwoWay
                };
                var converter = new LanguageConverter(WindowManager.Instance.UIControllerComponent.LanguagesManager, tool, "Text");
                headerBinding.Converter = converter;
                menuItem.SetBinding(HeaderedItemsControl.HeaderProperty, headerBinding);
                // The tag is the plain name string; with dpmtrain false and DmpTrain among the
                // names, that entry is skipped and its name is never passed to the command.
                menuItem.Tag = tool;
                menuItem.Click += OnMenuItemClick;

                ContextMenu.Items.Add(menuItem);
            }

            // This path runs only if every enum name is filtered out.
            if (ContextMenu.Items.Count == 0)
            {
                // Disabled, dimmed to 0.4 and any open menu closed, so there is nothing left to
                // pick.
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
            // Command stays null while the data context has no "CodeAutolearnInitCommand"; a click
            // then does nothing.
            if (Command != null)
            {
                Command.Execute(menuItem.Tag);
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Done after the template is applied; the Opened and Closed handlers keep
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
            // OneWay, so the button only reads the command from the data context and never writes
            // one back.
            var commandBinding = new Binding
            {
                Path = new PropertyPath(COMMAND),
                Mode = BindingMode.OneWay
            };
            SetBinding(CommandProperty, commandBinding);
        }

        /// <summary>
        /// Adds binding to tool tip.
        /// </summary>
        private void BindingToolTip()
        {
            // Lets the localized tooltip still show while the button is disabled by an empty menu.
            SetValue(ToolTipService.ShowOnDisabledProperty, true);
            var headerBinding = new Binding("Dictionary")
            {
                Source = WindowManager.Instance.UIControllerComponent.LanguagesManager.CurrentLanguageContext,
                Mode = BindingMode.TwoWay
            };
            var converter = new LanguageConverter(WindowManager.Instance.UIControllerComponent.LanguagesManager, TOOL_TIP, "Text");
            headerBinding.Converter = converter;
            SetBinding(ToolTipProperty, headerBinding);
        }

        #region Implementation of IActionButton

        ICommand IActionButton.Command
        {
            // A value set here is a local value, which in WPF replaces the one-way Command binding
            // made in SetCommandBinding.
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
