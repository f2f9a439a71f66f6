/*
 * Works like the results-header converter for the monitor view, but with a smaller set of headers.
 * The collection to classify is in the third value, and only the first value is checked for unset.
 * A recognised collection yields its translated header; otherwise the first value is translated as
 * a key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Job.Base;

namespace IVS_UI.Converters
{
    public class MonitorHardocodeResultsConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The header check comes first, so a recognised collection wins even when values[0] is
            // unset.
            var collectionHeader = this.CollectionHeader(values[2]);
            if (collectionHeader != null)
            {
                return collectionHeader;
            }
            else if (values[0] != DependencyProperty.UnsetValue)
            {
                var translation =
                    UIController.Base.WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(
                        (string)values[0], "Text", "");
                // A key with no translation is shown as written, because the empty result is
                // replaced by values[0].
                return (translation == string.Empty) ? (string)values[0] : translation;
            }
            else
            {
                return string.Empty;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion

        /// <summary>
        /// Returns null when nothing matches. There is no exact IEnumerable&lt;IInputType&gt;
        /// check, so input collections get the Inputs header only through the covariant
        /// IEnumerable&lt;object&gt; test below.
        /// </summary>
        private string CollectionHeader(object value)
        {
            if (value is IEnumerable<IOutputMessageType>)
            {
                return UIController.Base.WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(
                    "Messages", "Text", "");
            }

            if (value is IEnumerable<IDiagnosticMessageType>)
            {
                return UIController.Base.WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(
                    "DiagnosticMessages", "Text", "");
            }

            if (value is IEnumerable<object>)
            {
                // Any enumerates the collection. An input header needs at least one input or
                // input-general-settings element, so an empty input collection gets no Inputs
                // header here.
                if ((value as IEnumerable<object>).Any(node => (node is IInputType || node is IInputGeneralSettingsType)))
                {
                    return UIController.Base.WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(
                        "Inputs", "Text", "");
                }
            }

            if (value is IEnumerable<IOutputType>)
            {
                // A non-empty collection whose first element's XML name is
                // "outputinstance:outputinstance" gets Outputs. An empty collection or any other
                // name gets Leds.
                if ((value as IEnumerable<IOutputType>).Count() != 0 &&
                    ((value as IEnumerable<IOutputType>).First() as System.Xml.XmlElement).Name ==
                    "outputinstance:outputinstance")
                {
                    return UIController.Base.WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(
                        "Outputs", "Text", "");
                }

                return
                    UIController.Base.WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(
                        "Leds", "Text", "");
            }

            if (value is IEnumerable<IResultAnalysisType>)
            {
                return UIController.Base.WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(
                    "ResultCollection", "Text", "");
            }

            return null;
        }
    }
}
