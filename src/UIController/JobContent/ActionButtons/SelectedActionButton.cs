/*
 * Base class for toolbar buttons whose icon follows the current job. A subclass passes three image
 * resource keys to the constructor, then calls InitActionButton to bind the icon, the command and
 * a localized tooltip against the button's data context. The icon comes from a converter fed the
 * element name of the task's first result analysis plus a per-button parameter. Subclasses may
 * also add a visibility binding.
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
    public class SelectedActionButton : Button, IActionButton
    {
        private readonly string[] _imageResourceList;

        public SelectedActionButton(string[] imageResourceList)
        {
            SetResourceReference(StyleProperty, "ToolbarButtonStyle");
            Margin = new Thickness(2, 1, 1, 1);

            // The keys are in the order selected, unselected, disabled. At least three entries are
            // needed, because InitActionButton reads them when it builds the icon binding.
            _imageResourceList = imageResourceList;
        }

        protected void InitActionButton(string command, string toolTip, string parameter)
        {
            CreateContent(parameter);
            SetCommandBinding(command);
            BindingToolTip(toolTip);
        }

        /// <summary>
        /// The visibility depends from the source type  of the valid results
        /// </summary>     
        protected void SetVisibilityBinding(string path, string parameter)
        {
            // The value at the given path is passed through the converter together with the
            // subclass's parameter to produce the button's visibility.
            SetBinding(VisibilityProperty, new Binding
            {
                Path = new PropertyPath(path),
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Converter = new EnumSourceButtonVisibilityConverter(),
                ConverterParameter = parameter
            });
        }

        private void SetCommandBinding(string propertyPath)
        {
            // The command is looked up by property name on the data context and read once, when
            // the binding takes effect. Later changes to that property are not picked up.
            Binding selectedCommand = new Binding {Path = new PropertyPath(propertyPath), Mode = BindingMode.OneTime};
            SetBinding(CommandProperty, selectedCommand);
        }

        private void BindingToolTip(string contentToolTip)
        {
            // A disabled button still shows its tooltip.
            SetValue(ToolTipService.ShowOnDisabledProperty, true);

            // The tooltip text is produced by passing the current language dictionary through a
            // converter that holds the translation key.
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

            // Only the first result analysis is watched, through the single binding inside the
            // MultiBinding.
            Binding binding = new Binding("Task.ResultAnalysis[0].CollectionType.AnalysisElementName");
            multiBindig.Bindings.Add(binding);

            return multiBindig;
        }

        #region IActionButton

        /// <summary>
        /// These explicit interface members forward to the Button's own properties. Command and
        /// CommandParameter can only be set, not read, through the interface.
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
