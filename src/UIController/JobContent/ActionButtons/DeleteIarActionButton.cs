/*
 * A delete-IAR button wired by hand instead of through InitActionButton. It binds
 * DeleteIarCommand, gets a tooltip that shows even while disabled, and displays the remove-tool
 * image. Each click sets a KeyValuePair command parameter with an empty key and the filter type
 * value.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace UIController.JobContent.ActionButtons
{
    public class DeleteIarActionButton : ActionButtonBase
    {
        private const string FILTER = "setupParameterFilterType";
        private const string ENABLED_IMAGE = "RemoveToolImage";
        private const string DISABLED_IMAGE = "RemoveToolDisabledImage";
        private const string COMMAND = "DeleteIarCommand";
        private const string TOOL_TIP = "Step.DeleteIAR";

        public DeleteIarActionButton()
        {
            SetValue(ToolTipService.ShowOnDisabledProperty, true);
            SetCommandBinding(COMMAND);
            BindingToolTip(TOOL_TIP);
            CreateImage();
            Click += OnClick;
        }

        /// <summary>
        /// WPF buttons raise Click before they execute their command, so this parameter is in place
        /// when DeleteIarCommand runs.
        /// </summary>
        private void OnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            CommandParameter = new KeyValuePair<string, string>(string.Empty, FILTER);
        }

        private void CreateImage()
        {
            var toolbarImage = new Image();
            var buttonImageStyle = Application.Current.FindResource("ToolbarButtonImageStyle") as Style;
            toolbarImage.Style = buttonImageStyle;
            // The indexer lookup returns null for a missing key, which leaves the image empty
            // instead of throwing.
            toolbarImage.Source = (ImageSource)Application.Current.Resources[ENABLED_IMAGE];
            Content = toolbarImage;
        }
    }
}
