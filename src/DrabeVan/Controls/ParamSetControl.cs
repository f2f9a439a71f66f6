/*
 * Items control whose style is taken from the application resource ParamsetControlStyle when it is
 * created.
 */
using System.Windows;
using System.Windows.Controls;
using Localization;

namespace DrabeVan.Controls
{
    public class ParamSetControl : ItemsControl
    {
        public ParamSetControl()
        {
            
            Style = Application.Current.Resources["ParamsetControlStyle"] as Style;
      }
    }
}
