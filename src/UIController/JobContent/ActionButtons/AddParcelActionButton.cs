using Common.Interfaces.DomainObjects;

namespace UIController.JobContent.ActionButtons
{
    /// <summary>
    /// Provides a semantic class for create a 'Add Parcel' ActionButton.
    /// </summary>
    public class AddParcelActionButton : SelectedActionButton
    {
        private const string PARAMETER = "resultexpression";
        private const string SELECTED = "ParcelImage";
        private const string UNSELECTED = "UnselectedParcelImage";
        private const string DISABLED = "DisabledParcelImage";

        private const string COMMAND = "AddParcelCommand";
        private const string TOOL_TIP = "Step.AddParcel";

        /// <summary>
        /// Initializes a new instance of the <see cref="AddParcelActionButton"/> class.
        /// </summary>
        public AddParcelActionButton() : base(new[] { SELECTED, UNSELECTED, DISABLED })
        {
            // The command receives the result-expression data type as a type object.
            CommandParameter = typeof(IResultExpressionDataType);
            // The "resultexpression" parameter goes to the base initialisation alongside the
            // command and tooltip keys.
            InitActionButton(COMMAND, TOOL_TIP, PARAMETER);
        }
    }
}
