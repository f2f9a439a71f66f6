/*
 * Configuration test popup contract with a bindable DataContext, modal display, and a Closed
 * notification.
 */
using System;

namespace UIController.WindowsInterfaces
{
    public interface IConfigurationTestPopup
    {
        object DataContext { get; set; }
        bool? ShowDialog();
        event EventHandler Closed;
    }
}
