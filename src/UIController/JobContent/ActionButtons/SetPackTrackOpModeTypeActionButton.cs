/*
 * Toolbar button that runs SetPackTrackOpModeTypeCommand with the integer parameter 2. It shows
 * the pack-track images using "2" as the icon converter parameter.
 */
using Common.Interfaces.DomainObjects;

namespace UIController.JobContent.ActionButtons
{
    public class SetPackTrackOpModeTypeActionButton : SelectedActionButton
    {
        private const string PARAMETER = "2";
        private const string SELECTED = "SelectedPackTrackImage";
        private const string UNSELECTED = "PackTrackImage";
        private const string DISABLED = "PackTrackImage";
        private const string COMMAND = "SetPackTrackOpModeTypeCommand";
        private const string TOOL_TIP = "PackTrackMode";
        private const string ENUM_SOURCE_PATH = "Task.OperatingMode.GeneralSettings[opmodetype].EnumSource";

        public SetPackTrackOpModeTypeActionButton()
            : base(new[] { SELECTED, UNSELECTED, DISABLED })
        {
            CommandParameter = 2;
            InitActionButton(COMMAND, TOOL_TIP, PARAMETER);
            // The tooltip key "PackTrackMode" also serves as the visibility converter's parameter
            // against the opmodetype enum source.
            SetVisibilityBinding(ENUM_SOURCE_PATH, TOOL_TIP);
        }
    }
}
