/*
 * A toolbar button whose InitActionButton call pairs the remove-tool image with
 * DeleteMessageCommand and the Step.DeleteMessage tooltip key.
 */
namespace UIController.JobContent.ActionButtons
{
    public class DeleteMessageActionButton : ActionButtonBase
    {
        private const string IMAGE_RESOURCE_NAME = "RemoveToolImage";
        private const string COMMAND = "DeleteMessageCommand";
        private const string TOOL_TIP = "Step.DeleteMessage";

        public DeleteMessageActionButton()
        {
            InitActionButton(IMAGE_RESOURCE_NAME, COMMAND, TOOL_TIP);
        }
    }
}
