/*
 * Creates a control whose look comes from the application-wide IptListStyle resource, set at
 * construction.
 */
using System.Windows;

namespace DrabeVan.Controls
{
    /// <summary>
    /// список ИПТ
    /// </summary>
    public class IptList : SolverelControl
    {
        public IptList()
        {
            Style = Application.Current.Resources["IptListStyle"] as Style;
        }
    }
}
