/*
 * Maps a start-up result to a brush for a status background: red for a failed start-up, yellow
 * when no job was loaded, and the application's default border background otherwise. The colours
 * come from application resources, so those keys must exist there.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using Common.Interfaces.Device;

namespace IVS_UI.Converters
{
    public class StartupResultToColorConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // The value is cast straight to enumStartUpResult, so the binding must supply that
            // enum.
            if ((enumStartUpResult) value == enumStartUpResult.StartUpFailed)
            {
                // A new SolidColorBrush is built from the Color resource on each conversion.
                return new SolidColorBrush((Color)System.Windows.Application.Current.Resources["RedColor"]);
            }

            if ((enumStartUpResult) value == enumStartUpResult.StartUpJobNotLoaded)
            {
                return new SolidColorBrush((Color)System.Windows.Application.Current.Resources["YellowColor"]);
            }

            // This resource is returned as stored, without being wrapped in a new brush.
            return System.Windows.Application.Current.Resources["DropContainerBorderBackground"];
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
