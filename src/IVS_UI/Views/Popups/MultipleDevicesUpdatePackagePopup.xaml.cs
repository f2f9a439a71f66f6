/*
 * Sends an update package to several devices. The constructor takes untyped arguments and casts
 * each to the type that MultipleDevicesUpdatePackageViewModel expects, so an argument of the wrong
 * type throws InvalidCastException while the popup is being built.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using BaseInterfaces.Enums;
using GalaSoft.MvvmLight.CommandWpf;
using UIController.Helpers;
using UIController.ViewModels.Base;
using UIController.ViewModels.Popups;
using UIController.WindowsInterfaces;

namespace IVS_UI.Views.Popups
{
    /// <summary>
    /// Interaction logic for MultipleDevicesUpdatePackagePopup.xaml
    /// </summary>
    public partial class MultipleDevicesUpdatePackagePopup : BasePopup, IMultipleDevicesUpdatePackagePopup
    {
        public MultipleDevicesUpdatePackagePopup(object devices, object sendDataCommand, object packageName, object results, object currentUserLevel)
        {
            // currentUserLevel is unboxed to an enum, so a null there throws. The reference-type
            // arguments instead pass null through to the view model.
            DataContext = new MultipleDevicesUpdatePackageViewModel((ObservableCollection<SelectableDevice>)devices,
                (RelayCommand<ObservableCollection<SelectableDevice>>)sendDataCommand, (string)packageName,
                (Dictionary<string, string>)results, (UserClassTypesEnum)currentUserLevel);
            InitializeComponent();
            Loaded += OnPopupLoaded;
            Unloaded += OnPopupUnloaded;
        }
    }
}
