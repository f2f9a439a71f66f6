/*
 * Toolbar button that runs SetContinuousOpModeTypeCommand with the integer parameter 0. It shows
 * the continuous images using "0" as the icon converter parameter, and takes its visibility from
 * the opmodetype enum source with "TriggerMode" as the parameter.
 */
using Common.Interfaces.DomainObjects;

namespace UIController.JobContent.ActionButtons
{
    public class SetContinuousOpModeTypeActionButton : SelectedActionButton
    {
        private const string PARAMETER = "0";
        private const string SELECTED = "SelectedContinuousImage";
        private const string UNSELECTED = "ContinuousImage";
        private const string DISABLED = "ContinuousImage";
        private const string COMMAND = "SetContinuousOpModeTypeCommand";
        private const string TOOL_TIP = "ContinuousMode";
        /// <summary>
        /// The bracketed index selects the opmodetype entry of GeneralSettings in the binding path.
        /// </summary>
        private const string ENUM_SOURCE_PATH = "Task.OperatingMode.GeneralSettings[opmodetype].EnumSource";
        private const string ENUM_CONVERTER_PARAMETER = "TriggerMode";

        public SetContinuousOpModeTypeActionButton() : base(new[] { SELECTED, UNSELECTED, DISABLED})
        {
            CommandParameter = 0;
            InitActionButton(COMMAND, TOOL_TIP, PARAMETER);
            SetVisibilityBinding(ENUM_SOURCE_PATH, ENUM_CONVERTER_PARAMETER);
        }
    }
}
