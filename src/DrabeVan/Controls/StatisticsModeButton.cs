/*
 * Provides a toolbar split button whose context menu lists the EnumStatisticsMode members by
 * translated name. Loaded builds the menu once, and every opening rebuilds it with fresh
 * translations and checks the entry matching SelectedMode. Each item's Tag holds translated text
 * rather than the member name. A click therefore maps back by translating each member name again
 * and comparing, then passes the matching member name as a string to Command. The tooltip is bound
 * to the current language context, and the menu is created in the constructor because
 * OnApplyTemplate wires its events.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Common.Enums;
using Common.Interfaces;
using Localization;
using UIController.Base;
using UIController.SplitButton;

namespace DrabeVan.Controls
{
    public class StatisticsModeButton : SplitButton, IActionButton
    {
        private const string ENABLED_IMAGE = "StatisticsMode";
        /// <summary>
        /// Same key as the enabled image, so the button looks the same when disabled.
        /// </summary>
        private const string DISABLED_IMAGE = "StatisticsMode";
        private const string TOOL_TIP = "ToolTip.StatisticsMode";

        /// <summary>
        /// Holds an EnumStatisticsMode value as an int; registered without a default, so it starts
        /// at 0.
        /// </summary>
        public static readonly DependencyProperty SelectedModeProperty =
            DependencyProperty.Register("SelectedMode", typeof(int), typeof(StatisticsModeButton), new UIPropertyMetadata());

        public int SelectedMode
        {
            get { return (int) GetValue(SelectedModeProperty); }
            set { SetValue(SelectedModeProperty, value); }
        }

        #region Interface Realization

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
        public StatisticsModeButton()
        {
            Loaded += OnLoaded;
            Margin = new Thickness(2, 1, 1, 1);
            BindingToolTip();
            // Unlike the image scaling button, no content is set, and the menu is anchored to this
            // button.
            ContextMenu = new ContextMenu {PlacementTarget = this};
            Mode = Common.Enums.SplitButtonMode.Select;
            Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
        }

        #region Events

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            
            // Cleared so that a repeated Loaded event does not duplicate the entries.
            ContextMenu.Items.Clear();
            foreach (var item in Enum.GetNames(typeof (EnumStatisticsMode)))
            {
                var itemMenu = new MenuItem();
                itemMenu.Header = WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(item, "Text");
                // Tag stores the translated text, not the member name, so OnMenuItemClick must
                // translate again to find the member.
                itemMenu.Tag = WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(item, "Text");
                itemMenu.IsCheckable = true;
                itemMenu.Click += OnMenuItemClick;
                ContextMenu.Items.Add(itemMenu);
            }
            // Only an enum with no names leaves the menu empty, which disables and dims the
            // button.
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
            // The first member whose translation equals the Tag wins, so if two members translate
            // to the same text the earlier one is executed. If no translation matches, Command is
            // not called.
            foreach (var item in Enum.GetNames(typeof(EnumStatisticsMode)))
            {
                if (WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(item, "Text") ==
                    senderMenuitem.Tag.ToString())
                {
                    if (Command != null)
                    {
                        // Command receives the member name as a string, neither the translated
                        // text nor the numeric value.
                        Command.Execute(item);
                    }
                    break;
                }
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            ContextMenu.Placement = Placement;
            ContextMenu.Opened += OnContextMenuOpen;
            ContextMenu.Closed += (sender, routedEventArgs) => { IsContextMenuOpen = false; };
        }

        private void OnContextMenuOpen(object sender, RoutedEventArgs e)
        {
            var menu = sender as ContextMenu;
            if (menu == null)
            {
                return;
            }

            // Rebuilding on every opening keeps the headers in the current language. Opened is
            // wired to this same ContextMenu, so the menu argument and ContextMenu refer to one
            // object.
            ContextMenu.Items.Clear();
            foreach (var item in Enum.GetNames(typeof(EnumStatisticsMode)))
            {
                var itemMenu = new MenuItem();
                itemMenu.Header = WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(item, "Text");
                itemMenu.Tag = WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(item, "Text");
                itemMenu.IsCheckable = true;
                itemMenu.Click += OnMenuItemClick;
                ContextMenu.Items.Add(itemMenu);
            }
            // An item is checked when its Tag equals the translation of SelectedMode's name. A
            // value outside the enum becomes its digits through ToString, so no item is checked
            // unless a translation equals those digits; unlike the image scaling button, there is
            // no fallback.
            foreach (var item in menu.Items)
            {
                (item as MenuItem).IsChecked = WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(((EnumStatisticsMode)SelectedMode).ToString(), "Text") == (item as MenuItem).Tag.ToString();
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
