/*
 * WPF user control whose constructor only loads the layout defined in its XAML markup.
 */
using System.Windows.Controls;

namespace MatrixMasterPlugin.PropertiesView
{
    /// <summary>
    /// Interaction logic for MatchCodeDataView.xaml
    /// </summary>
    public partial class MatchCodeDataView : UserControl
    {
        #region Constructor
        public MatchCodeDataView()
        {
            // Builds the element tree from the XAML; without this call the control would render
            // empty.
            InitializeComponent();
        }
        #endregion
    }
}
