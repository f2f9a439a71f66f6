/*
 * Toolbar button showing PassthroughImage, bound to the "AddPassthrougConfig" command on the
 * DataContext, with "Step.AddPassthrougConfig" as its tooltip translation key.
 */
using System.Windows;

namespace UIController.JobContent.ActionButtons
{
    /// <summary>
    /// Represents the add passthrough configuration button
    /// </summary>
    internal class AddPassthrougConfig : ActionButtonBase
    {
        #region Fields
        private const string IMAGE_RESOURCE_NAME = "PassthroughImage";
        private const string COMMAND = "AddPassthrougConfig";
        private const string TOOL_TIP = "Step.AddPassthrougConfig";
        #endregion
        public AddPassthrougConfig()
        {
            InitActionButton(IMAGE_RESOURCE_NAME, COMMAND, TOOL_TIP);
        }
    }    
}
