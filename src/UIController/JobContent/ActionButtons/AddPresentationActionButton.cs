using Common.Interfaces.DomainObjects;

namespace UIController.JobContent.ActionButtons
{
    /// <summary>
    /// Provides a semantic class for create a 'Add Presentation' ActionButton.
    /// </summary>
    public class AddPresentationActionButton : SelectedActionButton
    {
        private const string PARAMETER = "resultpresentation";

        private const string SELECTED = "PresentationImage";
        private const string UNSELECTED = "UnselectedPresentationImage";
        private const string DISABLED = "DisabledPresentationImage";

        private const string COMMAND = "AddPresentationCommand";
        private const string TOOL_TIP = "Step.AddPresentation";

        /// <summary>
        /// Initializes a new instance of the <see cref="AddPresentationActionButton"/> class.
        /// </summary>
        public AddPresentationActionButton() : base(new[] { SELECTED, UNSELECTED, DISABLED })
        {
            CommandParameter = typeof(IResultPresentationDataType);
            InitActionButton(COMMAND, TOOL_TIP, PARAMETER);
        }
    }
}
