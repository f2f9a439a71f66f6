using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Common.Interfaces.DomainObjects;

namespace DrabeVan.Converters
{
    /// <summary>
    /// Visibility of an internal trigger box of the output setup: values[0] is the trigger
    /// (IInternalTriggerItemContext), values[2] the collection type of the task's result
    /// analysis. A trigger that belongs to one kind of analysis (AnalysisType, a type) is shown
    /// only while the analysis is of that kind; other triggers are always shown.
    /// </summary>
    public class RisingEdgeRangeRuleConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var context = values.Length > 0 ? values[0] as IInternalTriggerItemContext : null;
            var analysisKind = context != null ? context.AnalysisType as Type : null;
            if (analysisKind == null)
            {
                return Visibility.Visible;
            }
            var analysis = values.Length > 2 ? values[2] as IAnalysisType : null;
            var item = analysis != null ? analysis.Item : null;
            return item != null && analysisKind.IsInstanceOfType(item) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
