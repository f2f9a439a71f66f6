/*
 * Control derived from SolverelControl that takes its look from the application resource
 * ParamControlStyle and exposes two dependency properties, ContextItem and IsHyperlink.
 */
using System.Windows;

namespace DrabeVan.Controls.PropertyViewControls
{
    public class ParamControl : SolverelControl
    {
        public static readonly DependencyProperty ContextItemProperty =
            DependencyProperty.Register(
                "ContextItem",
                typeof(object),
                typeof(ParamControl),
                new UIPropertyMetadata());

        /// <summary>
        /// IsHyperlink is true unless a value is set.
        /// </summary>
        public static readonly DependencyProperty IsHyperlinkProperty =
            DependencyProperty.Register(
                "IsHyperlink",
                typeof(bool),
                typeof(ParamControl),
                new UIPropertyMetadata(true));

        public ParamControl()
        {
            // If the resource key is missing or holds something other than a Style, the as cast
            // leaves Style null.
            Style = Application.Current.Resources["ParamControlStyle"] as Style;
        }

        public bool IsHyperlink
        {
            get { return (bool) GetValue(IsHyperlinkProperty); }
            set { SetValue(IsHyperlinkProperty, value); }
        }

        public object ContextItem
        {
            get { return GetValue(ContextItemProperty); }
            set { SetValue(ContextItemProperty, value); }
        }
    }
}
