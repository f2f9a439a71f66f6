/*
 * A toolbar button whose InitActionButton call pairs the remove-tool image with
 * DeleteSelectedInputOrChannelCommand and the Step.DeleteChannel/Input tooltip key.
 */
namespace UIController.JobContent.ActionButtons
{
    public class DeleteChannelInputActionButton : ActionButtonBase
    {
        private const string IMAGE_RESOURCE_NAME = "RemoveToolImage";
        private const string COMMAND = "DeleteSelectedInputOrChannelCommand";
        private const string TOOL_TIP = "Step.DeleteChannel/Input";

        public DeleteChannelInputActionButton()
        {
            InitActionButton(IMAGE_RESOURCE_NAME, COMMAND, TOOL_TIP);
        }
    }
}
