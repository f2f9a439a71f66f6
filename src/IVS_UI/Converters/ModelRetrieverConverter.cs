/*
 * Formats a device model for display as family, model and the translated model text. Any value
 * that is not an IIVSModel becomes an empty string.
 */
using System;
using System.Windows.Data;
using Common.Interfaces.Device;

namespace IVS_UI.Converters
{
    public class ModelRetrieverConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            var ivsModel = value as IIVSModel;
            if (ivsModel == null)
            {
                return string.Empty;
            }

            // The translation key joins family and model with a colon: family "F" and model "M"
            // look up "F:M".
            var modelTranslation =
                UIController.Base.WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(
                    string.Format("{0}:{1}", ivsModel.FamilyName, ivsModel.ModelName), "Text", "");
            // The result for that example is "F M <translation>". If the translation is empty, the
            // text ends with a trailing space.
            return string.Format("{0} {1} {2}", ivsModel.FamilyName, ivsModel.ModelName, modelTranslation);
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
