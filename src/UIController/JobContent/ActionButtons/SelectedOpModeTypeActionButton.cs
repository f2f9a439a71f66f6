/*
 * Toolbar button base that follows the same pattern as the result-driven buttons. It takes three
 * image keys, and InitActionButton binds the icon, the command and a localized tooltip. The
 * difference is that the icon follows the task's operating mode type rather than its first result
 * analysis, and there is no visibility helper.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Common.Interfaces;
using Common.Interfaces.DomainObjects;
using Localization;
using UIController.Base;
using UIController.Converters;

namespace UIController.JobContent.ActionButtons
{
    /// <summary>
    /// Clase para las action buttons de los diferentes resultados, en donde el boton depende del resultado selecionado actualmente 
    /// </summary>
    public class SelectedOpModeTypeActionButton : Button, IActionButton
    {
        private readonly string[] _imageResourceList;

        public SelectedOpModeTypeActionButton(string[] imageResourceList)
        {
            SetResourceReference(StyleProperty, "ToolbarButtonStyle");
            Margin = new Thickness(2, 1, 1, 1);

            // The keys are in the order selected, unselected, disabled. At least three are needed
            // when CreateContent builds the icon binding.
            _imageResourceList = imageResourceList;
        }

        protected void InitActionButton(string command, string toolTip, string parameter)
        {
            // The icon is built first, from the image keys stored by the constructor, and then the
            // command and tooltip bindings are added.
            CreateContent(parameter);
            SetCommandBinding(command);
            BindingToolTip(toolTip);
        }   

        private void SetCommandBinding(string propertyPath)
        {
            // With OneTime mode, the command property is read when the binding first resolves
            // against the data context and is not tracked afterwards.
            Binding selectedCommand = new Binding
            {
                Path = new PropertyPath(propertyPath),
                Mode = BindingMode.OneTime
            };
            SetBinding(CommandProperty, selectedCommand);
        }

        private void BindingToolTip(string contentToolTip)
        {
            SetValue(ToolTipService.ShowOnDisabledProperty, true);

            // The tooltip is produced by passing the language dictionary through a converter
            // holding the translation key. ShowOnDisabled, set just above, keeps the tooltip
            // visible on a disabled button.
            var binding = new Binding("Dictionary")
            {
                Source = WindowManager.Instance.UIControllerComponent.LanguagesManager.CurrentLanguageContext,
                Mode = BindingMode.TwoWay
            };

            var converterBinding = new LanguageConverter(WindowManager.Instance.UIControllerComponent.LanguagesManager,
                contentToolTip, "Text");
            binding.Converter = converterBinding;

            SetBinding(ToolTipProperty, binding);
        }

        private void CreateContent(string parameter)
        {
            var image = new Image { Name = "image" };

            var style = Application.Current.FindResource("ToolbarButtonImageStyle") as Style;
            image.Style = style;

            var binding = CreateBindingSource(parameter);

            image.SetBinding(Image.SourceProperty, binding);
            Content = image;
        }

        private MultiBinding CreateBindingSource(string parameter)
        {
            MultiBinding multiBindig = new MultiBinding
            {
                Converter = new SelestedResultIconToolBarConver
                {
                    SelectedSource = _imageResourceList[0],
                    UnselectedSource = _imageResourceList[1],
                    DisabledSource = _imageResourceList[2],
                },

                ConverterParameter = parameter
            };

            // The converter receives the current OpModeType and the subclass's parameter string,
            // and returns one of the three image sources configured above.
            Binding binding = new Binding("Task.OperatingMode.GeneralSettings.OpModeType");
            multiBindig.Bindings.Add(binding);

            return multiBindig;
        }

        #region IActionButton

        /// <summary>
        /// Command and CommandParameter are write-only through the interface, while ToolTip can be
        /// read and written. All three forward to the Button's own properties.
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
    }
}
