/*
 * Toolbar button for adding a protocol index. Its enabled state and visibility are computed by
 * converters from multi-bindings on the DataContext.
 */
using System;
using System.Windows;
using System.Windows.Data;
using UIController.Converters;

namespace UIController.JobContent.ActionButtons
{
    /// <summary>
    /// Represents the add protocol index tool button
    /// </summary>
    internal class AddProtocolIndex : ActionButtonBase
    {
        #region Fields
        private const string IMAGE_RESOURCE_NAME = "ProtocolIndexImage";
        private const string COMMAND = "AddProtocolIndex";
        private const string TOOL_TIP = "Step.AddProtocolIndex";
        #endregion
        public AddProtocolIndex()
        {
            InitActionButton(IMAGE_RESOURCE_NAME, COMMAND, TOOL_TIP);
            // The converter is re-evaluated when any of the five values changes, and it receives
            // them in the order they are added.
            var multiBinding = new MultiBinding();
            multiBinding.Bindings.Add(new Binding("Task.OperatingMode.GeneralSettings.OpModeType"));
            multiBinding.Bindings.Add(new Binding("Task.VisibleInputChannelsProtocolIndexCount"));
            multiBinding.Bindings.Add(new Binding("Task.VisibleFieldbusesCount"));
            // Binding both the collection and its NumberOfItems re-runs the converter when the
            // collection object is replaced or its count changes.
            multiBinding.Bindings.Add(new Binding("Task.ProtocolIndexChannels"));
            multiBinding.Bindings.Add(new Binding("Task.ProtocolIndexChannels.NumberOfItems"));
            multiBinding.Converter = new ProtocolIndexActionButtonEnablingConverter();
            // In WPF, a button with a Command is also disabled when the command's CanExecute is
            // false, whatever this binding yields.
            SetBinding(IsEnabledProperty, multiBinding);

            // Visibility depends on the user type and the selected cluster device's family name.
            var multiBindingVisibility = new MultiBinding();
            multiBindingVisibility.Bindings.Add(new Binding("CurrentUserType"));
            multiBindingVisibility.Bindings.Add(new Binding("SelectedClusterDevice.FamilyName"));
            multiBindingVisibility.Converter = new ExpertUserOrModelToVisibilityConverter();
            SetBinding(VisibilityProperty, multiBindingVisibility);

        }
    }    
}
