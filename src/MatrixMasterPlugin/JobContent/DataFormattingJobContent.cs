/*
 * Builds the data-formatting step's toolbar: message, image destination, channel and fieldbus
 * buttons, then an optional passthrough config button, with the delete-message button last.
 * Channel and fieldbus tools are those whose values are substrings of the IChannel and IFieldbus
 * names.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Common.Interfaces;
using Common.Interfaces.DomainObjects;
using MatrixMasterPlugin.Controls;
using UIController.Base;
using UIController.JobContent.ActionButtons;

namespace MatrixMasterPlugin.JobContent
{
    public class DataFormattingJobContent : JobControl
    {
        private const string channelsPassthroughKey = "channelspassthrough";

        public DataFormattingJobContent(Dictionary<string, string> tools)
        {

            var toolChannel = tools.Where(s => typeof(IChannel).Name.ToLower().Contains(s.Value.ToLower()))
                .ToDictionary(s => s.Key, s => s.Value);

            var toolFieldbus = tools.Where(s => typeof(IFieldbus).Name.ToLower().Contains(s.Value.ToLower()))
                .ToDictionary(s => s.Key, s => s.Value);

            var addFieldbusActionButton = new AddFieldbusActionButton(toolFieldbus);
            // The fieldbus button's visibility follows the hidden-collections binding, not whether
            // any fieldbus tool matched.
            addFieldbusActionButton.SetBinding(VisibilityProperty, GetHiddenCollectionsButtonVisibilityBinding());

            ActionButtons = new ObservableCollection<IActionButton>
            {
                new AddMessageActionButton(),
                new AddImageDestination(),
                new AddChannelActionButton(toolChannel),
                addFieldbusActionButton
            };

            var addPassthrougConfig = new AddPassthrougConfig();
            addPassthrougConfig.SetBinding(VisibilityProperty, GetUsbDeviceVisibilityBinding());

            // This is a direct cast, so it throws if the current job copy's domain object does not
            // implement IVersionable.
            var version = ((IVersionable)WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.GetCurrentSynchronizationManagerJobCopy().DomainObject).Version;
            // Packs the version into one integer; for example, 9.0.4 gives 9000000 + 0 + 4 =
            // 9000004.
            var versionNumber = version.Major*1000000 + version.Minor*1000 + version.Revision;
            // The key check is exact and case-sensitive. Without the key, the version must exceed
            // 9.0.3, so 9.0.3 itself (9000003) needs the key.
            if (tools.Any(tool => tool.Key.Equals(channelsPassthroughKey)) || versionNumber > 9000003)
            {
                ActionButtons.Add(addPassthrougConfig);
            }

            ActionButtons.Add(new DeleteMessageActionButton());
        }
    }
}
