/*
 * Toolbar button that runs AddMatchCodeCommand with the match-code result type as its parameter.
 * Its icon is bound by the base class to the first result analysis's element name, with
 * "resultmatchcode" passed to the icon converter.
 */
using Common.Interfaces.DomainObjects;

namespace UIController.JobContent.ActionButtons
{
    /// <summary>
    /// ActionButton for adding a match code result
    /// </summary>
    public class AddMatchCodeActionButton : SelectedActionButton
    {
        private const string PARAMETER = "resultmatchcode";
        private const string SELECTED = "SelectedMatchCode";
        private const string UNSELECTED = "MatchCode";
        private const string DISABLED = "DisabledMatchCode";
        private const string COMMAND = "AddMatchCodeCommand";
        private const string TOOL_TIP = "Step.AddMatchCode";

        public AddMatchCodeActionButton()
            : base(new[] { SELECTED, UNSELECTED, DISABLED })
        {

            CommandParameter = typeof(IResultMatchCodeDataType);
            InitActionButton(COMMAND, TOOL_TIP, PARAMETER);
        }
    }
}
