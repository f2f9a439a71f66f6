using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace UIController.JobContent.ActionButtons
{
    /// <summary>
    /// Provides a semantic class for create a 'Add filter' ActionButton.
    /// </summary>
    public class AddFilterActionButton : ActionButtonBase
    {
        private const string FILTER = "setupParameterFilterType";

        private const string ENABLED_IMAGE = "FilterImage";
        private const string DISABLED_IMAGE = "FilterDisabledImage";

        private const string COMMAND = "AddToolCommand";
        private const string TOOL_TIP = "Step.AddFilter";

        /// <summary>
        /// Initializes a new instance of the <see cref="AddFilterActionButton"/> class.
        /// </summary>
        public AddFilterActionButton()
        {
            //Show the tooltip for disabled item.
            SetValue(ToolTipService.ShowOnDisabledProperty, true);

            //Setting up command binding.
            SetCommandBinding(COMMAND);

            //Setting up tooltip binding.
            BindingToolTip(TOOL_TIP);

            CreateImage();
            Click += OnClick;
        }

        /// <summary>
        /// The parameter is set on Click; whether the command has already read the previous value
        /// at that point depends on the base class's ordering.
        /// </summary>
        private void OnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            // The empty key and the filter type name form the same key/value shape the
            // split-button tools pass.
            CommandParameter = new KeyValuePair<string, string>(string.Empty, FILTER);
        }

        private void CreateImage()
        {
            var image = new Image();
            var buttonImageStyle = Application.Current.FindResource("ToolbarButtonImageStyle") as Style;
            image.Style = buttonImageStyle;
            // The source is read once from application resources, so the disabled image constant
            // is never shown here.
            image.Source = (System.Windows.Media.ImageSource)System.Windows.Application.Current.Resources[ENABLED_IMAGE];
            Content = image;
        }
    }
}
