/*
 * Base for commands whose execution sends a discovery message through DiscoveryManager.
 */
namespace Managers.Commands
{
	public abstract class DiscoveryCommandBase : BaseCommand
	{
		protected override void customExecute(object parameter)
		{
			base.customExecute(parameter);
			this._managers.DiscoveryManager.SendDiscoveryMessage();
		}
	}
}
