using BaseInterfaces.Enums;
using Managers.Commands;

namespace Managers
{
	/// <summary>
	/// Abstract class for Managers commands that requires an user in order to be
	/// executed.
	/// 
	/// This class is needed because it defines an "rule" that has to be followed by
	/// each command class:
	/// 
	/// 1) an user is logged in and in order to be enabled its user level must be greater than
	///    or equal to the one stated by the View.
	/// </summary>
	public abstract class BaseUserCommand : BaseCommand
	{
		protected BaseUserCommand()
		{
			this._managers.UserManager.CurrentUserChanged += new System.Action<BaseInterfaces.IUser>(this.OnCurrentUserChanged);
		}


		/// <summary>
		/// Method used to check if the current user can execute this command, based on the parameter <see cref="UserManager.CurrentUser" />.
		/// </summary>
		/// <param name="parameter">
		/// Unused here.
		/// </param>
		/// <returns>
		/// True, if the user has the right permissions for this task, false 
		/// otherwise.
		/// </returns>
		protected override bool customCanExecute(object parameter)
		{
			// Checks the user's permission first, then the shared rule that no other command is
			// running.
			if (!this._managers.UserTaskManager.CanExecuteUserCommand(this))
			{
				return false;
			}

			return base.customCanExecute(parameter);
		}

		/// <summary>
		/// Handler used for when User object changes so a can execute is sent to the View
		/// </summary>
		/// <param name="obj"></param>
		private void OnCurrentUserChanged(BaseInterfaces.IUser obj)
		{
			// Requeries availability because permissions depend on the logged-in user.
			this.fireCanExecuteChangedEvent();
		}

		protected override void customDispose()
		{
			base.customDispose();

			this._managers.UserManager.CurrentUserChanged -= new System.Action<BaseInterfaces.IUser>(this.OnCurrentUserChanged);
		}

		/// <summary>
		/// Define the lowest user level required in order to execute this command.
		/// </summary>
		public abstract UserClassTypesEnum RequiredUserLevel
		{
			get;
		}
	}
}
