/*
 * Produces the warning text for the serial driver section from a driver information object's
 * status. Each message is translated through the language manager singleton, with English fallback
 * text. Ready yields an empty string, and busy ports put the port list before the translated text.
 * Input of another type returns Visibility.Collapsed and unlisted statuses return
 * Visibility.Visible instead of text.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Globalization;

using UIController.Base;


namespace IVS_UI.Converters
{
    public class SerialAccordionWarningTooltipConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || !(value is Managers.SerialDriverInformation))
            {
                return Visibility.Collapsed;
            }

            switch ((value as Managers.SerialDriverInformation).DriverStatus)
            {
                case Common.Enums.SerialDriverStatus.Ready:
                    return "";

                case Common.Enums.SerialDriverStatus.Not_Ready:
                    return WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("DeviceJobSelection.Accordion.Com0ComNotReady", "Text", "com0com not ready");

                case Common.Enums.SerialDriverStatus.Not_Installed:
                    return WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("DeviceJobSelection.Accordion.Com0ComNotInstalled", "Text", "com0com not installed");

                case Common.Enums.SerialDriverStatus.BusyPorts:
                    // Example: if BusyPorts renders as "COM3", the result is "COM3 " followed by
                    // the translated "already in use" text.
                    return (value as Managers.SerialDriverInformation).BusyPorts + " " + WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("DeviceJobSelection.Accordion.BusySerialPorts", "Text", "already in use");

                default:
                    return Visibility.Visible;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
