namespace UIController.JobContent.ActionButtons
{
    /// <summary>
    /// Provides a semantic class for create a 'Add Message' ActionButton.
    /// </summary>
    public class AddMessageActionButton : ActionButtonBase
    {
        private const string IMAGE_RESOURCE_NAME = "DiagnosticFieldImage";

        private const string COMMAND = "AddMessageCommand";
        private const string TOOL_TIP = "Step.AddDiagnosticMessage";

        /// <summary>
        /// Initializes a new instance of the <see cref="AddMessageActionButton"/> class.
        /// </summary>
        public AddMessageActionButton()
        {
            // Message steps use the diagnostic field image and command binding by name
            // "AddMessageCommand".
            InitActionButton(IMAGE_RESOURCE_NAME, COMMAND, TOOL_TIP);
        }
    }
}
