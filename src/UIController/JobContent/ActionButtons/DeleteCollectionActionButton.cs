/*
 * A toolbar button whose InitActionButton call pairs the remove-tool image with
 * DeleteCollectionCommand and the Step.RemoveParcelCollection tooltip key.
 */
namespace UIController.JobContent.ActionButtons
{
    public class DeleteCollectionActionButton : ActionButtonBase
    {
        private const string IMAGE_RESOURCE_NAME = "RemoveToolImage";
        private const string COMMAND = "DeleteCollectionCommand";
        private const string TOOL_TIP = "Step.RemoveParcelCollection";

        public DeleteCollectionActionButton()
        {
            InitActionButton(IMAGE_RESOURCE_NAME, COMMAND, TOOL_TIP);
        }
    }
}
