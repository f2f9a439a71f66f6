using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace HelpOnLine
{
    /// <summary>
    /// Shows the help context's page in the help panels: a WebBrowser whose DataContext is the
    /// help context navigates to its SourceUri when it is loaded and again each time the SourceUri
    /// changes while it is loaded (WebBrowser.Source cannot be bound). Without a page it shows a
    /// blank one, so a help link clicked before any page loaded is still opened on LoadCompleted.
    /// Only the method bodies name WebBrowser: MEF reads this assembly's members, and the WPF
    /// shells the tests run with under Mono have no WebBrowser.
    /// </summary>
    internal static class HelpBrowser
    {
        private static readonly Uri BLANK_PAGE = new Uri("about:blank");
        private static readonly List<FrameworkElement> _loadedBrowsers = new List<FrameworkElement>();
        private static HelpOnLineContext _context;

        /// <summary>
        /// Called once, by the help context when it is created (before any help panel loads).
        /// </summary>
        internal static void Register(HelpOnLineContext context)
        {
            _context = context;
            _context.PropertyChanged += onContextPropertyChanged;
            EventManager.RegisterClassHandler(typeof(WebBrowser), FrameworkElement.LoadedEvent, new RoutedEventHandler(onBrowserLoaded));
            EventManager.RegisterClassHandler(typeof(WebBrowser), FrameworkElement.UnloadedEvent, new RoutedEventHandler(onBrowserUnloaded));
        }

        private static void onBrowserLoaded(object sender, RoutedEventArgs e)
        {
            var browser = (FrameworkElement)sender;
            if (browser.DataContext != _context)
            {
                return;
            }
            if (!_loadedBrowsers.Contains(browser))
            {
                _loadedBrowsers.Add(browser);
            }
            navigate(browser);
        }

        private static void onBrowserUnloaded(object sender, RoutedEventArgs e)
        {
            _loadedBrowsers.Remove((FrameworkElement)sender);
        }

        private static void onContextPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(HelpOnLineContext.SourceUri))
            {
                foreach (var browser in _loadedBrowsers.Where(b => b.DataContext == _context).ToList())
                {
                    navigate(browser);
                }
            }
        }

        private static void navigate(FrameworkElement browser)
        {
            ((WebBrowser)browser).Navigate(_context.SourceUri ?? BLANK_PAGE);
        }
    }
}
