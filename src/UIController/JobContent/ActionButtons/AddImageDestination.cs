namespace UIController.JobContent.ActionButtons
{
    /// <summary>
    /// Provides a semantic class for create a 'AddImageDestination Tool' ActionButton.
    /// </summary>
    public class AddImageDestination : ActionButtonBase
    {
        private const string IMAGE_RESOURCE_NAME = "ImagesDestination";
        private const string COMMAND = "AddImageDestination";
        private const string TOOL_TIP = "Step.ImageDestination";

        public AddImageDestination()
        {
            // Argument order here is image, command, tooltip, unlike the selected buttons which
            // pass command, tooltip, parameter.
            InitActionButton(IMAGE_RESOURCE_NAME, COMMAND, TOOL_TIP);
        }
    }
}
