/*
 * Produces the text for a row in a results view. If the third bound value is a recognised
 * collection, the result is a translated group header. Otherwise the first value is used as a
 * translation key. CollectionHeader picks the header from the collection's element type. Convert
 * falls back to key translation only when CollectionHeader returns null. The conversion is
 * one-way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Common.Interfaces.DomainObjects;

namespace IVS_UI.Converters
{
    public class HardocodeResultsConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            // The header check runs before the unset check, so a collection in values[3] gets its
            // header even while values[0..2] are still UnsetValue.
            var collectionHeader = this.CollectionHeader(values[3]);
            if (collectionHeader != null)
            {
                return collectionHeader;
            }
            else if (values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue || values[2] == DependencyProperty.UnsetValue)
            {
                return string.Empty;
            }
            else
            {
                var translation = UIController.Base.WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate((string)values[0], "Text", "");
                // An empty translation falls back to the raw key, so a key with no entry is shown
                // as written.
                return (translation == string.Empty) ? (string)values[0] : translation;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion

        /// <summary>
        /// A null result tells Convert to translate the key instead. The exact element-type checks
        /// must stay ahead of the general IEnumerable&lt;object&gt; test.
        /// </summary>
        private string CollectionHeader(object value)
        {
            if (value is IEnumerable<IOutputMessageType>)
            {
                return UIController.Base.WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(
                    "Messages", "Text", "");
            }

            if (value is IEnumerable<IChannelsPassThroughType>)
            {
                return UIController.Base.WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(
                    "ChannelsPassthrough", "Text", "");
            }

            if (value is IEnumerable<IProtocolIndexType>)
            {
                return UIController.Base.WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(
                    "ProtocolIndexCollection", "Text", "");
            }

            if (value is IEnumerable<IDiagnosticMessageType>)
            {
                return UIController.Base.WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(
                    "DiagnosticMessages", "Text", "");
            }

            if (value is IEnumerable<IInputType>)
            {
                return UIController.Base.WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(
                    "Inputs", "Text", "");
            }

            // Because of covariance, any enumerable of a reference type passes this test. It
            // returns Inputs only if some element is an input or input-general-settings item;
            // otherwise the checks below continue.
            if (value is IEnumerable<object>)
            {
                if ((value as IEnumerable<object>).Any(node => (node is IInputType) || node is IInputGeneralSettingsType))
                {
                    return UIController.Base.WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("Inputs", "Text", "");
                }
            }

            if (value is IEnumerable<IOutputType>)
            {
                // A non-empty collection whose first element has the XML name
                // "outputinstance:outputinstance" is labelled Outputs. An empty collection, or any
                // other name, gets Leds.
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
