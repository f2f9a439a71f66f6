using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace MatrixMasterPlugin.Converters
{
    /// <summary>
    /// Resolves the DataTemplate for either InputType or OutputType in CommunicationSetpStep view
    /// </summary>
    public class BusContentSelector : DataTemplateSelector
    {
        /// <summary>
        /// Selects DataTemplate based on type of parameter
        /// </summary>
        /// <param name="item">parameter</param>
        /// <param name="container">parent window object</param>
        /// <returns>DataTemplate resource</returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // A null item still gets the "empty" resource so the presenter shows a placeholder;
            // TryFindResource returns null rather than throwing when no such key exists in scope.
            if (item == null)
            {
                return (DataTemplate)((FrameworkElement)container).TryFindResource("empty");
            }

            // Interfaces are matched by simple name only, so any interface called IInputType in
            // any namespace qualifies.
            Type[] interfaces = item.GetType().GetInterfaces();

            string computedsource;

            // Input is tested before output, so an item that implements both always gets the
            // "input" template.
            if (interfaces.Any(s => s.Name.ToString(CultureInfo.InvariantCulture) == "IInputType"))
            {
                computedsource = "input";
            }
            else if (interfaces.Any(s => s.Name.ToString(CultureInfo.InvariantCulture) == "IOutputType"))
            {
                computedsource = "output";
            }
            else
            {
                computedsource = "empty";
            }

            // The container is assumed to be a FrameworkElement; any other DependencyObject makes
            // this cast throw.
            return (DataTemplate)((FrameworkElement)container).TryFindResource(computedsource);
        }
    }
}
