/*
 * Holds the values a toolbar button binds to: image, tooltip, command, size, margin, toggle flag
 * and an optional context menu. The setters raise change notifications, and most skip the
 * notification when the value is unchanged. IsContextMenuItemsEnabled is computed on each read
 * from the context menu's items. ContextMenuItemsChanged hooks each item's IsEnabledChanged so
 * that bindings to that property are refreshed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using GalaSoft.MvvmLight;

namespace UIController.ViewModels.Menu
{
    public class ToolBarItemModel : ViewModelBase
    {
        #region Variables

        /// <summary>
        /// Names passed to RaisePropertyChanged; each must match its property name exactly, or
        /// bindings will not refresh.
        /// </summary>
        const string ImageSourcePropertyName = "ImageSource";
        const string ToolTipPropertyName = "ToolTip";
        const string CommandPropertyName = "Command";
        const string WidthPropertyName = "Width";
        const string HeightPropertyName = "Height";
        const string MarginPropertyName = "Margin";
	    const string ContextMenuPropertyName = "ContextMenu";
        const string IsContextMenuItemsEnabledPropertyName = "IsContextMenuItemsEnabled";

        private ImageSource _imageSource;
        private string _toolTip;
        private ICommand _command;
        private double _width;
        private double _height;
        private Thickness _margin;
        private bool _isToggle;
        private System.Windows.Controls.ContextMenu _contextMenu;

        #endregion

        #region Properties

        /// <summary>
        /// Unlike the other setters, this one raises a notification even for the same value. It
        /// does not hook item events, so ContextMenuItemsChanged must be called after the menu is
        /// assigned.
        /// </summary>
        public System.Windows.Controls.ContextMenu ContextMenu
	    {
	        get
	        {
	            return _contextMenu;
	        }
	        set
	        {
	            _contextMenu = value;
                RaisePropertyChanged(ContextMenuPropertyName);
	        }
	    }

        /// <summary>
        /// True when there is no context menu. Otherwise it is true when any submenu item is
        /// enabled or any leaf's command can execute for its parameter, and false for a menu with
        /// no MenuItem entries. It does not look below the first level.
        /// </summary>
        public bool IsContextMenuItemsEnabled
	    {
	        get
	        {
                if (ContextMenu == null)
                    return true;
                var isEnabled = false;

                foreach (var child in ContextMenu.Items)
                {
                    if (child is System.Windows.Controls.MenuItem)
                    {
                        if ((child as System.Windows.Controls.MenuItem).Items.Count > 0)
                        {
                            isEnabled = isEnabled || (child as System.Windows.Controls.MenuItem).IsEnabled;
                        }
                        else
                        {
                            isEnabled = isEnabled
                                        || (child as System.Windows.Controls.MenuItem).Command
                                               .CanExecute((child as System.Windows.Controls.MenuItem).CommandParameter);
                        }
                    }
                }
                return isEnabled;
	        }
	    }

        public bool IsToggle
        {
            get
            {
                return _isToggle;
            }
            set
            {
                // An equal value returns early, so no notification is raised; the other setters
                // below follow the same rule.
                if (_isToggle == value)
                    return;
                _isToggle = value;
                RaisePropertyChanged("IsToggle");
            }
        }

	    public ImageSource ImageSource
        {
            get
            {
                return _imageSource;
            }
            set
            {
                if (_imageSource == value)
                    return;
                _imageSource = value;
                RaisePropertyChanged(ImageSourcePropertyName);
            }
        }
        
        public string ToolTip
        {
            get
            {
                return _toolTip;
            }
            set
            {
                if (_toolTip == value)
                    return;
                _toolTip = value;
                RaisePropertyChanged(ToolTipPropertyName);
            }
        }

        public double Width
        {
            get
            {
                return _width;
            }
            set
            {
                if (_width == value)
                    return;
                _width = value;
                RaisePropertyChanged(WidthPropertyName);
            }
        }

        public double Height
        {
            get
            {
                return _height;
            }
            set
            {
                if (_height == value)
                    return;
                _height = value;
                RaisePropertyChanged(HeightPropertyName);
            }
        }

        public Thickness Margin
        {
            get
            {
                return _margin;
            }
            set
            {
                if (_margin == value)
                    return;
                _margin = value;
                RaisePropertyChanged(MarginPropertyName);
            }
        }

        public ICommand Command
        {
            get
            {
                return _command;
            }
            set
            {
                if (_command == value)
                    return;
                _command = value;
                RaisePropertyChanged(CommandPropertyName);
            }
        }

        #endregion

        /// <summary>
        /// Should be called once the context menu holds its items. Each call adds another handler
        /// per item, and those lambdas keep this model reachable from the items.
        /// </summary>
        public void ContextMenuItemsChanged()
        {
            if (_contextMenu != null)
            {
                foreach (System.Windows.Controls.MenuItem menuItem in _contextMenu.Items)
                {
                    // Only raises the notification, because the IsContextMenuItemsEnabled getter
                    // recomputes its value on each read.
                    menuItem.IsEnabledChanged += (sender, args) => RaisePropertyChanged(IsContextMenuItemsEnabledPropertyName);
                }
            }
        }
    }
}
