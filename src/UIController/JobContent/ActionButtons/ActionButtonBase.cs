/*
 * Base for toolbar buttons. The constructor applies the toolbar style and margin. InitActionButton
 * lets a subclass set image content, bind Command to a property path on the DataContext, and bind
 * the tooltip to translated text. The tooltip re-translates whenever the language context's
 * Dictionary changes, because it is converted through LanguageConverter using the given key. The
 * explicit IActionButton members forward to the Button's own Command, CommandParameter and
 * ToolTip.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Common.Interfaces;
using Localization;
using UIController.Base;

namespace UIController.JobContent.ActionButtons
{
    /// <summary>
    /// Provides base functionality for action toolbar buttons
    /// </summary>
    public abstract class ActionButtonBase : Button, IActionButton
    {
        protected ActionButtonBase()
        {
            // A resource reference is dynamic, so a later replacement of ToolbarButtonStyle in
            // resources is picked up. CreateContent's FindResource is a one-time lookup.
            SetResourceReference(FrameworkElement.StyleProperty, "ToolbarButtonStyle");
            Margin = new Thickness(2, 1, 1, 1);
        }

        /// <summary>
        /// Initializes a action button
        /// </summary>
        /// <param name="imageResourceName">Resource name for the button's image</param>
        /// <param name="command">Button command</param>
        /// <param name="toolTip">Tool tip, LanguageKey</param>
        protected  void InitActionButton(string imageResourceName, string command, string toolTip)
        {
            CreateContent(imageResourceName);
            SetCommandBinding(command);
            BindingToolTip(toolTip);
        }

        /// <summary>
        /// OneTime reads the command when the binding resolves against the DataContext. Later
        /// change notifications from that property are ignored.
        /// </summary>
        protected void SetCommandBinding(string propertyPath)
        {
            var binding = new Binding
            {
                Path = new PropertyPath(propertyPath),
                Mode = BindingMode.OneTime,
            };

            SetBinding(ButtonBase.CommandProperty, binding);
        }

        protected void BindingToolTip(string contentToolTip)
        {
            // This keeps the tooltip visible when the command's CanExecute disables the button.
            SetValue(ToolTipService.ShowOnDisabledProperty, true);
            // The explicit Source makes this binding independent of the DataContext. The converter
            // turns the current Dictionary into the text for the key.
            var binding = new Binding("Dictionary")
            {
                Source = WindowManager.Instance.UIControllerComponent.LanguagesManager.CurrentLanguageContext,
                Mode = BindingMode.TwoWay
            };

            var lc = new LanguageConverter(WindowManager.Instance.UIControllerComponent.LanguagesManager, contentToolTip);
            binding.Converter = lc;
            SetBinding(ToolTipProperty, binding);
        }


        protected void CreateContent(string imageResourceName)
        {
            var image = new Image();
            // FindResource throws if the style key is missing. A missing image key instead yields
            // null through the indexer and "as", leaving an empty image.
            var style = Application.Current.FindResource("ToolbarButtonImageStyle") as Style;
            image.Style = style;
            image.Source = Application.Current.Resources[imageResourceName] as ImageSource;

            Content = image;
        }

        #region Implementation of IActionButton
        /// <summary>
        /// Through the interface, Command and CommandParameter can only be set.
        /// </summary>
        ICommand IActionButton.Command { set { Command = value; } }
        object IActionButton.CommandParameter { set { CommandParameter = value; } }
        object IActionButton.ToolTip { get { return ToolTip; } set { ToolTip = value; } }
        #endregion
    }
}
