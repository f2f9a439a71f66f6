using System.Windows.Controls;
using Common.Interfaces.Plugin;
using Common.Interfaces.DomainObjects;
using System.Windows;
using UIController.Base;

namespace IVS_UI.Views.PropertyViews
{
    /// <summary>
    /// Interaction logic for MatchCodeDataView.xaml
    /// </summary>
    public partial class MatchCodeDataView 
    {
        /// <summary>
        /// Parameterless, unlike the other views; no data context is set, so it inherits the
        /// parent's.
        /// </summary>
        public MatchCodeDataView()
        {
            // Required to initialize variables
            InitializeComponent();   
		}
	}
}
