/*
 * Supplies the fixed item name "NotConnected" and holds no state.
 */
namespace DomainObjects.PluginObjects.Channels
{
    public class NotConnectedItem
    {
        public string ItemName
        {
            get
            {
                return "NotConnected";
            }
        }
    }
}
