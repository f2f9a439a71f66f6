/*
 * Freezable that holds one object in Data. Because a Freezable in a resource dictionary takes part
 * in DataContext inheritance, bindings can reach that data through the proxy from places that lie
 * outside the visual tree.
 */
using System.Windows;

namespace DrabeVan.Controls.StatisticResult
{
    public class BindingProxy : Freezable
    {
        #region Overrides of Freezable

        /// <summary>
        /// Freezable calls this to create new instances, for example when cloning.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new BindingProxy();
        }

        #endregion

        #region Methods and Events

        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("Data", typeof (object), typeof (BindingProxy), new UIPropertyMetadata(null));

        public object Data
        {
            get { return GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        #endregion
    }
}
