using System.Windows;
using System.Windows.Controls;

namespace DrabeVan.Controls
{
    /// <summary>
    /// Picks the item template of a result analysis by the item's type: the DataTemplate whose
    /// DataType is that type, looked up from the item's container up to the application.
    /// </summary>
    public class ResultAnalysisTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var element = container as FrameworkElement;
            if (item == null || element == null)
            {
                return base.SelectTemplate(item, container);
            }
            for (var type = item.GetType(); type != null; type = type.BaseType)
            {
                var template = element.TryFindResource(new DataTemplateKey(type)) as DataTemplate;
                if (template != null)
                {
                    return template;
                }
            }
            foreach (var type in item.GetType().GetInterfaces())
            {
                var template = element.TryFindResource(new DataTemplateKey(type)) as DataTemplate;
                if (template != null)
                {
                    return template;
                }
            }
            return base.SelectTemplate(item, container);
        }
    }
}
