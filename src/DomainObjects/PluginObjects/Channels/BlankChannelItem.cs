/*
 * Supplies a constant item name, SelectTheChannel, with no state.
 */
namespace DomainObjects.PluginObjects.Channels
{
    public class BlankChannelItem
    {
        public string ItemName
        {
            get { return "SelectTheChannel"; }
        }
    }
}
