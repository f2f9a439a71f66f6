/*
 * Property view for a UDP client channel that guards the server address box: on focus it remembers
 * the current text, and on losing focus it restores that text unless the new entry is a valid
 * dotted IPv4 address. The handlers are attached in the constructor after InitializeComponent,
 * which creates the box.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows;
using DrabeVan.Controls;
using UIController.Helpers;
using UIController;
using BaseInterfaces;
using Common.Interfaces.Plugin;

namespace IVS_UI.Views.PropertyViews.ChannelInputPropertiesView
{
    public partial class UdpCkientChannelPropertiesView : IUdpCkientChannelPropertiesView
    {
        #region Private members

        /// <summary>
        /// Text of the address box as of its most recent GotFocus; the value restored on invalid
        /// input.
        /// </summary>
        private String _serverAddressText;

        #endregion

        #region Public methods

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        public UdpCkientChannelPropertiesView(IJobBase job, IEnvironmentBase environment, IHardwareInfoBase hardwareInfo, IKernelCommands kernelCommands, Object propertyViewDataContext)
        {
            DataContext = propertyViewDataContext;
            KernelCommands = kernelCommands;
            InitializeComponent();
            ServerAddressTextBox.GotFocus += ServerAddressTextBoxOnGotFocus;
            ServerAddressTextBox.LostFocus += ServerAddressTextBoxOnLostFocus;
        }

        private void ServerAddressTextBoxOnGotFocus(Object sender, RoutedEventArgs routedEventArgs)
        {
            _serverAddressText = ServerAddressTextBox.Text;
        }

        private void ServerAddressTextBoxOnLostFocus(Object sender, RoutedEventArgs routedEventArgs)
        {
            if (!Regex.IsMatch(ServerAddressTextBox.Text, @"^(?:(?:25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.){3}(?:25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)$"))
                ServerAddressTextBox.Text = _serverAddressText;
        }
        #endregion

        #region Public properties

        public IKernelCommands KernelCommands { get; set; }

        #endregion
    }
}
