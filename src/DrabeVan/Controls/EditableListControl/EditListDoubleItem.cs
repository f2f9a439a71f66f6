/*
 * Shows a double-valued parameter either as a read-only header or as an up-down editor, and
 * switches between the two when the edit and OK commands run. OnApplyTemplate must run first,
 * because it fetches both template parts by name and the commands only flip their visibility.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using Common.Interfaces.DomainObjects;
using DrabeVan.Controls.UpDownControl;

namespace DrabeVan.Controls.EditableListControl
{
    public class EditListDoubleItem : SolverelControl
    {
        /// <summary>
        /// Backing store for ItemText, which defaults to null and has no change callback, so the
        /// control does not react when the value changes.
        /// </summary>
        public static readonly DependencyProperty ItemTextProperty = DependencyProperty.Register("ItemText", typeof(IParam<double>),
    typeof(EditListDoubleItem), new UIPropertyMetadata(null));

        private ICommand _editItemCommand;
        private TextBlock _headerTextBlock;
        private ExplicitUpdateDoubleUpDown _changeuUpDown;
        private ICommand _okItemCommand;

        public EditListDoubleItem()
        {
            Focusable = true;
        }

        public IParam<double> ItemText
        {
            get { return (IParam<double>)GetValue(ItemTextProperty); }
            set { SetValue(ItemTextProperty, value); }
        }

        public ICommand EditItemCommand
        {
            // Created on first access and cached, so bindings always get the same command
            // instance.
            get { return _editItemCommand ?? (_editItemCommand = new RelayCommand(EditItemCommandExecuted)); }
        }

        public ICommand OkItemCommand
        {
            get { return _okItemCommand ?? (_okItemCommand = new RelayCommand(OkItemCommandExecuted)); }
        }

        /// <summary>
        /// Returns to display mode by showing the header and collapsing the editor.
        /// </summary>
        private void OkItemCommandExecuted()
        {
            _headerTextBlock.Visibility = Visibility.Visible;
            _changeuUpDown.Visibility = Visibility.Collapsed;
        }

        private void EditItemCommandExecuted()
        {
            _changeuUpDown.Visibility = Visibility.Visible;
            _headerTextBlock.Visibility = Visibility.Collapsed;
        }

        public override void OnApplyTemplate()
        {
            _changeuUpDown = GetTemplateChild("changeUpDown") as ExplicitUpdateDoubleUpDown;
            _headerTextBlock = GetTemplateChild("headerTextBlock") as TextBlock;
            base.OnApplyTemplate();
        }
    }
}
