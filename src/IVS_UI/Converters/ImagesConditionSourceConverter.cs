/*
 * Sets the visibility of each parameter-set item in the bound collection, based on the image
 * condition source in the second value. It returns the same collection, changed in place, so the
 * bound list shows the new visibility.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Data;
using Common.Interfaces.DomainObjects;

namespace IVS_UI.Converters
{
    public class ImagesConditionSourceConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // If either value is unset, nothing is changed and values[0] is passed through as is.
            if (values[0] != DependencyProperty.UnsetValue && values[1] != DependencyProperty.UnsetValue)
            {
                var comparineParamSetCollections = values[0] as ObservableCollection<IParamSetItem>;

                foreach (var comparingParamSetItem in comparineParamSetCollections)
                {
                    // With source FPGA, the two FPGA programmed/not-programmed entries are hidden.
                    // The continue skips the reset to Visible below.
                    if ((int)values[1] == (int)IvsImageConditionSource.FPGA)
                    {
                        if (comparingParamSetItem.Item.Key == (int)ParameterSetValues.FPGAprogrammed || comparingParamSetItem.Item.Key == (int)ParameterSetValues.FPGANotProgrammed)
                        {
                            comparingParamSetItem.ItemVisiblity = Visibility.Hidden;
                            continue;
                        }
                    }

                    if ((int)values[1] == (int)IvsImageConditionSource.Camera)
                    {
                        if (comparingParamSetItem.Item.Key == (int)ParameterSetValues.CameraDetected || comparingParamSetItem.Item.Key == (int)ParameterSetValues.CameraNotDetected)
                        {
                            comparingParamSetItem.ItemVisiblity = Visibility.Hidden;
                            continue;
                        }
                    }

                    // Every item not hidden above is made Visible again, so entries hidden under
                    // an earlier source reappear when the source changes.
                    comparingParamSetItem.ItemVisiblity = Visibility.Visible;
                }
            }

            return values[0];
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
