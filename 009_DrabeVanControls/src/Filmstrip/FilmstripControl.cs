using System.Windows;
using System.Windows.Controls;

namespace DrabeVan.Controls.Filmstrip
{
    /// <summary>
    /// Row of the last images received, shown side by side above the image view; the chosen
    /// image is SelectedItem.
    /// </summary>
    public class FilmstripControl : ListBox
    {
        public FilmstripControl()
        {
            var panel = new FrameworkElementFactory(typeof(VirtualizingStackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            ItemsPanel = new ItemsPanelTemplate(panel);
            ScrollViewer.SetHorizontalScrollBarVisibility(this, ScrollBarVisibility.Auto);
            ScrollViewer.SetVerticalScrollBarVisibility(this, ScrollBarVisibility.Disabled);
        }
    }
}
