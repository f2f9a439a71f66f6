/*
 * Builds the main menu's WPF MenuItem tree from an XML description, read either from a supplied
 * stream or from the brand assembly's embedded menu resource. The constructor copies the stream
 * into memory and loads it into an XmlDocument. LoadMenu and LoadMenuItems then walk the XML
 * recursively, and CreateMenuItem turns each node into a MenuItem whose header, checked state,
 * command, icon and foreground come from attributes and bindings. A menu loaded from the embedded
 * resource is kept as the standard menu. MargeMenuItems merges another tree into it by matching
 * headers level by level, then moves Monitor and Exit to the end of the File menu. Bindings to
 * LogLevel, CurrentUser and IsPasswordEnabledUid are refreshed from logger, user-manager and
 * password-command events subscribed in the constructor, and Unsubscribe detaches them.
 */
#region Using Directives

using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml;
using System.Collections.ObjectModel;
using ApplicationDiagnostics;
using Common;
using Common.Interfaces;
using Common.Interfaces.Device;
using Localization;
using UIController.Base;
using UIController.Commands.Menu.Options;
using UIController.Commands.Menu.Options.UsersManagement;
using UIController.Converters;
using UIController.UIControllerManagers;
using GalaSoft.MvvmLight;
using System.Reflection;
using BaseInterfaces;
using System.Collections.Generic;

#endregion

namespace UIController.ViewModels.Menu
{
    /// <summary>
    /// This view model is resposible for logic of main menu
    /// </summary>
    public class MainMenuViewModel : ViewModelBase
    {
        #region Consts

        /// <summary>
        /// XML element and attribute names read from the menu document. The four translation ids
        /// below are looked up in the language manager to find menu items by their translated
        /// header text.
        /// </summary>
        private const string XMLELEMENT_MAIN_MENU = "mainMenu";
        private const string XMLELEMENT_MENUITEM = "menuItem";
        private const string XMLELEMENT_TESTDEVICETYPE = "testDevice";
        private const string XMLATTRIB_HEADER = "header";
        private const string XMLATTRIB_ICON = "icon";
        private const string XMLATTRIB_COMMAND = "command";
        private const string XMLATTRIB_COMMAND_PARAMETER = "commandParameter";
        private const string XMLATTRIB_IS_TRANSLATABLE = "isTranslatable";
        private const string XMLATTRIB_DEFAULT_HEADER = "defaultHeader";
        private const string XMLATTRIB_CULTURE_NAME = "cultureName";
        private const string MENU_ITEM_FILE_TRANSLATION_ID = "MainMenu.File";
        private const string MENU_ITEM_MONITOR_TRANSLATION_ID = "MainMenu.File.Monitor";
        private const string MENU_ITEM_EXIT_TRANSLATION_ID = "MainMenu.File.Exit";
        private const string MENU_ITEM_CUSTOM_PARAMETERS_TRANSLATION_ID = "MainMenu.Device.CustomParametes";

        #endregion

        #region Variables

        /// <summary>
        /// Set by the constructor only when no stream was passed in, meaning the menu came from the
        /// embedded resource; MargeMenuItems starts from it.
        /// </summary>
        private ObservableCollection<System.Windows.Controls.MenuItem> _standartMenuItems; 

        #endregion

        #region Properties

        /// <summary>
        /// Top-level menu items; set by the constructor and reassigned by MargeMenuItems.
        /// </summary>
        public ObservableCollection<System.Windows.Controls.MenuItem> MenuItems { get; set; }

        /// <summary>
        /// Read by the IsChecked bindings of log-level items built in CreateMenuItem. The value
        /// comes straight from the logger, and the empty setter lets a binding write back without
        /// effect; Current_LogLevelChanged raises the notification.
        /// </summary>
        public string LogLevel 
        { 
            get
            {
                return WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.LogLevel;
            } 
            
            set{} 
        }
        /// <summary>
        /// Read by the IsChecked binding of each user entry built in CreateUser; the value always
        /// comes from the user manager, and Current_CurrentUserChanged raises the notification.
        /// </summary>
        public IUser CurrentUser 
        { 
            get
            {
                return WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUser;
            }

            set { }
        }
        /// <summary>
        /// Translation id for the password item's header, chosen in
        /// EnabledPasswordCommandOnRiseIsPasswordEnabled and consumed by the binding from
        /// CreateHeaderBinding.
        /// </summary>
        public string IsPasswordEnabledUid { get; private set; }

