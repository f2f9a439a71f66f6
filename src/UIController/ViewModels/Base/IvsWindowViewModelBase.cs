/*
 * Window view model that tracks the type of the signed-in user from the shared user manager and
 * exposes it as a bindable property.
 */
using BaseInterfaces.Enums;
using UIController.Base;
using UIController.WindowsInterfaces;

namespace UIController.ViewModels.Base
{
	public class IvsWindowViewModelBase : IvsViewModelBase
	{
		protected IMainWindow _mainWindow;

		public IvsWindowViewModelBase(IMainWindow mainWindow)
		{ 
			_mainWindow = mainWindow;
		}

		/// <summary>
		/// Derived classes must call this to get the initial user type and start following changes;
		/// until then CurrentUserType keeps its default value.
		/// </summary>
		protected void SubscribeToBaseEvents()
		{
			CurrentUserType =  WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUser.Type;
			WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUserChanged += OnCurrentUserChanged; 
		}

		/// <summary>
		/// Should be paired with SubscribeToBaseEvents. While subscribed, the singleton's event
		/// keeps a reference to this view model.
		/// </summary>
		protected void UnsubscribeFromBaseEvents()
		{
			WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUserChanged -= OnCurrentUserChanged;
		}

		private UserClassTypesEnum _currentUserType;
		public UserClassTypesEnum CurrentUserType
		{
			get
			{
				return _currentUserType;
			}
			set
			{
				_currentUserType = value;
				// Notifies bindings each time it is set, even if the value has not changed.
				RaisePropertyChanged("CurrentUserType");
			}
		}

		/// <summary>
		/// The event argument is ignored; the type is read again from the manager's current user.
		/// </summary>
		private void OnCurrentUserChanged(BaseInterfaces.IUser obj)
		{
			CurrentUserType = WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUser.Type;
		}
	}
}
