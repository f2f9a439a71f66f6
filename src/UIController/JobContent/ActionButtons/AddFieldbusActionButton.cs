/*
 * A split button that adds a fieldbus tool chosen from a drop-down menu. While loaded, it listens
 * to the step informer and rebuilds the menu with one item per entry of the dictionary given at
 * construction. Each item runs the bound AddFieldbusCommand with its entry. With no entries, the
 * button is disabled and dimmed, yet its tooltip still shows.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Common.Enums;
using Common.Interfaces;
using Localization;
using UIController.Base;
using UIController.Helpers;
using UIController.SplitButton;

namespace UIController.JobContent.ActionButtons
{
    public class AddFieldbusActionButton : SplitButton.SplitButton, IActionButton
    {
        #region Private members

        private const string ENABLED_IMAGE = "AddFieldbusImage";
        private const string DISABLED_IMAGE = "DisabledAddFieldbusImage";
        /// <summary>
        /// Holds the same dictionary instance the constructor got, and reloadTools reads it on
        /// every rebuild.
        /// </summary>
        private readonly IDictionary<string, string> _tools;

        #endregion

        #region Protected

        /// <summary>
        /// Resource keys handed to the base class for the enabled and disabled images.
        /// </summary>
        protected override string GetEnabledImageSource()
        {
            return ENABLED_IMAGE;
        }

        protected override string GetDisabledImageSource()
        {
            return DISABLED_IMAGE;
        }

        #endregion

        #region Constructors

        public AddFieldbusActionButton(Dictionary<string, string> tools)
        {
            _tools = tools;
            // The handlers are paired so that Unloaded drops the informer subscription and the
            // singleton stops calling back into a button that has left the tree.
            Loaded += onLoaded;
            Unloaded += onUnloaded;
            var buttonImageStyle = Application.Current.FindResource("ToolbarButtonImageStyle") as Style;
            var toolbarImage = new Image();
            BindImage(toolbarImage);
            toolbarImage.Style = buttonImageStyle;

            Content = toolbarImage;
            Margin = new Thickness(2, 1, 1, 1);

            BindingToolTip("Step.AddFieldbus");

            // PlacementTarget ties the menu to this button, and OnApplyTemplate later copies
            // Placement onto it.
            ContextMenu = new ContextMenu {PlacementTarget = this};

            //Must be set before SetCommandBinding() method call!
            Mode = SplitButtonMode.SimpleToggle;
            Placement = PlacementMode.Bottom;

            SetCommandBinding();
        }

        #endregion

        #region Private methods

        private void SetCommandBinding()
        {
            // With no Source set, the path resolves against the button's DataContext.
            var commandBinding = new Binding
            {
                Path = new PropertyPath("AddFieldbusCommand"),
                Mode = BindingMode.TwoWay,
            };

            this.SetBinding(ButtonBase.CommandProperty, commandBinding);
        }

        private void BindingToolTip(string contentToolTip)
        {
            // Needed because the button is disabled when there are no tools, and the tooltip must
            // still appear then.
            SetValue(ToolTipService.ShowOnDisabledProperty, true);
            // Binding to the language context's Dictionary makes the converter re-translate the
            // key whenever that dictionary changes.
            var toolTipBinding = new Binding("Dictionary")
            {
                Source = WindowManager.Instance.UIControllerComponent.LanguagesManager.CurrentLanguageContext,
                Mode = BindingMode.TwoWay
            };

            var languageConverter = new LanguageConverter(WindowManager.Instance.UIControllerComponent.LanguagesManager, contentToolTip, "Text", null);
            toolTipBinding.Converter = languageConverter;
            SetBinding(ToolTipProperty, toolTipBinding);
        }

        #endregion

        #region Private events

        private void onLoaded(object sender, RoutedEventArgs e)
        {
            ConfigurationStepsInformer.Instance.SelectedStepSubItemChanged += onSelectedStepSubItemChanged;

            reloadTools();
        }

        private void onUnloaded(object sender, RoutedEventArgs e)
        {
            ConfigurationStepsInformer.Instance.SelectedStepSubItemChanged -= onSelectedStepSubItemChanged;
        }

        private void onSelectedStepSubItemChanged(object sender, EventArgs e)
        {
            reloadTools();
        }

        private void reloadTools()
        {
            // Clearing first drops the old items along with their click handlers, so each rebuild
            // starts from an empty menu.
            ContextMenu.Items.Clear();

            foreach (var tool in _tools)
            {
                var mi = new MenuItem();
                var bind = new Binding("Dictionary")
                {
                    Source = WindowManager.Instance.UIControllerComponent.LanguagesManager.CurrentLanguageContext,
                    Mode = BindingMode.TwoWay
                };

                var converter = new LanguageConverter(WindowManager.Instance.UIControllerComponent.LanguagesManager, tool.Key, "Text", null);
                bind.Converter = converter;
                mi.SetBinding(HeaderedItemsControl.HeaderProperty, bind);

                // The tag holds the whole KeyValuePair, which becomes the command parameter on
                // click.
                mi.Tag = tool;
                mi.Click += onMenuItemClick;
                ContextMenu.Items.Add(mi);
            }

            // For example, an empty dictionary leaves zero items, so the button is disabled,
            // greyed to 0.4 opacity, and any open menu is closed.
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

        #endregion

        #region Overrides

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            ContextMenu.Placement = Placement;

            // Keeps IsContextMenuOpen in step with the menu's actual open state.
            ContextMenu.Opened += (sender, routedEventArgs) => IsContextMenuOpen = true;
            ContextMenu.Closed += (sender, routedEventArgs) => IsContextMenuOpen = false;
        }

        #endregion

        #region Handlers

        private void onMenuItemClick(object sender, RoutedEventArgs e)
        {
            //Clicked on tool
            var mi = (MenuItem) sender;

            // Without a bound command, the click still raises the step number below.
            if (Command != null)
            {
                Command.Execute(mi.Tag);
            }

            ConvertersHelper.Current.RaiseStepNumber();
        }

        #endregion

        #region IActionButton implementation
        /// <summary>
        /// These explicit interface members just forward to the inherited button properties.
        /// </summary>
        ICommand IActionButton.Command { set { Command = value; } }
        object IActionButton.CommandParameter { set { CommandParameter = value; } }
        object IActionButton.ToolTip { get { return ToolTip; } set { ToolTip = value; } }

        #endregion
    }
}
