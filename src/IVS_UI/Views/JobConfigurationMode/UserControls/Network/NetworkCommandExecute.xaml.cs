/*
 * Code-behind for a network command view; its constructor only builds the layout defined in XAML
 * through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace IVS_UI.Views.JobConfigurationMode.UserControls.Network
{
    /// <summary>
    /// Interaction logic for NetworkCommandExecute.xaml
    /// </summary>
    public partial class NetworkCommandExecute : UserControl
    {
        public NetworkCommandExecute()
        {
            InitializeComponent();
        }

        private void Expander_Expanded(object sender, RoutedEventArgs e)
        {

        }




    }
}
