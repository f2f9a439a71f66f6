/*
 * Builds the operating-mode step's toolbar: four operating-mode buttons, then channel and fieldbus
 * add buttons fed by tools whose values are substrings of the IChannel and IFieldbus names, then
 * an optional protocol index button, with the delete channel/input button last.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Common.Interfaces;
using Common.Interfaces.DomainObjects;
using MatrixMasterPlugin.Controls;
using UIController.JobContent.ActionButtons;

namespace MatrixMasterPlugin.JobContent
{
    public class OperatingModeJobContent : JobControl
    {
        private const string protocolIndexKey = "protocolindex";

        public OperatingModeJobContent(Dictionary<string, string> tools)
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
                new SetContinuousOpModeTypeActionButton(),
                new SetContinuousOneShotOpModeTypeActionButton(),
                new SetPhaseOpModeTypeActionButton(),
                new SetPackTrackOpModeTypeActionButton(),
                new AddChannelActionButton(toolChannel),
                addFieldbusActionButton
            };

            // The key match is exact and case-sensitive, unlike the value substring matching
            // above; when present, the protocol index button sits between fieldbus and delete.
            if (tools.Any(tool => tool.Key.Equals(protocolIndexKey)))
            {
                var addProtocolIndexButton = new AddProtocolIndex();
                ActionButtons.Add(addProtocolIndexButton);
            }
            ActionButtons.Add(new DeleteChannelInputActionButton());
        }
    }
}