        /// <summary>
        /// Parsed menu XML that LoadMenu walks; it stays empty if the constructor returns early.
        /// </summary>
        private readonly XmlDocument _menuXmlDocument = new XmlDocument();

        /// <summary>
        /// currentDevice is handed to menu commands whose first constructor takes parameters; a
        /// non-null xmlStream replaces the embedded resource.
        /// </summary>
        public MainMenuViewModel(IIVSDevice currentDevice, Stream xmlStream = null)
        {
            var assembly = BrandManager.Current.BrandAssembly;
            var stream = xmlStream ?? assembly.GetManifestResourceStream(assembly.GetName().Name + ".Menu.IVS_UI_Menu.xml");

            // With no stream, the constructor returns after logging, so MenuItems stays null and
            // none of the event subscriptions below are made.
            if (stream == null)
            {
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, "Cannot load menu items.");
                return;
            }

            stream.Position = 0;// because 2nd and next loads revert streams position 
            // The whole stream is copied into a MemoryStream, and that copy is what gets parsed
            // and, on failure, dumped byte for byte with logFile. The int casts limit this to
            // streams shorter than 2 GB.
            Byte[] streamBuffer = new Byte[stream.Length];
            stream.Read(streamBuffer, 0, (int)stream.Length);

            MemoryStream streamCopy = new MemoryStream();
            streamCopy.Write(streamBuffer, 0, (int)stream.Length);
            streamCopy.Position = 0;
            
            try
            {
                _menuXmlDocument.Load(streamCopy);
            }
            catch (Exception exc)
            {
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, "IVS_UI_Menu.xml load failed " + " " + exc.ToString());
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.logFile(logLevels.Error, "IVS_UI_Menu.xml: ", streamCopy.ToArray());
                // The error is logged and then rethrown, so malformed XML makes construction fail.
                throw exc;
            }
            
            var mittems = LoadMenu(currentDevice);

            this.MenuItems = mittems;

            // Only a menu built from the embedded resource becomes the standard menu; a menu built
            // from a supplied stream is shown but is not kept for merging.
            if (_standartMenuItems == null && (xmlStream == null))
            {
                _standartMenuItems = mittems;
            }


