/*
 * Property view for a fieldbus channel that binds to the given data context and checks a station
 * name when its box loses focus. Non-empty text goes through EraseNotMatch, which returns the name
 * unchanged if every rule holds and an empty string otherwise, so an invalid name clears the box.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using System.Windows;
using System.Text.RegularExpressions;
using UIController;
using UIController.Helpers;
using BaseInterfaces;
using Common.Interfaces.Plugin;

namespace IVS_UI.Views.PropertyViews.ChannelInputPropertiesView
{
    public partial class HmsFieldbusChannelPropertiesView : IHmsFieldbusChannelPropertiesView
    {
        #region Constructors

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        public HmsFieldbusChannelPropertiesView(IJobBase job, IEnvironmentBase environment, IHardwareInfoBase hardwareInfo, IKernelCommands kernelCommands, Object propertyViewDataContext)
        {
            DataContext = propertyViewDataContext;
            KernelCommands = kernelCommands;
            InitializeComponent();
            Unloaded += OnPvUnloaded;
        }

        #endregion

        #region Methods

        private void OnPvUnloaded(Object sender, RoutedEventArgs e)
        {
        }

        #endregion

        #region Public properties

        public IKernelCommands KernelCommands { get; set; }

        #endregion

        #region Private

        private void StationNameTextBoxOnLostFocus(Object sender, RoutedEventArgs e)
        {
            // Empty text is left as is, so clearing the box is always allowed.
            if (((TextBox)sender).Text.Length != 0)
                ((TextBox)sender).Text = EraseNotMatch(((TextBox)sender).Text);
        }

        /// <summary>
        /// Rules: at most 240 characters, not a dotted quad of digits, and each '.'-separated label
        /// non-empty, 1-63 lowercase letters, digits or hyphens, with no hyphen at either end.
        /// Example: "plc-1.line2" passes; "PLC" or "a..b" gives an empty string.
        /// </summary>
        private String EraseNotMatch(String inputString)
        {
            Boolean check = true; 
            String result = String.Empty; 
            if (inputString.Length > 240)
                return "";
            Regex ip = new Regex(@"^(?:[0-9]{1,3}\.){3}[0-9]{1,3}$"); 
            if (ip.IsMatch(inputString) && (inputString.Length != 0))
                return "";
            foreach (string s in inputString.Split('.'))
            {
                if (s.Length == 0)
                    return "";
                String r = s;
                Regex firstMinus = new Regex(@"\A[-]");
                if (firstMinus.IsMatch(r) && (r.Length != 0))
                    return "";
                Regex lastMinus = new Regex(@"[-]$");
                if (lastMinus.IsMatch(r) && (r.Length != 0))
                    return "";
                // Only the first label is checked against port names such as "port-001" or
                // "port-001-00002".
                if (check)
                {
                    check = false; 
                    Regex namePort = new Regex(@"^(port-\d\d\d-\d\d\d\d\d|port-\d\d\d)$");
                    if (namePort.IsMatch(r) && (r.Length != 0))
                        return "";
                }
                Regex nameMatch = new Regex(@"^([a-z0-9-]{1,63})$");
                if (!nameMatch.IsMatch(r) && (r.Length != 0))
                    return "";
                result = result + r + '.';
            }
            // Each accepted label added a trailing dot; removing the last one restores the input.
            result = result.Remove(result.Length - 1);
            return result; 
        } 
        #endregion
    }
}
