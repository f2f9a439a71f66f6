namespace UIController.JobContent.ActionButtons
{
    /// <summary>
    /// Provides a semantic class for create a 'Add Input' ActionButton.
    /// </summary>
    public class AddInputActionButton : ActionButtonBase
    {
        private const string IMAGE_RESOURCE_NAME = "InputImage";
        private const string COMMAND = "AddInputCommand";
        private const string TOOL_TIP = "Step.AddInput";

        /// <summary>
        /// Initializes a new instance of the <see cref="AddInputActionButton"/> class.
        /// </summary>
        public AddInputActionButton()
        {
            // One resource name serves the image; the base class decides how the disabled look is
            // produced.
            InitActionButton(IMAGE_RESOURCE_NAME, COMMAND, TOOL_TIP);
        }
    }
}
