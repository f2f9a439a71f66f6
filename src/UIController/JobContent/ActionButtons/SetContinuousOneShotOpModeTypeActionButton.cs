/*
 * Toolbar button that runs SetContinuousOneShotOpModeTypeCommand with the integer parameter 0. It
 * shows the one-shot images using "0" as the icon converter parameter. Its visibility comes from
 * the enum source of the opmodetype setting, with "TriggerMode" as the converter parameter.
 */
using Common.Interfaces.DomainObjects;

namespace UIController.JobContent.ActionButtons
{
    public class SetContinuousOneShotOpModeTypeActionButton : SelectedActionButton
    {
        private const string PARAMETER = "0";
        private const string SELECTED = "SelectedOneShotImage";
        private const string UNSELECTED = "OneShotImage";
        private const string DISABLED = "OneShotImage";
        private const string COMMAND = "SetContinuousOneShotOpModeTypeCommand";
        private const string TOOL_TIP = "OneShotMode";
        private const string ENUM_SOURCE_PATH = "Task.OperatingMode.GeneralSettings[opmodetype].EnumSource";
        private const string ENUM_CONVERTER_PARAMETER = "TriggerMode";

        public SetContinuousOneShotOpModeTypeActionButton() : base(new[] { SELECTED, UNSELECTED, DISABLED })
        {
            // The integer 0 goes to the command, while the string "0" only drives the icon.
            CommandParameter = 0;
            InitActionButton(COMMAND, TOOL_TIP, PARAMETER);
            SetVisibilityBinding(ENUM_SOURCE_PATH, ENUM_CONVERTER_PARAMETER);
        }
    }
}
