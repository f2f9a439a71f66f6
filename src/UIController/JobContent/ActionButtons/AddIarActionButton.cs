using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace UIController.JobContent.ActionButtons
{
    /// <summary>
    /// Provides a semantic class for create a 'Add Iar' ActionButton.
    /// </summary>
    public class AddIarActionButton : ActionButtonBase
    {
        private const string FILTER = "setupParameterFilterType";

        private const string ENABLED_IMAGE = "AddNewIarImage";
        private const string DISABLED_IMAGE = "AddNewIarDisabledImage";

        private const string COMMAND = "AddIarCommand";
        private const string TOOL_TIP = "Step.AddIAR";

        /// <summary>
        /// Initializes a new instance of the <see cref="AddIarActionButton"/> class.
        /// </summary>
        public AddIarActionButton()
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
        /// The parameter reuses the filter type name, so the command receives the same pair as the
        /// filter button.
        /// </summary>
        private void OnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            CommandParameter = new KeyValuePair<string, string>(string.Empty, FILTER);
        }

        private void CreateImage()
        {
            var image = new Image();
            var buttonImageStyle = Application.Current.FindResource("ToolbarButtonImageStyle") as Style;
            image.Style = buttonImageStyle;
            // The image is fixed at construction; disabling the button does not swap it for the
            // disabled resource.
            image.Source = (System.Windows.Media.ImageSource)System.Windows.Application.Current.Resources[ENABLED_IMAGE];
            Content = image;
        }
    }
}
