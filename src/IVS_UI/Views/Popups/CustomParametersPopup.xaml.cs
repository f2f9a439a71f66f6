/*
 * Custom parameters popup: a CustomParametersViewModel built from the given job information
 * becomes DataContext before InitializeComponent, and the popup closes when the view model
 * requests it.
 */
using System.Windows;
using UIController.ViewModels.Base;
using UIController.ViewModels.Popups;
using UIController.WindowsInterfaces;

namespace IVS_UI.Views.Popups
{
    /// <summary>
    /// Interaction logic for CustomParametersPopup.xaml
    /// </summary>
    public partial class CustomParametersPopup : BasePopup, ICustomParametersPopup
    {
        public CustomParametersPopup(object jobInfo)
        {
            DataContext = new CustomParametersViewModel(jobInfo);
            InitializeComponent();
            Loaded += OnPopupLoaded;
            Unloaded += OnPopupUnloaded;
        }
    }
}
