using Common.Interfaces.DomainObjects;

namespace UIController.JobContent.ActionButtons
{
    /// <summary>
    /// Provides a semantic class for create a 'Add collection' ActionButton.
    /// </summary>
    public class AddCollectionActionButton : SelectedActionButton
    {
        private const string PARAMETER = "resultcollection";
        private const string SELECTED = "ColllectionImage";
        private const string UNSELECTED = "UnselectedColllectionImage";
        private const string DISABLED = "DisabledColllectionImage";

        private const string COMMAND = "AddCollectionCommand";
        private const string TOOL_TIP = "Step.AddCollection";

        /// <summary>
        /// Initializes a new instance of the <see cref="AddCollectionActionButton"/> class.
        /// </summary>
        public AddCollectionActionButton() : base(new[] { SELECTED, UNSELECTED, DISABLED })
        {
            // The parameter is a type, not an instance; the command receives the result-collection
            // data type.
            CommandParameter = typeof(IResultCollectionDataType);
            // Three image keys are given in order selected, unselected, disabled.
            InitActionButton(COMMAND, TOOL_TIP, PARAMETER);
        }
    }
}
