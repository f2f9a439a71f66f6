/*
 * Builds the output configuration toolbar. It splits the incoming tool map into a channel subset
 * and a fieldbus subset, gives each subset to its own add button, and adds a delete button after
 * them.
 */
using MatrixMasterPlugin.Controls;
using Common.Interfaces;
using UIController.JobContent;
using UIController.JobContent.ActionButtons;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Common.Interfaces.DomainObjects;
using System.Linq;
using System.Windows;

namespace MatrixMasterPlugin.JobContent
{
    public class OutputConfigurationJobContent : JobControl
    {
        public OutputConfigurationJobContent(Dictionary<string, string> tools)
        {
            // An entry is kept when its lowercased value is a substring of the lowercased
            // interface name. For example, the value "Channel" matches "ichannel". Keys are copied
            // unchanged.
            Dictionary<string, string> channelsDict = tools.Where(s => typeof(IChannel).Name.ToLower().Contains(s.Value.ToLower())).ToDictionary(s => s.Key, s => s.Value);
            Dictionary<string, string> fieldbusDict = tools.Where(s => typeof(IFieldbus).Name.ToLower().Contains(s.Value.ToLower())).ToDictionary(s => s.Key, s => s.Value);

            AddFieldbusActionButton addFieldbusActionButton = new AddFieldbusActionButton(fieldbusDict);
            addFieldbusActionButton.SetBinding(VisibilityProperty, GetHiddenCollectionsButtonVisibilityBinding());

            this.ActionButtons = new ObservableCollection<IActionButton>
            {
                new AddChannelActionButton(channelsDict),
                addFieldbusActionButton,
                new DeleteChannelInputActionButton()
            };
        }
    }
}
