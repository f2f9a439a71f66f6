/*
 * Turns a job list entry into its display name. Temporary and default jobs get translated fixed
 * names; other jobs show their own Name.
 */
using System;
using System.Windows.Data;
using Common.Interfaces.Device;
using UIController.Base;

namespace IVS_UI.Converters
{
    public class JobListItemToStringConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Values that are not job list items, including null and UnsetValue, give no text.
            if (!(values[0] is IJobListItem))
            {
                return null;
            }

            // Temporary is checked first, so an item that is both temporary and default shows the
            // temporary name.
            if ((values[0] as IJobListItem).IsTemporary)
            {
                return this.temporaryJobName();
            }

            if ((values[0] as IJobListItem).IsDefault)
            {
                return this.defaultJobName();
            }

            return (values[0] as IJobListItem).Name;
        }

        private string temporaryJobName()
        {
            return WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(
                "TemporaryJobName", "Text", "");
        }

        private string defaultJobName()
        {
            return WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(
                "DefaultJobName", "Text", "");
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