            // These handlers sit on long-lived managers and on a static event, so they keep this
            // view model reachable until Unsubscribe is called.
            WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.LogLevelChanged += Current_LogLevelChanged;
            WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUserChanged += Current_CurrentUserChanged;
            EnabledPasswordCommand.RiseIsPasswordEnabled += EnabledPasswordCommandOnRiseIsPasswordEnabled;
            // Called once directly so that IsPasswordEnabledUid has a value before any header
            // binding reads it.
            EnabledPasswordCommandOnRiseIsPasswordEnabled();
        }

        /// <summary>
        /// Клонирует новое меню в текущее. Новое меню должно нести как структроу меню так и свойства бинды из
        /// стандартного меню
        /// </summary>
        public void MargeMenuItems(ObservableCollection<System.Windows.Controls.MenuItem> newMenuItems)
        {
          
            // Merging always starts from the standard menu, so items merged by an earlier call are
            // not cleared; if no standard menu was loaded, merging starts from an empty menu.
            this.MenuItems = _standartMenuItems ?? new ObservableCollection<System.Windows.Controls.MenuItem>();
            // A new top-level item whose Header equals an existing one is merged into it by
            // CheckNexLevel; any other item is appended. For example, merging File (with Report)
            // and Tools into File and Options adds Report under File and appends Tools.
            foreach (var newMenuItem in newMenuItems)
            {
                if (this.MenuItems.Any(s => s.Header.Equals(newMenuItem.Header)))
                {
                    CheckNexLevel(this.MenuItems.First(s => s.Header.Equals(newMenuItem.Header)), newMenuItem);
                    continue;
                }
                MenuItems.Add(newMenuItem);

            }

            // Run after every merge so Monitor and Exit stay last in the File menu even when
            // merged items were appended to it.
            PushLastMenuListElements();
        }

        /// <summary>
        /// Finds the top-level item whose header text contains the translated File title, then
        /// moves its sub-items whose header contains the translated Monitor or Exit title to the
        /// end, keeping their relative order. Collecting, removing and re-adding happen in separate
        /// loops because Items cannot change while it is being enumerated.
        /// </summary>
        private void PushLastMenuListElements()
        {
            if (MenuItems.Any(menuItem => menuItem.Header.ToString().Contains(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(MENU_ITEM_FILE_TRANSLATION_ID, "Text", ""))))
            {
                var fileMenuItem = MenuItems.First(menuItem => menuItem.Header.ToString().Contains(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(MENU_ITEM_FILE_TRANSLATION_ID, "Text", "")));
                // For example, [Monitor, Open, Exit, Report] becomes [Open, Report, Monitor,
                // Exit].
                var listToTop = new List<MenuItem>();
                foreach (var subMenuItem in fileMenuItem.Items)
                {
                    if (subMenuItem is MenuItem && (subMenuItem as MenuItem).Header.ToString().Contains(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(MENU_ITEM_MONITOR_TRANSLATION_ID, "Text", "")) || 
                    (subMenuItem as MenuItem).Header.ToString().Contains(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(MENU_ITEM_EXIT_TRANSLATION_ID, "Text", "")))
                    {
                        listToTop.Add(subMenuItem as MenuItem);    
                    }
                }
                foreach (var item in listToTop)
                {
                    fileMenuItem.Items.Remove(item);
                }
                foreach (var item in listToTop)
                {
                    fileMenuItem.Items.Add(item);
                }
            }
        }


        /// <summary>
        /// Merges newMenuItem's children into oldMenuItem. A child whose Header equals an existing
        /// child's is merged one level deeper; any other child is detached from newMenuItem and
        /// appended to oldMenuItem.
        /// </summary>
        private void CheckNexLevel(MenuItem oldMenuItem, MenuItem newMenuItem)
        {
            // ToList takes a snapshot because the loop removes items from newMenuItem.Items.
            foreach (var item in newMenuItem.Items.OfType<MenuItem>().ToList())
            {
                if (oldMenuItem.Items.OfType<MenuItem>().Any(s => s.Header.Equals(item.Header)))
                {
                    CheckNexLevel(oldMenuItem.Items.OfType<MenuItem>().First(s => s.Header.Equals(item.Header)), item);
                    continue;
                }
                // The item is removed first because a WPF element can belong to only one logical
                // parent.
                newMenuItem.Items.Remove(item);
                oldMenuItem.Items.Add(item);
            }
        }

        /// <summary>
        /// This method provides to load the whole menu
        /// </summary>
        private ObservableCollection<System.Windows.Controls.MenuItem> LoadMenu(IIVSDevice currentDevice)
        {
            // An empty document is treated as a load failure.
            if (_menuXmlDocument == null || _menuXmlDocument.OuterXml.Length == 0)
            {
                throw new ApplicationException(ErrorMessages.UnableToLoadXmlFileWithMainMenuInformation);
            }

            var retVal = new ObservableCollection<System.Windows.Controls.MenuItem>();
            if (_menuXmlDocument.DocumentElement != null)
            {
                // select menu for current device type or skip for default menu
                var currentDeviceMenuNodes = _menuXmlDocument.DocumentElement.SelectSingleNode(XMLELEMENT_TESTDEVICETYPE) ?? _menuXmlDocument.DocumentElement;

                // load elements for current menu
                var mainMenuChildNodes = currentDeviceMenuNodes.SelectSingleNode(XMLELEMENT_MAIN_MENU);
                // Only the first child element named mainMenu is used; without one, an empty menu
                // is returned.
                if (mainMenuChildNodes != null)
                {
                    // Every non-comment child of mainMenu becomes a top-level item; a node for
                    // which CreateMenuItem returns null is dropped together with its children.
                    foreach (XmlNode menuNode in mainMenuChildNodes.ChildNodes)
                    {
                        if (menuNode.NodeType != XmlNodeType.Comment)
                        {
                            var menuItem = CreateMenuItem(menuNode, currentDevice);
                            if (menuItem != null)
                            {
                                // Only top-level items get the SubmenuOpened handler and this
                                // style. Setting Foreground here as a local value replaces the
                                // foreground MultiBinding that CreateMenuItem attached.
                                menuItem.SubmenuOpened += menuItem_SubmenuOpened;
                                menuItem.Foreground = Brushes.White;
                                menuItem.Margin = new Thickness(0, 0, 24, 0);
                                menuItem.FontFamily = new FontFamily("Arial");
                                menuItem.FontSize = 12;
                                retVal.Add(menuItem);
                                
                                // Children are loaded after the item has been added, by recursing
                                // over the same XML node.
                                LoadMenuItems(menuNode, menuItem, currentDevice);    
                            }
                        }
                    }
                }
            }

            return retVal;
        }


        /// <summary>
        /// This method provides to read and add menu items from xmlnode. This method
        /// read menu items recursively.
        /// </summary>
        /// <param name="parentNode">Parent node which contains menu items</param>
        /// <param name="parentMenu">Parent menu</param>
        private void LoadMenuItems(XmlNode parentNode, System.Windows.Controls.MenuItem parentMenu, IIVSDevice currentDevice)
        {
            // Every non-comment child node is treated as a menu item whatever its element name;
            // the SelectNodes check below only decides whether to recurse.
            foreach (XmlNode menuNode in parentNode.ChildNodes)
            {
                if (menuNode.NodeType != XmlNodeType.Comment)
                {
                    var menuItem = CreateMenuItem(menuNode, currentDevice);
                    if (menuItem != null)
                    {
                        parentMenu.Items.Add(menuItem);
                        // An item whose defaultHeader is "Change User" gets one child per
                        // available user, added before any XML-defined children. An
                        // "IsEnabledPassword" item gets a header bound to IsPasswordEnabledUid in
                        // place of its own.
                        if (menuNode.Attributes[XMLATTRIB_DEFAULT_HEADER] != null && menuNode.Attributes[XMLATTRIB_DEFAULT_HEADER].Value == "Change User")
                        {
                            CreateUsersMenuItems(menuItem);
                        }else if (menuNode.Attributes[XMLATTRIB_DEFAULT_HEADER] != null && menuNode.Attributes[XMLATTRIB_DEFAULT_HEADER].Value == "IsEnabledPassword")
                        {
                            CreateHeaderBinding(menuItem);
                        }
                        // Recursion happens only when the node has menuItem child elements.
                        if (menuNode.SelectNodes(XMLELEMENT_MENUITEM).Count > 0)
                        {
                            LoadMenuItems(menuNode, menuItem, currentDevice);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When a top-level menu opens, each child that has sub-items is enabled only if
        /// GetIsMenuItemEnabled finds something usable below it; leaf children keep their state.
        /// </summary>
        void menuItem_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            var parentMenuItem = sender as MenuItem;
            foreach (var child in parentMenuItem.Items)
            {
                if (child is System.Windows.Controls.MenuItem && (child as System.Windows.Controls.MenuItem).Items.Count > 0)
                {
                    (child as System.Windows.Controls.MenuItem).IsEnabled
                        = GetIsMenuItemEnabled(child as System.Windows.Controls.MenuItem);
                }
            }
        }

        /// <summary>
        /// Decides recursively whether any leaf below menuItem can run. A leaf counts when
        /// Command.CanExecute returns true for its CommandParameter, and a branch counts when any
        /// of its descendants does. Nested branches get their IsEnabled set along the way, and an
        /// item with no MenuItem children yields false.
        /// </summary>
        private bool GetIsMenuItemEnabled(System.Windows.Controls.MenuItem menuItem)
        {
            var isEnabled = false;
            
            foreach (var child in menuItem.Items)
            {
                if (child is System.Windows.Controls.MenuItem)
                {
                    if ((child as System.Windows.Controls.MenuItem).Items.Count > 0)
                    {
                        (child as System.Windows.Controls.MenuItem).IsEnabled
                            = GetIsMenuItemEnabled(child as System.Windows.Controls.MenuItem);
                        // The recursive call above runs before the ||, so every nested branch has
                        // its IsEnabled updated even after isEnabled is already true.
                        isEnabled = isEnabled || (child as System.Windows.Controls.MenuItem).IsEnabled;
                    }
                    else
                    {
                        // Once isEnabled is true, || short-circuits, so CanExecute is not called
                        // for later leaves.
                        isEnabled = isEnabled
                                    || (child as System.Windows.Controls.MenuItem).Command
                                           .CanExecute((child as System.Windows.Controls.MenuItem).CommandParameter);
                    }
                }
            }

            return isEnabled;
        }

        /// <summary>
        /// Combining the language dictionary with IsPasswordEnabledUid makes the header re-evaluate
        /// when either the language or the password state changes. The converter is constructed
        /// with the id current at this moment.
        /// </summary>
        private void CreateHeaderBinding(System.Windows.Controls.MenuItem menuItem)
        {
            var textbinding = new Binding("Dictionary")
            {
                Source = WindowManager.Instance.UIControllerComponent.LanguagesManager.CurrentLanguageContext,
                Mode = BindingMode.TwoWay
            };

            var notTextBinding = new Binding("IsPasswordEnabledUid") {Source = this};

            var mbinding = new MultiBinding()
                {
                    Converter = new LanguageConverter(WindowManager.Instance.UIControllerComponent.LanguagesManager, IsPasswordEnabledUid, "Text", null),
                    Mode = BindingMode.TwoWay
                };

            mbinding.Bindings.Add(textbinding);
            mbinding.Bindings.Add(notTextBinding);

            menuItem.SetBinding(HeaderedItemsControl.HeaderProperty, mbinding);
        }

        /// <summary>
        /// Adds one checkable item per available user, in the order the user manager returns them.
        /// </summary>
        private void CreateUsersMenuItems(System.Windows.Controls.MenuItem parentMenu)
        {
            foreach (var availableUser in WindowManager.Instance.UIControllerComponent.Managers.UserManager.AvailableUsers)
            {
                var menuItem = CreateUser(availableUser);
                parentMenu.Items.Add(menuItem);
            }
        }

        /// <summary>
        /// Создает пункт меню для соответствующего пользователя
        /// </summary>
        private System.Windows.Controls.MenuItem CreateUser(IUser user)
        {
            var menuItem = new System.Windows.Controls.MenuItem();

            // The command type is resolved by name from the UIController assembly at run time and
            // is created through its parameterless constructor; the user object becomes the
            // command parameter.
            var commandType = Type.GetType("UIController.Commands.Menu.Options.ChangeUserCommand, UIController");
            menuItem.Command = (ICommand)Activator.CreateInstance(commandType);
            menuItem.CommandParameter = user;

            var userNameBinding = new Binding("Dictionary")
            {
                Source = WindowManager.Instance.UIControllerComponent.LanguagesManager.CurrentLanguageContext,
                Mode = BindingMode.TwoWay
            };

            // The translation id is built from the user type; for example, type Admin gives
            // "MainMenu.Options.ChangeUser.Admin".
            var userNameConverter = new LanguageConverter(WindowManager.Instance.UIControllerComponent.LanguagesManager, string.Format("MainMenu.Options.ChangeUser.{0}", user.Type), "Text", null);
            userNameBinding.Converter = userNameConverter;

            menuItem.SetBinding(HeaderedItemsControl.HeaderProperty, userNameBinding);

            // IsChecked follows CurrentUser, and the converter receives this entry's user type to
            // compare against.
            var isEnableUser = new Binding("CurrentUser")
                {
                    Source = this,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Converter = new MenuItemUserToBool(),
                    ConverterParameter = user.Type
                };

            menuItem.SetBinding(System.Windows.Controls.MenuItem.IsCheckedProperty, isEnableUser);

            return menuItem;
        }

        /// <summary>
        /// This method creates menu command using provided xml node. 
        /// </summary>
        /// <param name="menuNode">XML node which contains menu item information</param>
        private System.Windows.Controls.MenuItem CreateMenuItem(XmlNode menuNode, IIVSDevice currentDevice)
        {
            // This initial foreground is overwritten by the MultiBinding attached further down.
            var menuItem = new System.Windows.Controls.MenuItem
            {
                Foreground = new SolidColorBrush(Color.FromRgb(36, 60, 92)),
            };

            // isTranslatable must parse with Convert.ToBoolean ("true" or "false", any case), or a
            // FormatException is thrown. A translatable item binds its header through the
            // converter; otherwise the header attribute is used literally.
            if (menuNode.Attributes[XMLATTRIB_IS_TRANSLATABLE] != null && Convert.ToBoolean(menuNode.Attributes[XMLATTRIB_IS_TRANSLATABLE].Value))
            {

                var textbinding = new Binding("Dictionary")
                {
                    Source = WindowManager.Instance.UIControllerComponent.LanguagesManager.CurrentLanguageContext,
                    Mode = BindingMode.TwoWay
                };

                // Translatable nodes need both the header and the defaultHeader attributes.
                var converter = new LanguageConverter(WindowManager.Instance.UIControllerComponent.LanguagesManager, menuNode.Attributes[XMLATTRIB_HEADER].Value, "Text", menuNode.Attributes[XMLATTRIB_DEFAULT_HEADER].Value);
                textbinding.Converter = converter;

                menuItem.SetBinding(HeaderedItemsControl.HeaderProperty, textbinding);
            }
            else
            {
                menuItem.Header = menuNode.Attributes[XMLATTRIB_HEADER].Value;
            }

            // defaultHeader is read for every node, so each menu node needs it. When it equals a
            // logLevels name, IsChecked is bound to LogLevel.
            if (HeaderIsLogLeavel(menuNode.Attributes[XMLATTRIB_DEFAULT_HEADER].Value))
            {
                var fullLogSelected = new Binding("LogLevel")
                {
                    Source = this,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Converter = new MenuItemLoggerLeavelToBool(),
                    ConverterParameter = menuNode.Attributes[XMLATTRIB_DEFAULT_HEADER].Value
                };
                menuItem.SetBinding(System.Windows.Controls.MenuItem.IsCheckedProperty, fullLogSelected);
            }

            // If an item matches both a log level and a culture, this SetBinding replaces the
            // log-level IsChecked binding.
            if (menuNode.Attributes[XMLATTRIB_CULTURE_NAME] != null)
            {
                var cultureNameSelected = new Binding("Culture")
                {
                    Source = WindowManager.Instance.UIControllerComponent.LanguagesManager.CurrentLanguageContext,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Converter = new MenuItemCultureToBool(),
                    ConverterParameter = menuNode.Attributes[XMLATTRIB_CULTURE_NAME].Value
                };
                menuItem.SetBinding(System.Windows.Controls.MenuItem.IsCheckedProperty, cultureNameSelected);
            }

            if (menuNode.Attributes[XMLATTRIB_COMMAND] != null)
            {
                // If the command type cannot be resolved, null is returned and the caller drops
                // the whole item, including its children.
                var type = Type.GetType(menuNode.Attributes[XMLATTRIB_COMMAND].Value);
                if (type == null) 
                    return null;

                // Only the first constructor is inspected; if it takes any parameters, the device
                // is passed as the single argument.
                if (type.GetConstructors().First().GetParameters().Any())
                {
                    menuItem.Command = (ICommand)Activator.CreateInstance(type, currentDevice);
                }
                else
                {
                    menuItem.Command = (ICommand)Activator.CreateInstance(type);
                }
                if (menuNode.Attributes[XMLATTRIB_COMMAND_PARAMETER] != null)
                {
                    // The command parameter is always passed as the raw attribute string.
                    menuItem.CommandParameter = menuNode.Attributes[XMLATTRIB_COMMAND_PARAMETER].Value;
                }
            }

            if (menuNode.Attributes[XMLATTRIB_ICON] != null)
            {
                // The icon attribute is an application resource key; a missing key or a resource
                // that is not an ImageSource leaves the item without an icon.
                var source = Application.Current.Resources[menuNode.Attributes[XMLATTRIB_ICON].Value] as ImageSource;
                if (source != null)
                {
                    var image = new System.Windows.Controls.Image() { MaxWidth = 20, MaxHeight = 20, Source = source };
                    image.Stretch = Stretch.Uniform;
                    image.Margin = new Thickness(1);
                    menuItem.Icon = image;
                }
            }
            // BoolToForeground computes the text colour from the enabled, highlighted and
            // background states.
            var binding = new MultiBinding { Converter = new BoolToForeground(), Mode = BindingMode.OneWay };
            binding.Bindings.Add(new Binding("IsEnabled") { Source = menuItem });
            binding.Bindings.Add(new Binding("IsHighlighted") { Source = menuItem });
            binding.Bindings.Add(new Binding("Background") { Source = menuItem });
            menuItem.SetBinding(System.Windows.Controls.MenuItem.ForegroundProperty, binding);
            // Lets an enabled-state change propagate to the parent item; see
            // menuItem_IsEnabledChanged.
            menuItem.IsEnabledChanged += menuItem_IsEnabledChanged;

            var customParamsHeaderFragment = WindowManager.Instance.UIControllerComponent.LanguagesManager
                .Translate(MENU_ITEM_CUSTOM_PARAMETERS_TRANSLATION_ID, "Text", "");
            // Items whose header contains the translated custom-parameters text are collapsed. An
            // empty translation skips this check, because Contains("") would match every header.
            if (customParamsHeaderFragment != "" && menuItem.Header.ToString().Contains(customParamsHeaderFragment))
            {
                menuItem.Visibility = Visibility.Collapsed;
            }
            return menuItem;
        }

        /// <summary>
        /// When a child's enabled state changes, its parent MenuItem is enabled only if at least
        /// one MenuItem child is enabled. Changing the parent's IsEnabled fires this same handler
        /// on the parent, so the update can climb the tree.
        /// </summary>
        void menuItem_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var child = (sender as System.Windows.Controls.MenuItem);
            if (child.Parent is System.Windows.Controls.MenuItem)
            {
                var par = child.Parent as System.Windows.Controls.MenuItem;
                var isEnable = false;
                foreach (var item in par.Items)
                {
                    if (item is System.Windows.Controls.MenuItem && (item as System.Windows.Controls.MenuItem).IsEnabled)
                    {
                        isEnable = true;
                        break;
                    }
                }
                par.IsEnabled = isEnable;
            }
        }

        /// <summary>
        /// True when value exactly matches, case-sensitively, the name of a logLevels member.
        /// </summary>
        private bool HeaderIsLogLeavel(string value)
        {
            foreach (var logLevel in Enum.GetValues(typeof(logLevels)))
            {
                if (logLevel.ToString() == value)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Picks the translation id from whether the current user has a password enabled and
        /// notifies the header binding from CreateHeaderBinding.
        /// </summary>
        private void EnabledPasswordCommandOnRiseIsPasswordEnabled()
        {
            IsPasswordEnabledUid =
                !WindowManager.Instance.UIControllerComponent.Managers.UserManager.IsPasswordEnabledForUser(CurrentUser)
                    ? "MainMenu.Options.UsersManagement.ChangeWithoutPassword"
                    : "MainMenu.Options.UsersManagement.ChangeWithPassword";

            RaisePropertyChanged("IsPasswordEnabledUid");
        }

        /// <summary>
        /// Only raises the notification, because the CurrentUser getter always reads the user
        /// manager.
        /// </summary>
        private void Current_CurrentUserChanged(IUser user)
        {
            RaisePropertyChanged("CurrentUser");
        }


        /// <summary>
        /// Only raises the notification, because the LogLevel getter always reads the logger.
        /// </summary>
        private void Current_LogLevelChanged(logLevels l)
        {
            RaisePropertyChanged("LogLevel");
        }

        #endregion

        /// <summary>
        /// Detaches the three handlers added by the constructor; removing handlers that were never
        /// added, as after an early return, has no effect.
        /// </summary>
        public void Unsubscribe()
        {
            WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.LogLevelChanged -= Current_LogLevelChanged;
            WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUserChanged -= Current_CurrentUserChanged;
            EnabledPasswordCommand.RiseIsPasswordEnabled -= EnabledPasswordCommandOnRiseIsPasswordEnabled;
        }
    }
}
