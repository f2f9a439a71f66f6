using System;
using System.Globalization;
using System.Windows.Data;
using BaseInterfaces.Enums;
using Common.Interfaces.Device;

namespace DrabeVan.Converters
{
    /// <summary>
    /// Enables the phase-on and phase-off boxes of the operating mode canvas: values[0] is the
    /// task's cluster operating mode (EnumClusterOperatingMode as int), values[1] the device
    /// selected in the cluster. In a synchronized cluster the slaves follow the master's phase,
    /// so the boxes are disabled while a slave is selected.
    /// </summary>
    public class IsEnabledPhaseBoxConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var isSynchronized = values.Length > 0 && values[0] is int && (int)values[0] == (int)EnumClusterOperatingMode.Synchronized;
            var isSlaveSelected = values.Length > 1 && values[1] is IIVSSlave;
            return !(isSynchronized && isSlaveSelected);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
