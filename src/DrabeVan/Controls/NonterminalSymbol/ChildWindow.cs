/*
 * Window that, once loaded, fills the list box named tableSymbol in its style's template with
 * AsciiTableList.ListAscii and attaches the mouse-up handler held in a dependency property.
 * Closing the window raises CloseWindow. The handler property must be set before Loaded fires,
 * because it is read only at that point.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Common.ASCII;

namespace DrabeVan.Controls.NonterminalSymbol
{
    public class ChildWindow : Window
    {
        /// <summary>
        /// Read once in ChildWindow_Loaded, so a value set after loading is never attached to the
        /// list box.
        /// </summary>
        public static readonly DependencyProperty TableSymbolOnPreviewMouseLeftButtonUpProperty =
            DependencyProperty.Register(
                "TableSymbolOnPreviewMouseLeftButtonUp",
                typeof(MouseButtonEventHandler),
                typeof(ChildWindow));

        public static readonly DependencyProperty TableSymbolProperty =
            DependencyProperty.Register(
                "TableSymbol",
                typeof(ListBox),
                typeof(ChildWindow));

        public event Action CloseWindow;

        public MouseButtonEventHandler TableSymbolOnPreviewMouseLeftButtonUp
        {
            get { return (MouseButtonEventHandler) GetValue(TableSymbolOnPreviewMouseLeftButtonUpProperty); }
            set { SetValue(TableSymbolOnPreviewMouseLeftButtonUpProperty, value); }
        }

        public ListBox TableSymbol
        {
            get { return (ListBox) GetValue(TableSymbolProperty); }
            set { SetValue(TableSymbolProperty, value); }
        }

        public ChildWindow()
        {
            Style = Application.Current.Resources["ChildWindowStyle"] as Style;
            Loaded += ChildWindow_Loaded;
            Closed += OnClosed;
        }

        private void ChildWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // GetTemplateChild returns null when the template has no part named tableSymbol, and
            // then nothing is wired.
            TableSymbol = GetTemplateChild("tableSymbol") as ListBox;

            if (TableSymbol != null)
            {
                TableSymbol.ItemsSource = AsciiTableList.ListAscii;
                TableSymbol.PreviewMouseLeftButtonUp += TableSymbolOnPreviewMouseLeftButtonUp;
            }
        }

        /// <summary>
        /// Runs after the window has closed; with no subscribers nothing is raised.
        /// </summary>
        private void OnClosed(object sender, EventArgs eventArgs)
        {
            if (CloseWindow != null)
            {
                CloseWindow();
            }
        }
    }
}
