/*
 * Maps a type name string, compared against two fully qualified names, to a short label. The
 * converter parameter can add an activation or deactivation prefix. Converting back is not
 * supported.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace IVS_UI.Converters.PropertyViewConverters
{
    public class HyperLinkConverter : IValueConverter
    {
        private const string NAMESPACE = "DomainObjects.PluginObjects.";
        private const string OUTPUT = "LocalOutputType";
        private const string LED = "Output";
        private const string RESULT_OUTPUT = "Output";
        private const string RESULT_LED = "Led";
        private const string ACTIVATION = "Activation";
        private const string DEACTIVATION = "Deactivation";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The prefix stays empty unless the parameter is exactly "Activation" or
            // "Deactivation", and a non-string parameter also leaves it empty.
            string activation = "";

            switch (parameter as string)
            {
                case ACTIVATION:
                    activation = ACTIVATION + '_';
                    break;
                case DEACTIVATION:
                    activation = DEACTIVATION + '_';
                    break;
            }

            // Example: the value "DomainObjects.PluginObjects.LocalOutputType" with parameter
            // "Activation" gives "Activation_Output". The value
            // "DomainObjects.PluginObjects.Output" with no parameter gives "Led".
            switch (value.ToString())
            {
                case NAMESPACE + OUTPUT:
                    return activation + RESULT_OUTPUT;
                case NAMESPACE + LED:
                    return activation + RESULT_LED;
            }

            return "You've got to be kidding me! No way to reach this point";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
