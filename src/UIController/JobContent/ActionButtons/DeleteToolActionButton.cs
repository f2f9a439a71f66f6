/*
 * A delete-tool button wired by hand: it binds DeleteToolAndIarCommand, shows the Step.DeleteTool
 * tooltip even while disabled, and displays the remove-tool image. Unlike the IAR delete button,
 * it sets no command parameter of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace UIController.JobContent.ActionButtons
{
    public class DeleteToolActionButton : ActionButtonBase
    {
        private const string ENABLED_IMAGE = "RemoveToolImage";
        private const string DISABLED_IMAGE = "RemoveToolDisabledImage";
        private const string COMMAND = "DeleteToolAndIarCommand";
        private const string TOOL_TIP = "Step.DeleteTool";

        public DeleteToolActionButton()
        {
            SetValue(ToolTipService.ShowOnDisabledProperty, true);
            SetCommandBinding(COMMAND);
            BindingToolTip(TOOL_TIP);
            CreateImage();
        }

        private void CreateImage()
        {
            var toolbarImage = new Image();
            // FindResource throws when the style key is missing, while the image lookup by indexer
            // yields null.
            var buttonImageStyle = Application.Current.FindResource("ToolbarButtonImageStyle") as Style;
            toolbarImage.Style = buttonImageStyle;
            toolbarImage.Source = (ImageSource)Application.Current.Resources[ENABLED_IMAGE];
            Content = toolbarImage;
        }
    }
}
