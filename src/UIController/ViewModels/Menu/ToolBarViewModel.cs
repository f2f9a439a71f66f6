/*
 * Builds the toolbar's items from a menu XML document and keeps the change-user entry in step with
 * the current user. The XML comes from a stream passed in or, by default, from a resource embedded
 * in the current brand assembly. The constructor loads it, then LoadToolbar turns each non-comment
 * child of the toolbar element into an item through CreateToolbarItem. Items built from the
 * embedded resource are kept as the standard set, which MargeToolBar later extends. The
 * change-user entry gets a context menu with one CreateUser entry per available user. The
 * constructor subscribes to CurrentUserChanged, and only Unsubscribe removes that handler.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using BaseInterfaces;
using Common;
using Common.Interfaces.Device;
using Localization;
using UIController.Base;
using UIController.Converters;
using UIController.UIControllerManagers;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using UIController.Commands.Menu.Options;
using System.Xml;
using System.Reflection;

namespace UIController.ViewModels.Menu
{
    public class ToolBarViewModel : ViewModelBase
    {
        /// <summary>
        /// Tooltip key that marks the change-user entry. LoadToolbar compares each item's tooltip
        /// with it to pick the item that gets the users' context menu.
        /// </summary>
        private const string CHANGE_USER_BUTTON = "MainMenu.Options.ChangeUser";

        #region Constants
        private const string XMLELEMENT_TOOLBAR = "toolbar";
        private const string XMLELEMENT_TESTDEVICETYPE = "testDevice";
        private const string XMLATTRIB_TOOLTIP = "tooltip";
        private const string XMLATTRIB_ICON = "icon";
        private const string XMLATTRIB_COMMAND = "command";
        private const string XMLATTRIB_IS_TOGGLE = "isToggle";
        private const string XMLATTRIB_IS_TRANSLATABLE = "isTranslatable";
        #endregion
        #region Properties
        public ObservableCollection<ToolBarItemModel> ToolBarItems { get; set; }

        /// <summary>
        /// The getter reads the user manager each time. The IsChecked bindings made in CreateUser
        /// refresh when Current_CurrentUserChanged raises PropertyChanged for this property.
        /// </summary>
        public IUser CurrentUser
        {
            get
            {
                return WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUser;
            }
            set
            {

            }
        }
        #endregion

        #region Attributes
        private readonly XmlDocument _toolbarXmlDocument = new XmlDocument();

        /// <summary>
        /// Holds the list built from the embedded resource in the constructor, and MargeToolBar
        /// starts from it. It stays null if a stream was passed in, if building the items threw, or
        /// if no stream was found.
        /// </summary>
        private ObservableCollection<ToolBarItemModel> _standarToolBarItems;
        #endregion

        #region Constructor
        public ToolBarViewModel(IIVSDevice currentDevice, System.IO.Stream xmlStream = null)
        {
            var currentBrandAssembly = BrandManager.Current.BrandAssembly;
            // A stream passed in takes precedence. Otherwise the resource name is the brand
            // assembly's simple name plus a fixed suffix, so an assembly named X gives
            // X.Menu.IVS_UI_Menu.xml.
            var stream = xmlStream ?? currentBrandAssembly.GetManifestResourceStream(currentBrandAssembly.GetName().Name
                                                                                     + ".Menu.IVS_UI_Menu.xml");

            // With no stream the constructor stops here, so ToolBarItems stays null and
            // CurrentUserChanged is never subscribed.
            if (stream == null)
            {
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error, "Cannot load toolbar items.");
                return;
            }
            // Rewinds the stream so that a stream the caller has already read still loads from its
            // start.
            stream.Position = 0;
            _toolbarXmlDocument.Load(stream);

            // Errors while building items are logged and shown in a message box rather than
            // thrown, so construction finishes and the user-change subscription below still
            // happens.
            try
            {
                ToolBarItems = LoadToolbar(currentDevice);

                // Only the list from the embedded resource becomes the standard set. A view model
                // built from a custom stream has no base list for MargeToolBar.
                if (_standarToolBarItems == null && xmlStream == null)
                {
                    _standarToolBarItems = ToolBarItems;
                }
            }
            catch (Exception ex)
            {
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error, ex.ToString());
                WindowManager.Instance.ShowMessageBox("Toolbar issue: " + ex);
            }
            WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUserChanged += Current_CurrentUserChanged;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Replaces ToolBarItems with the standard list, or an empty one, and appends each new item
        /// whose tooltip no item has yet. For example, standard tooltips A and B merged with B, C
        /// and C give A, B, C. The standard collection instance itself grows, so items added here
        /// are still there at the next merge.
        /// </summary>
        public void MargeToolBar(ObservableCollection<ToolBarItemModel> newToolBarItems)
        {
            ToolBarItems = _standarToolBarItems ?? new ObservableCollection<ToolBarItemModel>();

            foreach (var item in newToolBarItems)
            {
                var changingToolBarItems = item;
                if (ToolBarItems.All(s => s.ToolTip != changingToolBarItems.ToolTip))
                {
                    ToolBarItems.Add(changingToolBarItems);
                }
            }
        }

        public void Unsubscribe()
        {
            WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUserChanged -= Current_CurrentUserChanged;
        }

        private ObservableCollection<ToolBarItemModel> LoadToolbar(IIVSDevice currentDevice)
        {
            // An empty or never-loaded document is treated as an error, which the constructor's
            // catch reports.
            if (_toolbarXmlDocument == null || _toolbarXmlDocument.OuterXml.Length == 0)
                throw new ApplicationException(ErrorMessages.UnableToLoadXmlFileWithToolbarMenuInformation);

            var toolbarItems = new ObservableCollection<ToolBarItemModel>();
            if (_toolbarXmlDocument.DocumentElement != null)
            {
                // Note: Uses the testDevice element of the menu xml if present,
                //       otherwise the document element itself is used instead
                var defaultDeviceNode = (_toolbarXmlDocument.DocumentElement.SelectSingleNode(XMLELEMENT_TESTDEVICETYPE) ??
                                         _toolbarXmlDocument.DocumentElement);
                // If the chosen node has no toolbar child, the query below throws, and that also
                // ends in the constructor's catch.
                var toolBarNode = defaultDeviceNode.SelectSingleNode(XMLELEMENT_TOOLBAR);

                // The query is deferred: each child becomes an item only as the loop enumerates
                // it, so items keep their XML order.
                var toolbarItemCollection = from t in toolBarNode.ChildNodes.Cast<XmlNode>()
                                            where (t.NodeType != XmlNodeType.Comment)
                                            select CreateToolbarItem(t, currentDevice);
                foreach (var item in toolbarItemCollection)
                {
                    // CreateToolbarItem returns null when the command type cannot be resolved, and
                    // such entries are dropped.
                    if (item != null)
                    {
                        // Only a change-user entry declared without a command attribute gets the
                        // users' menu. One that has a command keeps it.
                        if (item.Command == null && item.ToolTip.Equals(CHANGE_USER_BUTTON))
                        {
                            item.ContextMenu = new ContextMenu();
                            foreach (IUser user in WindowManager.Instance.UIControllerComponent.Managers.UserManager.AvailableUsers)
                            {
                                MenuItem userItem = CreateUser(user);
                                item.ContextMenu.Items.Add(userItem);
                                item.ContextMenuItemsChanged();
                            }
                            // A left click opens the users' menu too, while one of its users can be chosen.
                            item.Command = new RelayCommand(() => item.ContextMenu.IsOpen = true, () => item.IsContextMenuItemsEnabled);
                        }
                        toolbarItems.Add(item);
                    }
                }
            }
            return toolbarItems;
        }

        private ToolBarItemModel CreateToolbarItem(XmlNode toolbarNode, IIVSDevice currentDevice)
        {
            var toolBarItem = new ToolBarItemModel();

            if (toolbarNode.Attributes[XMLATTRIB_COMMAND] != null)
            {
                var type = Type.GetType(toolbarNode.Attributes[XMLATTRIB_COMMAND].Value);
                if (type == null)
                    return null;

                // Only the first constructor's parameter list is checked. If it has any
                // parameters, the command is created with the current device as its single
                // argument; if not, the parameterless constructor is used.
                bool hasDevice = type.GetConstructors().First().GetParameters().Any();
                if (hasDevice)
                {
                    toolBarItem.Command = (ICommand) Activator.CreateInstance(type, currentDevice);
                    
                }
                else
                {
                    toolBarItem.Command = (ICommand) Activator.CreateInstance(type);
                }
                toolBarItem.Width = 37;
                toolBarItem.Height = 37;
                toolBarItem.Margin = new Thickness(2);
            }

            // Items without a command get the same 37 by 37 size as command items, but a margin of
            // 1 instead of 2.
            if (toolbarNode.Attributes[XMLATTRIB_COMMAND] == null)
            {
                toolBarItem.Width = 37;
                toolBarItem.Height = 37;
                toolBarItem.Margin = new Thickness(1);
            }

            if (toolbarNode.Attributes[XMLATTRIB_ICON] != null)
            {
                // The icon attribute is a key into the application resources. A missing key, or a
                // resource that is not an image, leaves ImageSource null because of the as cast.
                toolBarItem.ImageSource =
                    System.Windows.Application.Current.Resources[toolbarNode.Attributes[XMLATTRIB_ICON].Value]
                    as System.Windows.Media.ImageSource;
            }

            if (toolbarNode.Attributes[XMLATTRIB_TOOLTIP] != null)
            {
                toolBarItem.ToolTip = toolbarNode.Attributes[XMLATTRIB_TOOLTIP].Value;
            }

            if (toolbarNode.Attributes[XMLATTRIB_IS_TOGGLE] != null)
            {
                // Convert.ToBoolean accepts only true or false in any casing. Any other text
                // throws a FormatException, which the constructor catches.
                toolBarItem.IsToggle = Convert.ToBoolean(toolbarNode.Attributes[XMLATTRIB_IS_TOGGLE].Value);
            }

            return toolBarItem;
        }

        /// <summary>
        /// Creates one user entry: a change-user command with the user as its parameter, a header
        /// translated for the user's type, and a check mark bound to CurrentUser.
        /// </summary>
        private MenuItem CreateUser(IUser user)
        {
            MenuItem mi = new MenuItem() { IsChecked = true };
            var type = Type.GetType("UIController.Commands.Menu.Options.ChangeUserCommand, UIController");
            mi.Command = (ICommand)Activator.CreateInstance(type);
            mi.CommandParameter = user;
            Binding bindingMessage = new Binding("Dictionary") { Source = WindowManager.Instance.UIControllerComponent.LanguagesManager.CurrentLanguageContext, Mode = BindingMode.TwoWay };
            // The translation key ends with the user's type, so a type Admin gives
            // MainMenu.Options.ChangeUser.Admin.
            var converter = new LanguageConverter(WindowManager.Instance.UIControllerComponent.LanguagesManager, string.Format("MainMenu.Options.ChangeUser.{0}", user.Type), "Text", null);
            bindingMessage.Converter = converter;
            mi.SetBinding(HeaderedItemsControl.HeaderProperty, bindingMessage);

            // This binding replaces the initial IsChecked value. MenuItemUserToBool compares
            // CurrentUser with this user's type and re-evaluates whenever CurrentUser raises
            // PropertyChanged.
            Binding bindingStatus = new Binding("CurrentUser") { Source = this, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Converter = new MenuItemUserToBool(), ConverterParameter = user.Type };
            mi.SetBinding(MenuItem.IsCheckedProperty, bindingStatus);

            return mi;
        }

        /// <summary>
        /// The user argument is not needed, because the CurrentUser getter reads the manager
        /// itself.
        /// </summary>
        private void Current_CurrentUserChanged(IUser user)
        {
            RaisePropertyChanged("CurrentUser");
        }

        #endregion
    }
}
