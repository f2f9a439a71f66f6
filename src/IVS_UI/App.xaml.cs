/*
 * Starts the application by constructing a WindowManager and then showing the Shell window; if
 * that constructor reports an already started instance, the application shuts down instead.
 */
using System.Windows;
using UIController.Base;
using Microsoft.Win32;
using System.Reflection;

namespace IVS_UI
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            try
            {
                new WindowManager(this, Settings.Default, Assembly.GetExecutingAssembly().GetName().Name);
            }
            catch (UIController.UIControllerManagers.ApplicationAlreadyStartedException) { Shutdown(); return; }

            // Reached only when no exception was caught above.
            new Shell().Show();
        }
    }
}
