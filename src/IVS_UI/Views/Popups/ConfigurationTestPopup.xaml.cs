/*
 * Configuration test popup over the shared DpmCodeAutolearnDialogViewModel.Current, the instance
 * the DPM autolearn dialog also uses; its title is bound in code.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Localization;
using UIController.Base;
using UIController.ViewModels.Base;
using UIController.ViewModels.CodeAutolearn;
using UIController.WindowsInterfaces;

namespace IVS_UI.Views.Popups
{
    /// <summary>
    /// Interaction logic for ConfigurationTestPopup.xaml
    /// </summary>
    public partial class ConfigurationTestPopup : BasePopup, IConfigurationTestPopup
    {
        public ConfigurationTestPopup()
        {
            InitializeComponent();
            DataContext = DpmCodeAutolearnDialogViewModel.Current;
            // The title uid (running, result) is translated anew when it or the language changes.
            var languagesManager = WindowManager.Instance.UIControllerComponent.LanguagesManager;
            var title = new MultiBinding { Converter = new LanguageConverter(languagesManager, "ConfigurationTestRunning") };
            // This binding has an explicit Source, the language context; the next has none, so it
            // reads ConfigurationTestTitle from the DataContext.
            title.Bindings.Add(new Binding("Dictionary") { Source = languagesManager.CurrentLanguageContext });
            title.Bindings.Add(new Binding("ConfigurationTestTitle"));
            TitleText.SetBinding(TextBlock.TextProperty, title);
            // The view model is shared, so Unloaded takes Close off its RequestClose; a closed
            // popup is not closed again by a later request.
            Loaded += OnPopupLoaded;
            Unloaded += OnPopupUnloaded;
        }
    }
}
