/*
 * A WPF control that shows and edits the field list of the selected tree item when that item is an
 * output message, a diagnostic message or a channels pass-through. Setting CurrentTreeItem fills
 * the templated list box and selects a first field, and the drop, command and key handlers all act
 * on that same item. New fields are built by the message's own GetMessageField, either from a
 * toolbar field dropped onto the border or from one passed to AddMessageFieldCommand. Existing
 * fields are dragged from the list and dropped back onto the border to move them. OnApplyTemplate
 * has to run first, because it finds the template parts and wires their handlers.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using System.Windows.Media;

using Common.Interfaces.DomainObjects;
using Common.Interfaces.Job;
using Common.Helpers.Converters;
using System.Xml;

using GalaSoft.MvvmLight.CommandWpf;

namespace DrabeVan.Controls
{
    /// <summary>
    /// Raises PropertyChanged itself, alongside its dependency properties, so bindings on
    /// IsVisibleMessageFields and MessageName see updates.
    /// </summary>
    public class FieldsEditingControl : Control, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for IsVisibleMessageFields; it is set true when the current item is one of
        /// the three message kinds and false otherwise.
        /// </summary>
        private bool _isVisibleMessageFields;

        /// <summary>
        /// A change runs OnCurrentTreeItemChanged, which rebinds the list box to the new item's
        /// fields.
        /// </summary>
        public static readonly DependencyProperty CurrentTreeItemProperty = DependencyProperty.Register("CurrentTreeItem", typeof(object),
                                                                            typeof(FieldsEditingControl), 
                                                                            new UIPropertyMetadata(OnCurrentTreeItemChanged));

        /// <summary>
        /// Default value is null; MouseDoubleClickCommand reads its channel lists when it builds a
        /// protocol index field, so it has to be set before that command runs.
        /// </summary>
        public static readonly DependencyProperty TaskProperty = DependencyProperty.Register("Task", typeof(ITaskType), typeof(FieldsEditingControl),
                                                                             new UIPropertyMetadata());
        public static readonly DependencyProperty SelectedFieldProperty = DependencyProperty.Register("SelectedField", typeof(IMessageField), typeof(FieldsEditingControl), 
                                                                            new UIPropertyMetadata(null));
        //CommandCreate
        private ICommand _addMessaageFieldCommand;
        
        /// <summary>
        /// Takes its style from application resources by key, so a running Application with a
        /// FieldsEditingControlStyle resource is needed when the control is constructed.
        /// </summary>
        public FieldsEditingControl()
        {
            Style = (Style)Application.Current.Resources["FieldsEditingControlStyle"];
        }

        /// <summary>
        /// Created on first read and reused afterwards; its IMessageField parameter is handed to
        /// MouseDoubleClickCommand, which appends a new field modelled on it.
        /// </summary>
        public ICommand AddMessageFieldCommand
        {
            get
            {
                return _addMessaageFieldCommand ?? (_addMessaageFieldCommand = new RelayCommand<IMessageField>(MouseDoubleClickCommand));
            }
        }

        public bool IsVisibleMessageFields
        {
            get { return _isVisibleMessageFields; }
            // Raises PropertyChanged on every set, even when the value does not change.
            set
            {
                _isVisibleMessageFields = value;
                OnPropertyChanged("IsVisibleMessageFields");
            }
        }

        public object CurrentTreeItem
        {
            // Readable only inside the control, so a binding can push a value but outside code
            // cannot read it back.
            private get { return GetValue(CurrentTreeItemProperty); }
            set { SetValue(CurrentTreeItemProperty, value); }
        }

        public ITaskType Task
        {
            get { return (ITaskType)GetValue(TaskProperty); }
            set { SetValue(TaskProperty, value); }
        }

        public IMessageField SelectedField
        {
            get { return (IMessageField)GetValue(SelectedFieldProperty); }
            set { SetValue(SelectedFieldProperty, value); }
        }
        
        /// <summary>
        /// Both template parts are null until OnApplyTemplate runs.
        /// </summary>
        private ListBox listBox2;
        private Border _border;

        private static void OnCurrentTreeItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FieldsEditingControl control = d as FieldsEditingControl;
            if (control != null)
            {
                // Changes that arrive before the template is applied are ignored, and the list
                // stays empty until CurrentTreeItem changes again.
                if (control.listBox2 != null)
                {
                    if (e.NewValue is IOutputMessageType)
                    {
                        control.listBox2.ItemsSource = (e.NewValue as IOutputMessageType).MessageFields;

                        // A first item is selected only if the list has items and nothing is
                        // selected yet; for example, a message with three fields and no selection
                        // gets its first field selected.
                        if (control.listBox2.Items.Count != 0 && control.listBox2.SelectedItem == null)
                        {
                            control.listBox2.SelectedItem = control.listBox2.Items.GetItemAt(0);
                        }

                        control.IsVisibleMessageFields = true;
                        // FirstOrDefault gives null when the message has no fields, so
                        // SelectedField is then cleared.
                        control.SelectedField = (e.NewValue as IOutputMessageType).MessageFields.FirstOrDefault();

                    }
                    else if (e.NewValue is IDiagnosticMessageType)
                    {
                        control.listBox2.ItemsSource = (e.NewValue as IDiagnosticMessageType).MessageFields;

                        if (control.listBox2.Items.Count != 0 && control.listBox2.SelectedItem == null)
                        {
                            control.listBox2.SelectedItem = control.listBox2.Items.GetItemAt(0);
                        }

                        control.IsVisibleMessageFields = true;
                        control.SelectedField = (e.NewValue as IDiagnosticMessageType).MessageFields.FirstOrDefault();

                    }
                    else if (e.NewValue is IChannelsPassThroughType)
                    {
                        control.listBox2.ItemsSource = (e.NewValue as IChannelsPassThroughType).MessageFields;

                        if (control.listBox2.Items.Count != 0 && control.listBox2.SelectedItem == null)
                        {
                            control.listBox2.SelectedItem = control.listBox2.Items.GetItemAt(0);
                        }

                        control.IsVisibleMessageFields = true;
                        control.SelectedField = (e.NewValue as IChannelsPassThroughType).MessageFields.FirstOrDefault();
                    }
                    else
                    {
                        // Any other kind of item, null included, empties the list and hides the
                        // field area.
                        control.listBox2.ItemsSource = null;
                        control.IsVisibleMessageFields = false;
                    }

                    // Raised in every branch, the non-message branch included.
                    control.OnPropertyChanged("MessageName");
                }
            }
        }
        
        /// <summary>
        /// Walks up the visual tree one parent at a time and returns the nearest ancestor of type
        /// T, or null once the root is passed.
        /// </summary>
        static T FindParent<T>(DependencyObject from) where T : class
        {
            T result = default(T);
            DependencyObject parent = VisualTreeHelper.GetParent(from);

            if ((parent as T) != null)
                result = parent as T;
            else if (parent != null)
                result = FindParent<T>(parent);

            return result;
        }
        
        /// <summary>
        /// Maps a point, in list box coordinates, to the data item of the row under it, or null
        /// when the point is not over a row.
        /// </summary>
        static object GetObjectDataFromPoint(ListBox source, Point point)
        {
            // The hit element is usually a piece inside an item, such as a text block inside a
            // ListBoxItem.
            UIElement element = source.InputHitTest(point) as UIElement;
            if (element != null)
            {
                object data = DependencyProperty.UnsetValue;

                while (data == DependencyProperty.UnsetValue)
                {
                    if(element != null)
                    {
                        // ItemFromContainer gives UnsetValue unless the element is an item
                        // container; for a text block inside a row it moves up to the row's
                        // container, which then gives the bound field.
                        data = source.ItemContainerGenerator.ItemFromContainer(element);

                        if (data == DependencyProperty.UnsetValue)
                            element = VisualTreeHelper.GetParent(element) as UIElement;

                        // Climbing up to the list box itself, or past the top of the tree, means
                        // the point was on empty space between or below the rows.
                        if (element == null || object.Equals(element, source))
                            return null;
                    }
                }

                if (data != DependencyProperty.UnsetValue)
                    return data;
            }

            return null;
        }

        public override void OnApplyTemplate()
        {
            // The template has to contain a ListBox named listBox2, because the mouse handler is
            // attached to it without a null check.
            listBox2 = GetTemplateChild("listBox2") as ListBox;
            // The preview event fires before the list box handles the click itself, so a drag can
            // start from any row.
            listBox2.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(MousLeftButtonDown);

            // The border is optional; without it, drops and the Delete key do nothing.
            _border = GetTemplateChild("testBorder") as Border;

            if (_border != null)
            {
                _border.Drop += new DragEventHandler(ListBoxDrop);
                _border.KeyDown += new KeyEventHandler(KeyDown);
            }
        }
        
        private void ListBoxDrop(object sender, DragEventArgs e)
        {
            // The payload is read before the branches run; for a toolbar drop it is the template
            // field, and for a list drag it is the field being moved.
            IMessageField msField = GetDropData(e.Data);

            // The three blocks below are separate ifs, each checking its own interface, and each
            // needs a field collection that is not null.
            if (CurrentTreeItem is IOutputMessageType && (CurrentTreeItem as IOutputMessageType).MessageFields != null)
            {

                if (e.Data.GetDataPresent(typeof(FieldsEditingToolBar)))
                {
                    //запрос на создание нового сообщения
                    IOutputMessageFieldType field = (CurrentTreeItem as IOutputMessageType).GetMessageField();
                    // The new field's type element gets a fresh Item of the same runtime type as
                    // the dropped template's Item. That type needs a constructor taking the XML
                    // owner document, which Activator looks up.
                    IMessageFieldElementType msFiledType = field.FieldType;
                    (msFiledType).Item = Activator.CreateInstance(((msField as IOutputMessageFieldType).FieldType.Item).GetType(), (msFiledType as XmlElement).OwnerDocument);

                    // Expression fields get the first label of the analysis context's expression,
                    // or null when there are none.
                    if (msFiledType.Item is IExpressionIdToolFieldType)
                    {
                        (msFiledType.Item as IExpressionIdToolFieldType).ReferencedLabel = (CurrentTreeItem as IOutputMessageType).AnalysisContext.ExpressionType.Labels.FirstOrDefault();
                    }

                    if (msFiledType.Item is IExpressionQIndexToolFieldType)
                    {
                        (msFiledType.Item as IExpressionQIndexToolFieldType).ReferencedLabel = (CurrentTreeItem as IOutputMessageType).AnalysisContext.ExpressionType.Labels.FirstOrDefault();
                    }
                    
                    // Dropping onto a row inserts the new field at that row's index; dropping
                    // below the rows appends it.
                    object item = GetObjectDataFromPoint(listBox2, e.GetPosition(listBox2));
                    if (item == null)
                    {
                        (CurrentTreeItem as IOutputMessageType).AddMessageField(field);
                    }
                    else
                    {
                        (CurrentTreeItem as IOutputMessageType).InsertMessageField((CurrentTreeItem as IOutputMessageType).MessageFields.IndexOf(item as IOutputMessageFieldType), field);
                    }

                    // The new field becomes selected both in the dependency property and in the
                    // list box.
                    SelectedField = field;
                    listBox2.SelectedItem = field;

                    // Starts a drag of the new field in the control's own format, so the next drop
                    // onto the border goes through the move branch. DoDragDrop does not return
                    // until that drag ends.
                    DragDrop.DoDragDrop(listBox2, new DataObject(typeof(FieldsEditingControl), field), DragDropEffects.Copy);
                }
                else if (e.Data.GetDataPresent(typeof(FieldsEditingControl)))
                {
                    //запрос на вставку старого сообщения
                    object item = GetObjectDataFromPoint(listBox2, e.GetPosition(listBox2));

                    // With no row under the pointer, the index passed is MessageFields.Count, one
                    // past the last row; for example, with 4 fields it is 4.
                    if (item == null)
                    {
                        (CurrentTreeItem as IOutputMessageType).ReplaceMessageField((CurrentTreeItem as IOutputMessageType).MessageFields.Count, msField as IOutputMessageFieldType);
                    }
                    else if (item != msField)
                    {
                        (CurrentTreeItem as IOutputMessageType).ReplaceMessageField(listBox2.Items.IndexOf(item), msField as IOutputMessageFieldType);
                    }
                    else
                        SelectedField = msField;

                }
                else
                {
                    (CurrentTreeItem as IOutputMessageType).RemoveMessageField(msField as IOutputMessageFieldType);
                }
            }
            // Same steps as the output branch, except that no expression labels are assigned.
            if (CurrentTreeItem is IDiagnosticMessageType && (CurrentTreeItem as IDiagnosticMessageType).MessageFields != null)
            {

                if (e.Data.GetDataPresent(typeof(FieldsEditingToolBar)))
                {
                    //запрос на создание нового сообщения
                    IDiagnosticMessageFieldType field = (CurrentTreeItem as IDiagnosticMessageType).GetMessageField();
                    // As with output fields, the Item type comes from the dropped template and its
                    // constructor gets the new element's owner document.
                    IMessageFieldElementType msFiledType = field.FieldType;
                    (msFiledType).Item = Activator.CreateInstance(((msField as IDiagnosticMessageFieldType).FieldType.Item).GetType(), (msFiledType as XmlElement).OwnerDocument); 

                    object item = GetObjectDataFromPoint(listBox2, e.GetPosition(listBox2));
                    if (item == null)
                    {
                        (CurrentTreeItem as IDiagnosticMessageType).AddMessageField(field);
                    }
                    else
                    {
                        (CurrentTreeItem as IDiagnosticMessageType).InsertMessageField((CurrentTreeItem as IDiagnosticMessageType).MessageFields.IndexOf(item as IDiagnosticMessageFieldType), field);
                    }

                    SelectedField = field;
                    listBox2.SelectedItem = field;

                    DragDrop.DoDragDrop(listBox2, new DataObject(typeof(FieldsEditingControl), field), DragDropEffects.Copy);
                }
                else if (e.Data.GetDataPresent(typeof(FieldsEditingControl)))
                {
                    //запрос на вставку старого сообщения
                    object item = GetObjectDataFromPoint(listBox2, e.GetPosition(listBox2));

                    // The index is taken from listBox2.Items, which show the same collection
                    // through ItemsSource.
                    if (item == null)
                    {
                        (CurrentTreeItem as IDiagnosticMessageType).ReplaceMessageField((CurrentTreeItem as IDiagnosticMessageType).MessageFields.Count, msField as IDiagnosticMessageFieldType);
                    }
                    else if (item != msField)
                    {
                        (CurrentTreeItem as IDiagnosticMessageType).ReplaceMessageField(listBox2.Items.IndexOf(item), msField as IDiagnosticMessageFieldType);
                    }
                    else
                        SelectedField = msField;

                }
                else
                {
                    (CurrentTreeItem as IDiagnosticMessageType).RemoveMessageField(msField as IDiagnosticMessageFieldType);
                }
            }
            // Same steps as the diagnostic branch, for pass-through fields.
            if (CurrentTreeItem is IChannelsPassThroughType && (CurrentTreeItem as IChannelsPassThroughType).MessageFields != null)
            {

                if (e.Data.GetDataPresent(typeof(FieldsEditingToolBar)))
                {
                    //запрос на создание нового сообщения
                    IPassThroughMessageFieldType field = (CurrentTreeItem as IChannelsPassThroughType).GetMessageField();
                    IMessageFieldElementType msFiledType = field.FieldType;
                    (msFiledType).Item = Activator.CreateInstance(((msField as IPassThroughMessageFieldType).FieldType.Item).GetType(), (msFiledType as XmlElement).OwnerDocument); 

                    // A null item means the drop landed below the rows, so the field is appended.
                    object item = GetObjectDataFromPoint(listBox2, e.GetPosition(listBox2));
                    if (item == null)
                    {
                        (CurrentTreeItem as IChannelsPassThroughType).AddMessageField(field);
                    }
                    else
                    {
                        (CurrentTreeItem as IChannelsPassThroughType).InsertMessageField((CurrentTreeItem as IChannelsPassThroughType).MessageFields.IndexOf(item as IPassThroughMessageFieldType), field);
                    }

                    SelectedField = field;
                    listBox2.SelectedItem = field;

                    DragDrop.DoDragDrop(listBox2, new DataObject(typeof(FieldsEditingControl), field), DragDropEffects.Copy);
                }
                else if (e.Data.GetDataPresent(typeof(FieldsEditingControl)))
                {
                    //запрос на вставку старого сообщения
                    object item = GetObjectDataFromPoint(listBox2, e.GetPosition(listBox2));

                    // Dropping a field onto its own row changes nothing in the list and only
                    // selects it again.
                    if (item == null)
                    {
                        (CurrentTreeItem as IChannelsPassThroughType).ReplaceMessageField((CurrentTreeItem as IChannelsPassThroughType).MessageFields.Count, msField as IPassThroughMessageFieldType);
                    }
                    else if (item != msField)
                    {
                        (CurrentTreeItem as IChannelsPassThroughType).ReplaceMessageField(listBox2.Items.IndexOf(item), msField as IPassThroughMessageFieldType);
                    }
                    else
                        SelectedField = msField;

                }
                else
                {
                    (CurrentTreeItem as IChannelsPassThroughType).RemoveMessageField(msField as IPassThroughMessageFieldType);
                }
            }
        }
        
        /// <summary>
        /// The toolbar format wins when both formats are present. When neither format is
        /// present, GetData returns null.
        /// </summary>
        private IMessageField GetDropData(IDataObject data)
        {
            // The explicit cast throws InvalidCastException if the payload does not implement
            // IMessageField; a null payload passes through as null.
            if (data.GetDataPresent(typeof(FieldsEditingToolBar)))
            {
                return (IMessageField)data.GetData(typeof(FieldsEditingToolBar));
            }
            else
                return (IMessageField)data.GetData(typeof(FieldsEditingControl));

        }
        
        /// <summary>
        /// Unlike a toolbar drop, copies only the template's FieldTypeElementName into a new field
        /// from GetMessageField and always appends it at the end.
        /// </summary>
        private void MouseDoubleClickCommand(IMessageField msField)
        {
            if (CurrentTreeItem is IOutputMessageType && (CurrentTreeItem as IOutputMessageType).MessageFields != null)
            {
                //запрос на создание нового сообщения
                IOutputMessageFieldType message = msField as IOutputMessageFieldType;
                IOutputMessageFieldType field = (CurrentTreeItem as IOutputMessageType).GetMessageField();
                IMessageFieldElementType msFiledType = field.FieldType;
                // The Item checks below read the new field's type after the element name has been
                // copied into it.
                msFiledType.FieldTypeElementName = message.FieldType.FieldTypeElementName;
                    
                if(msFiledType.Item is DomainObjectsInterfaces.Interfaces.Job.IProtocolIndexFieldType)
                {
                    // Uses the first channel whose ParamId matches the RefKey of any protocol
                    // index channel. If no channel matches, the first protocol index channel's
                    // fieldbus context is searched the same way. First throws
                    // InvalidOperationException when that search finds nothing or there are no
                    // protocol index channels.
                    if(Task.Channels.AllChannels.Any(currentChannel => Task.ProtocolIndexChannels.Any(protocolIndexChannel => protocolIndexChannel.SourceChannelReference.RefKey == currentChannel.ParamId)))
                    {
                        (field.FieldType.Item as DomainObjectsInterfaces.Interfaces.Job.IProtocolIndexFieldType).SetSourceChannelReference(Task.Channels.AllChannels.First(currentChannel => Task.ProtocolIndexChannels.Any(protocolIndexChannel => protocolIndexChannel.SourceChannelReference.RefKey == currentChannel.ParamId)));
                    }
                    else
                    {
                        // Test for "Fieldbus"
                        (field.FieldType.Item as DomainObjectsInterfaces.Interfaces.Job.IProtocolIndexFieldType).SetSourceChannelReference(Task.ProtocolIndexChannels.First().FieldbusContext.AllFieldbuses.First(currentFieldbus => Task.ProtocolIndexChannels.Any(protocolIndexChannel => protocolIndexChannel.SourceChannelReference.RefKey == currentFieldbus.ParamId)));
                    }
                }
                    
                // Expression fields get the first expression label, or null when the expression
                // has none.
                if (msFiledType.Item is IExpressionIdToolFieldType)
                {
                    (msFiledType.Item as IExpressionIdToolFieldType).ReferencedLabel = (CurrentTreeItem as IOutputMessageType).AnalysisContext.ExpressionType.Labels.FirstOrDefault();
                }

                if (msFiledType.Item is IExpressionQIndexToolFieldType)
                {
                    (msFiledType.Item as IExpressionQIndexToolFieldType).ReferencedLabel = (CurrentTreeItem as IOutputMessageType).AnalysisContext.ExpressionType.Labels.FirstOrDefault();
                }

                (CurrentTreeItem as IOutputMessageType).AddMessageField(field);

                // The field is selected and then dragged, as after a toolbar drop, so the user can
                // move it elsewhere.
                SelectedField = field;
                listBox2.SelectedItem = field;

                DragDrop.DoDragDrop(listBox2, new DataObject(typeof(FieldsEditingControl), field), DragDropEffects.Copy);
            }
            // The diagnostic and pass-through branches copy the element name and append the field,
            // with no channel or label setup.
            if (CurrentTreeItem is IDiagnosticMessageType && (CurrentTreeItem as IDiagnosticMessageType).MessageFields != null)
            {
                //запрос на создание нового сообщения
                IDiagnosticMessageFieldType message = msField as IDiagnosticMessageFieldType;
                IDiagnosticMessageFieldType field = (CurrentTreeItem as IDiagnosticMessageType).GetMessageField();
                IMessageFieldElementType msFiledType = field.FieldType;
                msFiledType.FieldTypeElementName = message.FieldType.FieldTypeElementName;
                (CurrentTreeItem as IDiagnosticMessageType).AddMessageField(field);
                SelectedField = field;
                listBox2.SelectedItem = field;

                // Starts a move drag of the new field in the control's format.
                DragDrop.DoDragDrop(listBox2, new DataObject(typeof(FieldsEditingControl), field), DragDropEffects.Copy);
            }    
            if (CurrentTreeItem is IChannelsPassThroughType && (CurrentTreeItem as IChannelsPassThroughType).MessageFields != null)
            {
                //запрос на создание нового сообщения
                IPassThroughMessageFieldType message = msField as IPassThroughMessageFieldType;
                IPassThroughMessageFieldType field = (CurrentTreeItem as IChannelsPassThroughType).GetMessageField();
                IMessageFieldElementType msFiledType = field.FieldType;
                // The template has to be an IPassThroughMessageFieldType, because message is
                // dereferenced here without a check.
                msFiledType.FieldTypeElementName = message.FieldType.FieldTypeElementName;
                (CurrentTreeItem as IChannelsPassThroughType).AddMessageField(field);
                SelectedField = field;
                listBox2.SelectedItem = field;

                // DoDragDrop blocks until the drag ends, so the command does not return until
                // then.
                DragDrop.DoDragDrop(listBox2, new DataObject(typeof(FieldsEditingControl), field), DragDropEffects.Copy);
            }       
        }

        /// <summary>
        /// Raises PropertyChanged only when a handler is attached.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
            

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        /// <summary>
        /// Only the Delete key does anything: it removes the list box's selected field through the
        /// common IMessageType interface.
        /// </summary>
        void KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                if (CurrentTreeItem is IOutputMessageType
                    || (CurrentTreeItem is IDiagnosticMessageType)
                    || (CurrentTreeItem is IChannelsPassThroughType))
                {
                    // The removal happens only while AdjustabilityConverter.Current.Mode is true;
                    // with it false, Delete is ignored.
                    if (AdjustabilityConverter.Current.Mode)
                        (CurrentTreeItem as IMessageType).RemoveMessageField(listBox2.SelectedItem as IMessageField);
                }
            }
            // Every key is marked handled, Delete or not, so no key press on the border travels
            // further up the tree.
            e.Handled = true;
        }

        /// <summary>
        /// Pressing on a row selects it and starts a drag in the control's own format, so dropping
        /// it on the border moves the field. A press on empty space does nothing.
        /// </summary>
        void MousLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            object item = GetObjectDataFromPoint(listBox2, e.GetPosition(listBox2));
            if (item != null)
            {
                listBox2.SelectedItem = item;
                // The event is not marked handled, so the list box still gets the click after the
                // drag ends.
                DragDrop.DoDragDrop(listBox2, new DataObject(typeof(FieldsEditingControl), item), DragDropEffects.Copy);
            }
        }
    }
}
