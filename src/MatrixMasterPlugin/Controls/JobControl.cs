using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Common.Interfaces;
using UIController.Converters;

namespace MatrixMasterPlugin.Controls
{
    /// <summary>
    /// Content of a job configuration step: the row of action buttons (ActionButtons) the step
    /// offers, shown side by side. The step's view model is the DataContext, so the buttons bind
    /// their commands to it.
    /// </summary>
    public class JobControl : UserControl
    {
        private ObservableCollection<IActionButton> _actionButtons;

        public ObservableCollection<IActionButton> ActionButtons
        {
            get { return _actionButtons; }
            set
            {
                _actionButtons = value;
                var itemsControl = new ItemsControl { ItemsSource = _actionButtons };
                var panel = new FrameworkElementFactory(typeof(StackPanel));
                panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
                itemsControl.ItemsPanel = new ItemsPanelTemplate(panel);
                Content = itemsControl;
            }
        }

        /// <summary>
        /// Visible only for an expert user (see ExpertUserOrModelToVisibilityConverter).
        /// </summary>
        protected BindingBase GetExpertVisibilityBinding()
        {
            var binding = new MultiBinding { Converter = new ExpertUserOrModelToVisibilityConverter() };
            binding.Bindings.Add(new Binding("CurrentUserType"));
            binding.Bindings.Add(new Binding("SelectedClusterDevice.FamilyName"));
            return binding;
        }

        /// <summary>
        /// Hidden when the task's fieldbus collection is hidden (for example on device models that
        /// have none).
        /// </summary>
        protected BindingBase GetHiddenCollectionsButtonVisibilityBinding()
        {
            return new Binding("Task.Fieldbuses.CombinedVisibilityState") { Converter = new VisibilityStateToVisibilityConverter() };
        }

        /// <summary>
        /// Visible only when the device is a USB device.
        /// </summary>
        protected BindingBase GetUsbDeviceVisibilityBinding()
        {
            return new Binding("IsUsbDevice") { Converter = new BooleanToVisibilityConverter() };
        }
    }
}
