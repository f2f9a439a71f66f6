namespace UIController.ViewModels.DeviceJobSelection.UserControls
{
    using System;
    using GalaSoft.MvvmLight;
    using UIController.Base;
    using BaseInterfaces;

    /// <summary>
    /// View model for a drop area that shows either a placeholder or a populated preview, depending
    /// on DataContextObject, and tracks the logged-in user's role.
    /// </summary>
    public class OnlineDeviceDropContainerViewModel : ViewModelBase
    {
        #region Fields
        #region Private
        /// <summary>
        /// Internal backing field for the IsAdditionalOptionsVisible property
        /// </summary>
        private bool _isAdditionalOptionsVisible;

        /// <summary>
        /// This is derived from DataContextObject: it is true exactly when that object is not null.
        /// </summary>
        private bool _isPopulatedWithData;

        /// <summary>
        /// The internal backing field of the current user logged in.
        /// </summary>
        private BaseInterfaces.Enums.UserClassTypesEnum _currentUser;

        /// <summary>
        /// Holds an object that can be attached to the DataContext of the drop container.
        /// </summary>
        private Object _dataContextObject;
        #endregion
        #endregion

        #region Properties
        #region Public

        /// <summary>
        /// Gets or sets the online device drop container.
        /// A hint whether the instance represent a drop placeholder or a control with real data
        /// </summary>
        public bool IsDropPlaceholder { get; set; }

        /// <summary>
        /// Gets or sets the online device deviceJobSelectionViewModel.
        /// </summary>
        /// <value>
        /// The online device deviceJobSelectionViewModel.
        /// </value>
        public static DeviceJobSelectionViewModel DeviceJobSelectionViewModel { get; set; }

        /// <summary>
        /// Gets or sets the current user.
        /// </summary>
        /// <value>
        /// The current user.
        /// </value>
        public BaseInterfaces.Enums.UserClassTypesEnum CurrentUser
        {
            get
            {
                return this._currentUser;
            }

            set
            {
                this._currentUser = value;
                this.RaisePropertyChanged("CurrentUser");
            }
        }
        #endregion
        #endregion

        #region Constructor

        #region Public
        /// <summary>
        /// Initializes a new instance of the <see cref="OnlineDeviceDropContainerViewModel" /> class.
        /// </summary>
        public OnlineDeviceDropContainerViewModel()
        {
            // The subscription is never removed here, so the user manager keeps every instance of
            // this class alive.
            WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUserChanged += this.OnCurrentUserChanged;
            // With nobody logged in, the role defaults to viewer.
            if (WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUser != null)
            {
                this.CurrentUser = WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUser.Type;
            }
            else
            {
                this.CurrentUser = BaseInterfaces.Enums.UserClassTypesEnum.Monitor;
            }
        }

        #endregion
        #endregion

        #region Methods
        #region Private

        /// <summary>
        /// Called when [current user changed].
        /// </summary>
        /// <param name="obj">The obj.</param>
        private void OnCurrentUserChanged(IUser obj)
        {
            // Assumes the event always passes a user, because obj.Type is read without a null
            // check.
            this.CurrentUser = obj.Type;
            this.RaisePropertyChanged("CurrentUser");
        }
        #endregion
        #region Public
        #endregion
        #endregion

        #region Properties

        #region Public
        /// <summary>
        /// Gets or sets the DataContext item object of the drop container. This must always be a class, not a value type
        /// ( well, thanks to boxing, some value types are but don't rely on it ). 
        /// 
        /// If this object isn't null, the drop container will be populated with preview data presenting itselfs as
        /// a real drop container.
        /// 
        /// If this object is NULL, the drop container will display its drop placeholder, noting the user that is can drop 
        /// something in it.
        /// </summary>
        /// <value>
        /// The data context object.
        /// </value>
        public Object DataContextObject
        {
            get
            {
                return this._dataContextObject;
            }
            set
            {
                this._dataContextObject = value;
                // Setting null switches the container back to its drop placeholder.
                this.IsPopulatedWithData = value == null ? false : true;

                this.RaisePropertyChanged("DataContextObject");
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is populated with data.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is populated with data; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsPopulatedWithData
        {
            get
            {
                return this._isPopulatedWithData;
            }

            private set
            {
                // Repeated assignments of the same value raise no notification.
                if (this._isPopulatedWithData == value)
                {
                    return;
                }

                this._isPopulatedWithData = value;
                this.RaisePropertyChanged("IsPopulatedWithData");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is additional options visible.
        /// </summary>
        /// <value><c>true</c> if this instance is additional options visible; otherwise, <c>false</c>.</value>
        public bool IsAdditionalOptionsVisible
        {
            get
            {
                return this._isAdditionalOptionsVisible;
            }

            set
            {
                this._isAdditionalOptionsVisible = value;
                this.RaisePropertyChanged("IsAdditionalOptionsVisible");
            }
        }
        #endregion
        #endregion

    }
}
