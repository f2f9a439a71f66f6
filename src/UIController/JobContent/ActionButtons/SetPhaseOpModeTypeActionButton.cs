/*
 * Toolbar button that runs SetPhaseOpModeTypeCommand with the integer parameter 1, using the
 * string "1" as the icon converter parameter.
 */
using Common.Interfaces.DomainObjects;

namespace UIController.JobContent.ActionButtons
{
    public class SetPhaseOpModeTypeActionButton : SelectedActionButton
    {
        private const string PARAMETER = "1";
        private const string SELECTED = "PhaseFieldImageDisabled";
        private const string UNSELECTED = "PhaseFieldImage";
        private const string DISABLED = "PhaseFieldImage";
        private const string COMMAND = "SetPhaseOpModeTypeCommand";
        private const string TOOL_TIP = "PhaseMode";
        private const string ENUM_SOURCE_PATH = "Task.OperatingMode.GeneralSettings[opmodetype].EnumSource";

        public SetPhaseOpModeTypeActionButton() : base(new[] { SELECTED, UNSELECTED, DISABLED })
        {
            CommandParameter = 1;
            InitActionButton(COMMAND, TOOL_TIP, PARAMETER);
            // The tooltip key "PhaseMode" also serves as the visibility converter's parameter
            // against the opmodetype enum source.
            SetVisibilityBinding(ENUM_SOURCE_PATH, TOOL_TIP);
        }       
    }
}
