/*
 * Draws a two-column diagram on a WPF canvas for the current task. The right column holds channels
 * and fieldbuses, and the left column holds output messages, image destinations, diagnostic
 * messages and passthrough entries, with Connection lines between the columns. ReloadControl
 * rebuilds every item from the CurrentTask model and ArrangeItems positions them. The lines are
 * created later, as each left-column item's template is applied, from the channel references
 * stored in the model. AddConnection and RemoveConnection keep the drawn lines and those model
 * references in step. Selecting an item highlights it and its lines and subscribes to its
 * reference collection, so any change there triggers a deferred full reload.
 */
namespace DrabeVan.Controls.ResultCollectionControl
{
    using BaseInterfaces;
    using Common.Interfaces.DomainObjects;
    using GalaSoft.MvvmLight.CommandWpf;
    using DrabeVan.Controls.OperatingModeControl.Helpers;
    using DrabeVan.Controls.ResultCollectionControl.Helpers;
    using IVS_UI.Controls.OperatingModeControl.Helpers;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Представляет холст для отображения синхрограммы, предназначенный для размещения элементов и соединений.
    /// </summary>
    public class ResultCollectionCanvas : ExtendedCanvas, IDisposable
    {
        #region Constant fields

        /// <summary>
        /// Row height for the right (channel) column: the row with index n is placed at n*40 plus
        /// (n+1) subordinate margins.
        /// </summary>
        private const int ITEM_HEIGHT_P = 40;
        /// <summary>
        /// Default height of a left-column item that is not an output message; PlaceItem adds it
        /// and a margin to the running y.
        /// </summary>
        private const int ITEM_HEIGHT_S = 60;
        /// <summary>
        /// An output message's height is this base plus BASE_EVENT_HEIGHT per referenced event, so
        /// a message with 3 events is 33 + 3*20 = 93 high.
        /// </summary>
        private const int BASE_OUTPUT_MESSAGE_HEIGHT = 33;
        private const int BASE_EVENT_HEIGHT = 20;

        /// <summary>
        /// Combined with an extra 35 in GetChannelItemLeftMargin, so the channel column keeps 195
        /// units free to the right edge.
        /// </summary>
        private const int ITEM_WIDTH = 160;
        /// <summary>
        /// Used both as the left column's starting y and as the gap after each left-column item.
        /// </summary>
        private const int MIN_VERTICAL_MARGIN_BETWEEN_P_ITEMS = 10;
        private const int MIN_VERTICAL_MARGIN_BETWEEN_S_ITEMS = 10;
        /// <summary>
        /// Smallest x the channel column may take when the canvas is too narrow to right-align it.
        /// </summary>
        private const int MIN_HORIZONTAL_MARGIN_LEFT_P_ITEMS = 320;
        /// <summary>
        /// Fixed x of every left-column item.
        /// </summary>
        private const int HORIZONTAL_MARGIN_LEFT_S_ITEMS = 35;

        #endregion
        /// <summary>
        /// Analysis object last seen as the selected item; assigning a different reference through
        /// CurrentResultAnalysis rebuilds the whole canvas.
        /// </summary>
        private IResultAnalysisType _currentResultAnalysis;
        private int _paramountItemsCount;
        /// <summary>
        /// Shared counter: FillSubordinateChilds uses it to number the right-column items, and
        /// ArrangeItems reuses it as the index of enabled channel rows. Each method resets it to
        /// zero first.
        /// </summary>
        private int _subordinateItemsCount;


        /// <summary>
        /// Регистрирует свойство для размещения команды к элементу управления<see cref="ResultCollectionCanvas"/>
        /// </summary>
        public static readonly DependencyProperty ReloadCommandProperty;
        /// <summary>
        /// Регистрирует свойство для размещения команды к элементу управления<see cref="ResultCollectionCanvas"/>
        /// </summary>
        public static readonly DependencyProperty ArrangeResultCollectionCanvasItemsCommandProperty;
        /// <summary>
        /// Регистрирует свойство для размещения команды к элементу управления<see cref="ResultCollectionCanvas"/>
        /// </summary>
        public static readonly DependencyProperty RemoveSelectedMessageFromCanvasCommandProperty;
        /// <summary>
        /// Регистрирует свойство для размещения команды к элементу управления<see cref="ResultCollectionCanvas"/>
        /// </summary>
        public static readonly DependencyProperty RemoveSelectedChannelCommandProperty;
        /// <summary>
        /// Регистрирует свойство состояния последней нажатой кнопки, связанной с добавлением элемента синхрограммы
        /// </summary>
        public static readonly DependencyProperty StepSelectedButtonProperty;
        /// <summary>
        /// Running top y for the next left-column item during ArrangeItems. It starts at one margin
        /// and grows by each item's height plus a margin.
        /// </summary>
        double _paramountNewItemPosition;

        /// <summary>
        /// Registers the command properties and StepSelectedButton. It also overrides the inherited
        /// SelectedItem and CurrentTask metadata for this type, so changes to those base properties
        /// reach OnSelectedItemChanged and onCurrentTaskChanged.
        /// </summary>
        static ResultCollectionCanvas()
        {
            ReloadCommandProperty = DependencyProperty.Register
            (
                "ReloadCommand",
                typeof(ICommand),
                typeof(ResultCollectionCanvas),
                new UIPropertyMetadata(null)
            );

            ArrangeResultCollectionCanvasItemsCommandProperty = DependencyProperty.Register
            (
                "ArrangeResultCollectionCanvasItemsCommand",
                typeof(ICommand),
                typeof(ResultCollectionCanvas),
                new UIPropertyMetadata(null)
            );

            RemoveSelectedMessageFromCanvasCommandProperty = DependencyProperty.Register
            (
                "RemoveSelectedMessageFromCanvasCommand",
                typeof(ICommand),
                typeof(ResultCollectionCanvas),
                new UIPropertyMetadata(null)
            );

            RemoveSelectedChannelCommandProperty = DependencyProperty.Register
            (
                "RemoveSelectedChannelCommand",
                typeof(ICommand),
                typeof(ResultCollectionCanvas),
                new UIPropertyMetadata(null)
            );

            StepSelectedButtonProperty = DependencyProperty.Register
            (
                "StepSelectedButton",
                typeof(int),
                typeof(ResultCollectionCanvas),
                new UIPropertyMetadata(0)
            );

            // Overriding the metadata attaches this type's callback to the inherited property only
            // for ResultCollectionCanvas instances.
            ExtendedCanvas.SelectedItemProperty.OverrideMetadata
            (
                typeof(ResultCollectionCanvas),
                new UIPropertyMetadata(OnSelectedItemChanged)
            );

            ExtendedCanvas.CurrentTaskProperty.OverrideMetadata
            (
                typeof(ResultCollectionCanvas),
                new UIPropertyMetadata(onCurrentTaskChanged)
            );
        }

        /// <summary>
        /// Инициализирует экземпляр класса <see cref="ResultCollectionCanvas"/>
        /// </summary>
        public ResultCollectionCanvas()
        {
            // The commands are created and the first arrangement is done on Loaded, not in the
            // constructor.
            Loaded += OnLoad;
        }

        /// <summary>
        /// The comparison is by reference. Selecting a different analysis object reloads the
        /// canvas, while selecting the same one again does not. A selection that is not an
        /// IResultAnalysisType sets the field to null, which also reloads if it held a value.
        /// </summary>
        private IResultAnalysisType CurrentResultAnalysis
        {
            get => _currentResultAnalysis;
            set
            {
                if (_currentResultAnalysis == value) return;
                _currentResultAnalysis = value;
                ReloadControl();
            }
        }

        #region Properties

        /// <summary>
        /// All six item lists are replaced with new instances by ReloadControl, so they are null
        /// until the first reload runs. This list holds the drawn lines that AddConnection checks
        /// for duplicates and that the selection and removal code scans for lines touching an item.
        /// </summary>
        private List<Connection> ConnectionsList { get; set; }
        /// <summary>
        /// Right-column items bound to channels or fieldbuses, in the order FillSubordinateChilds
        /// added them.
        /// </summary>
        private List<DesignerItem> ChannelsItemsList { get; set; }
        private List<DesignerItem> ImagesSavingItemsList { get; set; }
        /// <summary>
        /// Items for passthrough entries; the same items are also in EventItemsList.
        /// </summary>
        private List<EventItem> ChannelsPassthroughList { get; set; }
        /// <summary>
        /// Left-column DesignerItems bound to diagnostic messages.
        /// </summary>
        private List<DesignerItem> DiagnosticMessageItemsList { get; set; }
        /// <summary>
        /// EventItems for output messages and for passthrough entries alike, so lookups by
        /// DataContext here may return either kind.
        /// </summary>
        private List<EventItem> EventItemsList { get; set; }

        /// <summary>
        /// Определяет состояние последней нажатой кнопки, связанной с добавлением элемента синхрограммы
        /// </summary>
        public int StepSelectedButton
        {
            get => (int)GetValue(StepSelectedButtonProperty);
            set => SetValue(StepSelectedButtonProperty, value);
        }

        /// <summary>
        /// Определяет команду сброса
        /// </summary>
        public ICommand ReloadCommand
        {
            get => (ICommand)GetValue(ReloadCommandProperty);
            set => SetValue(ReloadCommandProperty, value);
        }

        /// <summary>
        /// Определяет команду удаления выделенного канала
        /// </summary>
        public ICommand RemoveSelectedChannelCommand
        {
            get => (ICommand)GetValue(RemoveSelectedChannelCommandProperty);
            set => SetValue(RemoveSelectedChannelCommandProperty, value);
        }

        /// <summary>
        /// Определяет выделенный элемент синхрограммы
        /// </summary>
        public ISelectable CurrentSelection
        {
            // Returns null when nothing is selected. Setting it replaces the whole selection with
            // a one-element list, which holds null if null is assigned.
            get => SelectedItems.FirstOrDefault();
            set => SelectedItems = new List<ISelectable> { value };
        }

        /// <summary>
        /// Определяет команду удаления выделенного сообщения с холста
        /// </summary>
        public ICommand RemoveSelectedMessageFromCanvasCommand
        {
            get => (ICommand)GetValue(RemoveSelectedMessageFromCanvasCommandProperty);
            set => SetValue(RemoveSelectedMessageFromCanvasCommandProperty, value);
        }

        /// <summary>
        /// Определяет команду упорядочивания элементов
        /// </summary>
        public ICommand ArrangeResultCollectionCanvasItemsCommand
        {
            get => (ICommand)GetValue(ArrangeResultCollectionCanvasItemsCommandProperty);
            set => SetValue(ArrangeResultCollectionCanvasItemsCommandProperty, value);
        }

        #endregion

        /// <summary>
        /// RemoveSelectedMessageFromCanvasCommand is not created here; onKeyDown executes whatever
        /// instance has been assigned to that property from outside this class.
        /// </summary>
        private void OnLoad(object sender, RoutedEventArgs e)
        {
            RemoveSelectedChannelCommand = new RelayCommand(RemoveSelectedChannel);
            ArrangeResultCollectionCanvasItemsCommand = new RelayCommand(ArrangeItems);
            ReloadCommand = new RelayCommand(ReloadControl);
            // Positions any children created before the control was loaded.
            ArrangeItems();
        }

        /// <summary>
        /// Reacts to every change of SelectedItem on this canvas. It updates the analysis object,
        /// clears all focus and line highlighting, and moves the reference-collection subscription
        /// from the old selection to the new one. It then focuses the new selection's item and
        /// activates every line touching it.
        /// </summary>
        private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var canvas = d as ResultCollectionCanvas;
            // ReloadControl and the lists depend on CurrentTask, so nothing is done without a
            // task.
            if (canvas?.CurrentTask == null) return;
            // This runs before the focus reset on purpose. If it changes the analysis object,
            // ReloadControl rebuilds the lists that the loops below walk.
            canvas.CurrentResultAnalysis = e.NewValue as IResultAnalysisType;
            // While the canvas does not accept input, only the analysis object is updated; focus,
            // highlighting and subscriptions stay as they were.
            if (!canvas.IsHitTestVisible) return;

            // Everything is unfocused and every line deactivated first, so only the new selection
            // ends up highlighted.
            foreach (var item in canvas.EventItemsList)
                item.IsFocused = false;

            foreach (var item in canvas.ChannelsItemsList)
                item.IsFocused = false;

            foreach (var item in canvas.ImagesSavingItemsList)
                item.IsFocused = false;

            foreach (var item in canvas.ChannelsPassthroughList)
                item.IsFocused = false;

            foreach (var item in canvas.DiagnosticMessageItemsList)
                item.IsFocused = false;

            foreach (var item in canvas.ConnectionsList)
                item.IsActivate = false;


            // The old selection's reference collection is detached first, so references changed on
            // a deselected object no longer reload the canvas.
            if (e.OldValue is IOutputMessageType)
                (e.OldValue as IOutputMessageType).OutputChannelReferences.CollectionChanged -= canvas.SubscribeCollectionChanges;

            if (e.OldValue is IImagesDestinationType)
                ((INotifyCollectionChanged)(e.OldValue as IImagesDestinationType).OutputChannelReferences).CollectionChanged -= canvas.SubscribeCollectionChanges;

            if (e.OldValue is IChannelsPassThroughType)
                (e.OldValue as IChannelsPassThroughType).OutputChannelReferences.CollectionChanged -= canvas.SubscribeCollectionChanges;

            if (e.OldValue is IDiagnosticMessageType)
                (e.OldValue as IDiagnosticMessageType).OutputChannelReferences.CollectionChanged -= canvas.SubscribeCollectionChanges;

            if (e.NewValue is IOutputMessageType)
            {
                // Every EventItem bound to the message is focused, not only the first one.
                var items = canvas.EventItemsList.Where(s => s.DataContext == e.NewValue);

                foreach (var item in items)
                {
                    item.IsFocused = true;
                    // A line is activated when either of its ends belongs to the focused item.
                    if (canvas.ConnectionsList != null)
                    foreach (var connection in canvas.ConnectionsList)
                    {
                        if (connection.Source.ParentDesignerItem == item
                            || connection.Sink.ParentDesignerItem == item)
                        {
                            connection.IsActivate = true;
                        }
                    }
                }

                (e.NewValue as IOutputMessageType).OutputChannelReferences.CollectionChanged += canvas.SubscribeCollectionChanges;
            }
            else if (e.NewValue is IChannel || e.NewValue is IFieldbus)
            {
                // Channels and fieldbuses get focus and line highlighting only; no reference
                // collection is subscribed for them.
                var item = canvas.ChannelsItemsList.FirstOrDefault(s => s.DataContext == e.NewValue);
                if (item != null)
                {
                    item.IsFocused = true;

                    if (canvas.ConnectionsList != null)
                    foreach (var connection in canvas.ConnectionsList)
                    {
                        if (connection.Source.ParentDesignerItem == item
                            || connection.Sink.ParentDesignerItem == item)
                        {
                            connection.IsActivate = true;
                        }
                    }
                }
            }
            else if (e.NewValue is IImagesDestinationType)
            {
                // Image destinations use the same pattern: focus, activate the touching lines,
                // then subscribe to their references.
                var item = canvas.ImagesSavingItemsList.FirstOrDefault(s => s.DataContext == e.NewValue);
                if (item != null) item.IsFocused = true;

                if (canvas.ConnectionsList != null)
                foreach (var connection in canvas.ConnectionsList)
                {
                    if (connection.Source.ParentDesignerItem == item
                        || connection.Sink.ParentDesignerItem == item)
                    {
                        connection.IsActivate = true;
                    }
                }

                ((INotifyCollectionChanged)(e.NewValue as IImagesDestinationType).OutputChannelReferences).CollectionChanged += canvas.SubscribeCollectionChanges;
            }
            else if (e.NewValue is IDiagnosticMessageType)
            {
                // Diagnostic messages follow the same pattern as image destinations.
                var item = canvas.DiagnosticMessageItemsList.FirstOrDefault(s => s.DataContext == e.NewValue);
                if (item != null) item.IsFocused = true;

                if (canvas.ConnectionsList != null)
                foreach (var connection in canvas.ConnectionsList)
                {
                    if (connection.Source.ParentDesignerItem == item
                        || connection.Sink.ParentDesignerItem == item)
                    {
                        connection.IsActivate = true;
                    }
                }

                (e.NewValue as IDiagnosticMessageType).OutputChannelReferences.CollectionChanged += canvas.SubscribeCollectionChanges;
            }
            else if (e.NewValue is IChannelsPassThroughType)
            {
                // Passthrough entries follow the same pattern as image destinations.
                var item = canvas.ChannelsPassthroughList.FirstOrDefault(s => s.DataContext == e.NewValue);
                if (item != null) item.IsFocused = true;

                if (canvas.ConnectionsList != null)
                foreach (var connection in canvas.ConnectionsList)
                {
                    if (connection.Source.ParentDesignerItem == item
                        || connection.Sink.ParentDesignerItem == item)
                    {
                        connection.IsActivate = true;
                    }
                }

                (e.NewValue as IChannelsPassThroughType).OutputChannelReferences.CollectionChanged += canvas.SubscribeCollectionChanges;
            }
        }

        /// <summary>
        /// Each added or removed reference queues one ReloadControl on the dispatcher at Normal
        /// priority. The rebuild therefore runs after the collection notification has finished
        /// rather than inside it. A change carrying three items queues three reloads.
        /// </summary>
        private void SubscribeCollectionChanges(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            if (notifyCollectionChangedEventArgs.OldItems != null)
                foreach (var channelReference in notifyCollectionChangedEventArgs.OldItems)
                {
                    Dispatcher?.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action<object>)(OnEventRemoved), channelReference);
                }
            if (notifyCollectionChangedEventArgs.NewItems != null)
                foreach (var channelReference in notifyCollectionChangedEventArgs.NewItems)
                {
                    Dispatcher?.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action<object>)(OnEventAdded), channelReference);
                }
        }

        /// <summary>
        /// The reference argument is not used; any removal rebuilds the whole canvas.
        /// </summary>
        private void OnEventRemoved(object channelReference)
        {
            ReloadControl();
        }

        /// <summary>
        /// The reference argument is not used; any addition rebuilds the whole canvas.
        /// </summary>
        private void OnEventAdded(object channelReference)
        {
            ReloadControl();
        }

        /// <summary>
        /// Вызывается при нажатии клавиши
        /// </summary>
        /// <param name="sender">Источник этого события</param>
        /// <param name="e">Аргумент этого события</param>
        public void onKeyDown(object sender, KeyEventArgs e)
        {
            // Key presses are ignored while the canvas does not accept input.
            if (!IsHitTestVisible) return;

            if (e.Key == Key.Delete && Visibility == Visibility.Visible)
            {
                    // The loop walks a copy because removing lines changes SelectedItems while it
                    // runs.
                    foreach (var item in new ObservableCollection<ISelectable>(SelectedItems))
                    {
                        if (item is Connection)
                        {
                            // RemoveConnection also deletes the matching channel reference from
                            // the model object, not just the drawn line.
                            RemoveConnection(item as Connection);
                            SelectedItems.Remove(item);
                            item.IsSelected = false;
                        }
                        if (item is DesignerItem)
                        {
                            // Each selected DesignerItem executes the externally assigned command
                            // once with a null parameter, so several selected items run it several
                            // times.
                            RemoveSelectedMessageFromCanvasCommand.Execute(null);
                        }
                    }
            }
        }

        /// <summary>
        /// Moves the OutputMessages and TaskItemsWereTransformed subscriptions from the old task to
        /// the new one, then rebuilds the canvas only for a non-null new task.
        /// </summary>
        private static void onCurrentTaskChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var canvas = d as ResultCollectionCanvas;
            // A null new task only detaches the old task; the canvas keeps its content.
            if (canvas != null)
            {
                if (e.OldValue != null)
                {
                    var oldTask = e.OldValue as ITaskType;
                    if (oldTask != null)
                        canvas.UnsubscribeFromTaskChanges(oldTask);
                }

                if (e.NewValue != null)
                {
                    var newTask = e.NewValue as ITaskType;
                    if (newTask != null)
                        canvas.SubscribeToTaskChanges(newTask);
                }

                if (e.NewValue != null)
                    canvas.ReloadControl();
            }
        }

        private void UnsubscribeFromTaskChanges(ITaskType task)
        {
            ((INotifyCollectionChanged)task.OutputDataFormat.OutputMessages).CollectionChanged -= OutputMessagesCollectionChanged;
            task.TaskItemsWereTransformed -= OnResultAnalysisTransformed;
        }

        /// <summary>
        /// After subscribing, removed output messages lose their items and lines directly, while a
        /// transformation of the task's items rebuilds everything.
        /// </summary>
        private void SubscribeToTaskChanges(ITaskType task)
        {
            ((INotifyCollectionChanged)task.OutputDataFormat.OutputMessages).CollectionChanged += OutputMessagesCollectionChanged;
            task.TaskItemsWereTransformed += OnResultAnalysisTransformed;
        }

        /// <summary>
        /// Rebuilds the canvas whenever the task reports that its items were transformed.
        /// </summary>
        private void OnResultAnalysisTransformed(object sender, EventArgs e)
        {
            #region Костыль для HMS модулей - удаляем соединения перед перезагрузкой
            // This step runs only when any fieldbus is an IHmsFieldbusChannelType. It removes,
            // through RemoveConnection, the first line whose source item is not an EventItem,
            // which also drops that reference from the model.
            if (CurrentTask.Fieldbuses.AllFieldbuses.Any(fieldbus => fieldbus is IHmsFieldbusChannelType))
            {
                try
                {
                    // Only one line is removed per call. Any exception is swallowed, including the
                    // one raised while ConnectionsList is still null, and the reload below runs
                    // regardless.
                    if (ConnectionsList.Any(s => !(s.Source.ParentDesignerItem is EventItem)))
                        RemoveConnection(ConnectionsList.First(s => !(s.Source.ParentDesignerItem is EventItem)));
                }
                catch (Exception)
                {
                }
            }
            #endregion
            ReloadControl();
        }

        /// <summary>
        /// Discards every child and replaces all item lists, then rebuilds from CurrentTask, which
        /// must not be null. Right-column items are added to Children before left-column items. No
        /// lines are created here; they appear when each left-column item's template is applied.
        /// </summary>
        private void ReloadControl()
        {
            Children.Clear();
            EventItemsList = new List<EventItem>();
            ImagesSavingItemsList = new List<DesignerItem>();
            ChannelsPassthroughList = new List<EventItem>();
            DiagnosticMessageItemsList = new List<DesignerItem>();
            ChannelsItemsList = new List<DesignerItem>();
            // The old Connection objects go away with the old list; newItemTemplateApplied draws
            // them again from the model references.
            ConnectionsList = new List<Connection>();

            FillSubordinateChilds();
            FillParamountChilds();
        }

        /// <summary>
        /// Adds output messages, image destinations, diagnostic messages and passthrough entries in
        /// that order, which is also their top-to-bottom order in the left column, then arranges
        /// everything.
        /// </summary>
        private void FillParamountChilds()
        {
            foreach (var item in CurrentTask.OutputDataFormat.OutputMessages)
                AddParamountChild(item);

            foreach (var item in CurrentTask.ImagesDispatcher.ImagesDestination)
                AddParamountChildImageSaving(item);

            // Diagnostic messages go through the same helper as image destinations; the helper
            // files each item into the right list by its runtime type.
            foreach (var item in CurrentTask.OutputDataFormat.DiagnosticMessages)
                AddParamountChildImageSaving(item);

            // Only the passthrough collection is checked for null before it is enumerated.
            if (CurrentTask.ChannelsPassthrough != null)
                foreach (var item in CurrentTask.ChannelsPassthrough)
                    AddParamountChildChannelPassthrough(item);

            ArrangeItems();
        }

        /// <summary>
        /// Handles removals only. For each removed message, every line touching its EventItem is
        /// removed, which also removes the model reference, and the item leaves Children. Added
        /// messages cause no change in this handler.
        /// </summary>
        private void OutputMessagesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null && e.OldItems.Count > 0)
            {
                foreach (object message in e.OldItems)
                {
                    var designerItem = EventItemsList.FirstOrDefault(s => s.DataContext == message);
                    if (designerItem != null)
                    {
                        // The loop walks a copy because RemoveConnection removes entries from
                        // ConnectionsList.
                        foreach (var connection in new ObservableCollection<Connection>(ConnectionsList))
                        {
                            if (connection.Sink.ParentDesignerItem == designerItem || connection.Source.ParentDesignerItem == designerItem)
                                RemoveConnection(connection);
                        }
                        Children.Remove(designerItem);
                    }
                }
            }
        }

        private void AddParamountChild(IOutputMessageType paramountChild)
        {
            // The handler is detached before it is attached, so a message reused across reloads
            // keeps a single subscription.
            paramountChild.ReferencedEvents.CollectionChanged -= ReferencedEvents_CollectionChanged;
            // Changes to the message's referenced events re-arrange the canvas, because the
            // message's height depends on their count.
            paramountChild.ReferencedEvents.CollectionChanged += ReferencedEvents_CollectionChanged;
            var item = new EventItem
            {
                DataContext = paramountChild
            };
            item.TemplateApplied += newItemTemplateApplied;
            Children.Add(item);
            EventItemsList.Add(item);
        }

        /// <summary>
        /// For example, adding one event to a message grows it by 20, which moves every left-column
        /// item below it down by 20.
        /// </summary>
        private void ReferencedEvents_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ArrangeItems();
        }


        /// <summary>
        /// Used for both image destinations and diagnostic messages. The item goes into
        /// ImagesSavingItemsList or DiagnosticMessageItemsList by runtime type; if it is neither,
        /// it exists only in Children.
        /// </summary>
        private void AddParamountChildImageSaving(object paramountChild)
        {
            var item = new DesignerItem
            {
                DataContext = paramountChild
            };
            item.TemplateApplied += newItemTemplateApplied;
            Children.Add(item);
            if (paramountChild is IImagesDestinationType)
                ImagesSavingItemsList.Add(item);

            if (paramountChild is IDiagnosticMessageType)
                DiagnosticMessageItemsList.Add(item);
        }

        /// <summary>
        /// Creates an EventItem styled by the application resource PassthroughItemStyle. It is
        /// registered in ChannelsPassthroughList only for an IChannelsPassThroughType, but always
        /// in EventItemsList.
        /// </summary>
        private void AddParamountChildChannelPassthrough(object paramountChild)
        {
            var item = new EventItem
            {
                DataContext = paramountChild,
                Style = (Style)Application.Current.Resources["PassthroughItemStyle"]
            };
            item.TemplateApplied += newItemTemplateApplied;
            Children.Add(item);
            if (paramountChild is IChannelsPassThroughType)
                ChannelsPassthroughList.Add(item);
            EventItemsList.Add(item);
        }

        /// <summary>
        /// Recomputes the position of every ICanvasItem child in Children order; children that are
        /// not ICanvasItem are skipped. Both column counters and the left column's running y are
        /// reset first, so each call lays the canvas out from scratch.
        /// </summary>
        private void ArrangeItems()
        {
            _subordinateItemsCount = 0;
            _paramountItemsCount = 0;
            _paramountNewItemPosition = GetVerticalMarginBetweenParamountItems();
            foreach (var item in Children)
            {
                if (item is ICanvasItem)
                    PlaceItem(item as ICanvasItem);
            }
        }

        private void PlaceItem(ICanvasItem newItem)
        {
            Point newItemPosition;
            // A DesignerItem whose DataContext is none of the three left-column types becomes a
            // row in the right column. Every other ICanvasItem goes to the left column.
            if (newItem is DesignerItem
                && !((newItem as DesignerItem).DataContext is IImagesDestinationType)
                && !((newItem as DesignerItem).DataContext is IChannelsPassThroughType)
                && !((newItem as DesignerItem).DataContext is IDiagnosticMessageType))
            {
                // Right-column row y = n*40 + (n+1)*10, so row 0 sits at 10, row 1 at 60 and row 2
                // at 110.
                newItemPosition = new Point(GetChannelItemLeftMargin(), _subordinateItemsCount * ITEM_HEIGHT_P
                    + (_subordinateItemsCount + 1) * GetVerticalMarginBetweenSubordinateItems());
                // The row index advances only for an Enabled domain object, so an item in any
                // other state shares its y with the next row.
                if (newItem.DataContext is IDomainObjectBase && (newItem.DataContext as IDomainObjectBase).VisibilityState == Common.Enums.VisibilityState.Enabled)
                    _subordinateItemsCount++;
            }
            else
            {
                // Left column: fixed x of 35 at the running y.
                newItemPosition = new Point(HORIZONTAL_MARGIN_LEFT_S_ITEMS, _paramountNewItemPosition);
                int height = ITEM_HEIGHT_S;
                if ((newItem is EventItem) && (newItem as EventItem).DataContext is IOutputMessageType)
                {
                    // Output messages size to their events: 33 + 20 per referenced event, for
                    // example 93 for three events.
                    height = BASE_OUTPUT_MESSAGE_HEIGHT + ((newItem as EventItem).DataContext as IOutputMessageType).ReferencedEvents.Count * BASE_EVENT_HEIGHT;
                }
                // Starting at 10, a 3-event message moves the next y to 10 + 93 + 10 = 113, and a
                // following image destination (height 60) moves it to 183.
                _paramountNewItemPosition += height + GetVerticalMarginBetweenParamountItems();
                _paramountItemsCount++;
            }

            // Both coordinates are clamped to zero or more before they are applied.
            SetLeft(newItem as UIElement, Math.Max(0, newItemPosition.X));
            SetTop(newItem as UIElement, Math.Max(0, newItemPosition.Y));
        }

        /// <summary>
        /// Draws the lines of one left-column item once its template exists, from the channel
        /// references stored in the model. Each reference's RefKey is resolved to a channel or
        /// fieldbus LeftConnector and joined to the item's RightConnector. References without a
        /// matching right-column item are skipped, and items that are not yet loaded get no lines.
        /// </summary>
        private void newItemTemplateApplied(object sender, EventArgs e)
        {
            var eventItem = sender as EventItem;
            if (eventItem != null && eventItem.IsLoaded && eventItem.DataContext is IOutputMessageType)
            {
                var outputMessage = (eventItem.DataContext as IOutputMessageType);
                if (outputMessage != null && outputMessage.OutputChannelReferences.Count > 0)
                {
                    // The references are copied before looping, so AddConnection, which calls
                    // AddChannelReference on the same object, cannot disturb the enumeration.
                    foreach (var item in new ObservableCollection<IOutputChannelReferenceType>(outputMessage.OutputChannelReferences))

                    {
                        var destination = GetSinkConnector(item.RefKey);
                        if (destination != null)
                        {
                            var connection = new Connection(destination, eventItem.RightConnector);
                            // Passing isExisting true lets AddConnection draw a line for a
                            // reference the model already holds, even when AddChannelReference
                            // returns false for it.
                            AddConnection(connection, true);
                        }
                    }
                }
                // A reload recreates all items, so focus is restored here when this message is the
                // current selection.
                if (outputMessage == SelectedItem)
                    eventItem.IsFocused = true;
            }
            // Passthrough entries get their lines the same way as output messages, but their focus
            // is not restored here.
            if (eventItem != null && eventItem.IsLoaded
                && eventItem.DataContext is IChannelsPassThroughType
                && ((IChannelsPassThroughType)eventItem.DataContext).OutputChannelReferences.Count > 0)
            {
                foreach (var item in new ObservableCollection<IOutputChannelReferenceType>(((IChannelsPassThroughType)eventItem.DataContext).OutputChannelReferences))
                {
                    var destination = GetSinkConnector(item.RefKey);
                    if (destination != null)
                    {
                        var connection = new Connection(destination, eventItem.RightConnector);
                        AddConnection(connection, true);
                    }
                }
            }

            var designerItem = sender as DesignerItem;
            // Image destinations and diagnostic messages are DesignerItems, so they are handled
            // through this cast.
            if (designerItem != null && designerItem.IsLoaded)
            {
                if (designerItem.DataContext is IImagesDestinationType
                    && ((ICollection<IOutputChannelReferenceType>)((IImagesDestinationType)designerItem.DataContext).OutputChannelReferences).Count > 0)
                {
                    foreach (var item in new ObservableCollection<IOutputChannelReferenceType>(((IImagesDestinationType)designerItem.DataContext).OutputChannelReferences))
                    {
                        var destination = GetSinkConnector(item.RefKey);
                        if (destination != null)
                        {
                            var connection = new Connection(destination, designerItem.RightConnector);
                            AddConnection(connection, true);
                        }
                    }
                }
                if (designerItem.DataContext is IDiagnosticMessageType
                    && ((IDiagnosticMessageType)designerItem.DataContext).OutputChannelReferences.Count > 0)
                {
                    foreach (var diagnosticChannelEvent in new ObservableCollection<IOutputChannelReferenceType>(((IDiagnosticMessageType)designerItem.DataContext).OutputChannelReferences))
                    {
                        var destination = GetSinkConnector(diagnosticChannelEvent.RefKey);
                        if (destination != null)
                        {
                            var connection = new Connection(destination, designerItem.RightConnector);
                            AddConnection(connection, true);
                        }
                    }
                }
                // Restores focus on the item when its object is the current selection.
                if (designerItem.DataContext == SelectedItem)
                    designerItem.IsFocused = true;
            }
        }

        /// <summary>
        /// Searches Children in order and returns the LeftConnector of the first channel or
        /// fieldbus item whose ParamId equals refKey, or null when none matches. For example, a
        /// reference to a Not_visible channel finds nothing, because that channel never got an
        /// item.
        /// </summary>
        private Connector GetSinkConnector(int refKey)
        {
            foreach (var item in Children)
            {
                if (item is DesignerItem)
                {
                    if ((item as DesignerItem).DataContext is IChannel || (item as DesignerItem).DataContext is IFieldbus)
                    {
                        if (((item as DesignerItem).DataContext as IParamId).ParamId == refKey)
                            return (item as DesignerItem).LeftConnector;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Adds channels whose VisibilityState is anything but Not_visible, then every fieldbus,
        /// numbering them 1, 2, 3 and so on in that order.
        /// </summary>
        private void FillSubordinateChilds()
        {
            _subordinateItemsCount = 0;
            if (CurrentTask.Channels.DataformatChannelsSet != null)
            {
                foreach (var item in CurrentTask.Channels.DataformatChannelsSet.Where(chnl => (chnl as IDomainObject).VisibilityState != Common.Enums.VisibilityState.Not_visible))
                    AddSubordinateChilds(item);
            }
            if (CurrentTask.Fieldbuses.AllFieldbuses != null)
                foreach (var item in CurrentTask.Fieldbuses.AllFieldbuses)
                    AddSubordinateChilds(item);
        }

        /// <summary>
        /// Right-column items get no TemplateApplied handler, because their lines are created from
        /// the left-column side.
        /// </summary>
        private void AddSubordinateChilds(object subordinateChild)
        {
            var item = new DesignerItem
            {
                DataContext = subordinateChild,
                Number = ++_subordinateItemsCount
            };
            item.IsIconOnTheRightHand = true;
            Children.Add(item);
            ChannelsItemsList.Add(item);
        }

        /// <summary>
        /// Добавляет новое подключение к холсту синхрограммы.
        /// </summary>
        /// <param name="connection">Соединение</param>
        /// <param name="isExisting">Состояние соединения</param>
        public override void AddConnection(Connection connection, bool isExisting = false)
        {
            // Each supported pair of end types has one branch. The arrow points at the channel or
            // fieldbus end, and the reference is added to the model through AddChannelReference. A
            // true result draws an active line and selects the non-channel item. A false result
            // draws the line only when isExisting is set, active only if that item is selected.
            // Otherwise, and for any unsupported pair, nothing is added.
            var sink = connection.Sink.ParentDesignerItem.DataContext;
            var source = connection.Source.ParentDesignerItem.DataContext;
            // A line between the same two connectors in either direction counts as a duplicate and
            // is rejected before the model is touched.
            if (ConnectionsList.Any(s => (s.Sink == connection.Sink && s.Source == connection.Source)
                                         || (s.Sink == connection.Source && s.Source == connection.Sink))) return;

            if (source is IOutputMessageType)
            {
                if (sink is IChannel || sink is IFieldbus)
                {
                    connection.SourceArrowSymbol = ArrowSymbol.None;
                    connection.SinkArrowSymbol = ArrowSymbol.Arrow;
                    if ((source as IOutputMessageType).AddChannelReference(sink))
                    {
                        connection.IsActivate = true;

                        // Inserting at index 0 puts the line first in Children, so it is drawn
                        // beneath the items.
                        Children.Insert(0, connection);
                        ConnectionsList.Add(connection);
                        // Selecting the message runs OnSelectedItemChanged, which highlights it
                        // and its lines.
                        SetSelectedItem(connection.Source.ParentDesignerItem as ICanvasItem);
                        return;
                    }
                    else if (!isExisting) return;

                    if (((connection.Source.ParentDesignerItem as EventItem).DataContext as IOutputMessageType) == (SelectedItem))
                        connection.IsActivate = true;

                    Children.Insert(0, connection);
                    ConnectionsList.Add(connection);
                    return;
                }
            }

            // The reverse orientation of the same pair: here the channel is the source end, so the
            // arrow is drawn at the source.
            if (source is IChannel || source is IFieldbus)
            {
                if (sink is IOutputMessageType)
                {
                    connection.SourceArrowSymbol = ArrowSymbol.Arrow;
                    connection.SinkArrowSymbol = ArrowSymbol.None;
                    if ((sink as IOutputMessageType).AddChannelReference(source))
                    {
                        connection.IsActivate = true;

                        Children.Insert(0, connection);
                        ConnectionsList.Add(connection);
                        SetSelectedItem(connection.Sink.ParentDesignerItem as ICanvasItem);
                        return;
                    }
                    else if (!isExisting) return;

                    if (((connection.Sink.ParentDesignerItem as EventItem).DataContext as IOutputMessageType) == (SelectedItem))
                        connection.IsActivate = true;

                    Children.Insert(0, connection);
                    ConnectionsList.Add(connection);
                    return;
                }
            }

            // Image destinations are linked only to IChannel ends, not to fieldbuses.
            if (source is IImagesDestinationType && sink is IChannel)
            {
                connection.SourceArrowSymbol = ArrowSymbol.None;
                connection.SinkArrowSymbol = ArrowSymbol.Arrow;
                if ((source as IImagesDestinationType).AddChannelReference(sink))
                {
                    connection.IsActivate = true;

                    Children.Insert(0, connection);
                    ConnectionsList.Add(connection);
                    SetSelectedItem(connection.Source.ParentDesignerItem as ICanvasItem);
                    return;
                }

                if (isExisting)
                {
                    if ((connection.Source.ParentDesignerItem as DesignerItem).DataContext as IImagesDestinationType == SelectedItem)
                        connection.IsActivate = true;

                    Children.Insert(0, connection);
                    ConnectionsList.Add(connection);
                    return;
                }
            }

            if (source is IChannel && sink is IImagesDestinationType)
            {
                connection.SourceArrowSymbol = ArrowSymbol.Arrow;
                connection.SinkArrowSymbol = ArrowSymbol.None;
                if ((sink as IImagesDestinationType).AddChannelReference(source))
                {
                    connection.IsActivate = true;

                    Children.Insert(0, connection);
                    ConnectionsList.Add(connection);
                    SetSelectedItem(connection.Sink.ParentDesignerItem as ICanvasItem);
                    return;
                }

                if (isExisting)
                {
                    if ((connection.Sink.ParentDesignerItem as DesignerItem).DataContext as IImagesDestinationType == (SelectedItem))
                        connection.IsActivate = true;

                    Children.Insert(0, connection);
                    ConnectionsList.Add(connection);
                    return;
                }
            }

            // Diagnostic messages accept channels or fieldbuses, like output messages.
            if (source is IDiagnosticMessageType)
            {
                if (sink is IChannel || sink is IFieldbus)
                {
                    connection.SourceArrowSymbol = ArrowSymbol.None;
                    connection.SinkArrowSymbol = ArrowSymbol.Arrow;
                    if ((source as IDiagnosticMessageType).AddChannelReference(sink))
                    {
                        connection.IsActivate = true;

                        Children.Insert(0, connection);
                        ConnectionsList.Add(connection);
                        SetSelectedItem(connection.Source.ParentDesignerItem as ICanvasItem);
                        return;
                    }
                    else if (!isExisting) return;

                    if (((connection.Source.ParentDesignerItem as DesignerItem).DataContext as IDiagnosticMessageType) == (SelectedItem))
                        connection.IsActivate = true;

                    Children.Insert(0, connection);
                    ConnectionsList.Add(connection);
                    return;
                }
            }

            if (source is IChannel || source is IFieldbus)
            {
                if (sink is IDiagnosticMessageType)
                {
                    connection.SourceArrowSymbol = ArrowSymbol.Arrow;
                    connection.SinkArrowSymbol = ArrowSymbol.None;
                    if ((sink as IDiagnosticMessageType).AddChannelReference(source))
                    {
                        connection.IsActivate = true;

                        Children.Insert(0, connection);
                        ConnectionsList.Add(connection);
                        SetSelectedItem(connection.Sink.ParentDesignerItem as ICanvasItem);
                        return;
                    }
                    else if (!isExisting) return;

                    if (((connection.Sink.ParentDesignerItem as DesignerItem).DataContext as IDiagnosticMessageType) == (SelectedItem))
                        connection.IsActivate = true;

                    Children.Insert(0, connection);
                    ConnectionsList.Add(connection);
                    return;
                }
            }

            // Passthrough entry as the source end, linked to a channel or fieldbus sink.
            if (source is IChannelsPassThroughType)
            {
                if (sink is IChannel || sink is IFieldbus)
                {
                    connection.SourceArrowSymbol = ArrowSymbol.None;
                    connection.SinkArrowSymbol = ArrowSymbol.Arrow;
                    if ((source as IChannelsPassThroughType).AddChannelReference(sink))
                    {
                        connection.IsActivate = true;

                        Children.Insert(0, connection);
                        ConnectionsList.Add(connection);
                        SetSelectedItem(connection.Source.ParentDesignerItem as ICanvasItem);
                        return;
                    }
                    else if (!isExisting) return;

                    if (((connection.Source.ParentDesignerItem as EventItem).DataContext as IChannelsPassThroughType) == (SelectedItem))
                        connection.IsActivate = true;

                    Children.Insert(0, connection);
                    ConnectionsList.Add(connection);
                    return;
                }
            }

            // A channel or fieldbus is linked to a passthrough sink only when its ParamId differs
            // from the passthrough's SourceChannelReference.RefKey. For example, with RefKey 7,
            // the item with ParamId 7 is not linked.
            if (source is IChannel && sink is IChannelsPassThroughType && (sink as IChannelsPassThroughType).SourceChannelReference.RefKey != ((IChannel)source).ParamId
                || source is IFieldbus && sink is IChannelsPassThroughType && (sink as IChannelsPassThroughType).SourceChannelReference.RefKey != ((IFieldbus)source).ParamId)
            {
                connection.SourceArrowSymbol = ArrowSymbol.Arrow;
                connection.SinkArrowSymbol = ArrowSymbol.None;
                if ((sink as IChannelsPassThroughType).AddChannelReference(source))
                {
                    connection.IsActivate = true;

                    Children.Insert(0, connection);
                    ConnectionsList.Add(connection);
                    SetSelectedItem(connection.Sink.ParentDesignerItem as ICanvasItem);
                    return;
                }
                else if (isExisting)
                {
                    if ((connection.Sink.ParentDesignerItem as EventItem).DataContext as IChannelsPassThroughType == (SelectedItem))
                        connection.IsActivate = true;

                    Children.Insert(0, connection);
                    ConnectionsList.Add(connection);
                    return;
                }
            }
        }

        /// <summary>
        /// Удаляет подключение из холста синхрограммы.
        /// </summary>
        /// <param name="connection">Удаляемое соединение</param>
        public override void RemoveConnection(Connection connection)
        {
            // Mirrors AddConnection's pairs. It removes the line from Children, removes the
            // channel reference from the non-channel model object, and drops the line from
            // ConnectionsList. A pair that no branch matches is left in place.
            var sink = connection.Sink.ParentDesignerItem.DataContext;
            var source = connection.Source.ParentDesignerItem.DataContext;

            if (source is IOutputMessageType)
            {
                if (sink is IChannel || sink is IFieldbus)
                {
                    Children.Remove(connection);
                    (source as IOutputMessageType).RemoveChannelReference(sink);
                    ConnectionsList.Remove(connection);
                    return;
                }
            }

            if (sink is IOutputMessageType)
            {
                if (source is IChannel || source is IFieldbus)
                {
                    Children.Remove(connection);
                    (sink as IOutputMessageType).RemoveChannelReference(source);
                    ConnectionsList.Remove(connection);
                    return;
                }
            }

            // Image destinations are matched only with IChannel ends, as in AddConnection.
            if (source is IImagesDestinationType && sink is IChannel)
            {
                Children.Remove(connection);
                (source as IImagesDestinationType).RemoveChannelReference(sink, true);
                ConnectionsList.Remove(connection);
                return;
            }

            if (sink is IImagesDestinationType && source is IChannel)
            {
                Children.Remove(connection);
                (sink as IImagesDestinationType).RemoveChannelReference(source, true);
                ConnectionsList.Remove(connection);
                return;
            }

            if (source is IDiagnosticMessageType)
            {
                if (sink is IChannel || sink is IFieldbus)
                {
                    Children.Remove(connection);
                    (source as IDiagnosticMessageType).RemoveChannelReference(sink);
                    ConnectionsList.Remove(connection);
                    return;
                }
            }

            if (sink is IDiagnosticMessageType)
            {
                if (source is IChannel || source is IFieldbus)
                {
                    Children.Remove(connection);
                    (sink as IDiagnosticMessageType).RemoveChannelReference(source);
                    ConnectionsList.Remove(connection);
                    return;
                }
            }

            if (source is IChannelsPassThroughType && (sink is IChannel || sink is IFieldbus))
            {
                Children.Remove(connection);
                (source as IChannelsPassThroughType).RemoveChannelReference(sink);
                ConnectionsList.Remove(connection);
                return;
            }

            if (sink is IChannelsPassThroughType && (source is IChannel || source is IFieldbus))
            {
                Children.Remove(connection);
                (sink as IChannelsPassThroughType).RemoveChannelReference(source);
                ConnectionsList.Remove(connection);
                return;
            }
        }

        /// <summary>
        /// Removes lines from the canvas and ConnectionsList only, leaving the model references
        /// untouched, unlike RemoveConnection. An empty sequence returns early with the selection
        /// unchanged. Otherwise SelectedItem is cleared, which runs OnSelectedItemChanged.
        /// </summary>
        private void RemoveConnections(IEnumerable<Connection> connections)
        {
            if (connections != null && !connections.Any()) return;
            // Callers pass a lazy Where over ConnectionsList; copying it first avoids changing the
            // list while that query is being enumerated.
            foreach (var connection in new ObservableCollection<Connection>(connections))
            {
                Children.Remove(connection);
                ConnectionsList.Remove(connection);
            }
            SelectedItem = null;
        }

        /// <summary>
        /// For each of the four lists, removes the item bound to SelectedItem: its lines, its
        /// visual, its list entry and, through CurrentTask.RemoveItem, the model object. It then
        /// re-arranges the canvas.
        /// </summary>
        private void RemoveSelectedChannel()
        {
            var channel = ChannelsItemsList.FirstOrDefault(s => s.DataContext == SelectedItem);
            if (channel != null)
            {
                // When lines were removed, RemoveConnections sets SelectedItem to null, so the
                // lookups that follow compare against null.
                RemoveConnections(ConnectionsList.Where(s => s.Sink.ParentDesignerItem == channel || s.Source.ParentDesignerItem == channel));
                Children.Remove(channel);
                ChannelsItemsList.Remove(channel);
                // The model object is removed only after its visual and lines are gone.
                CurrentTask.RemoveItem(channel.DataContext);
            }

            var imagesSavingItem = ImagesSavingItemsList.FirstOrDefault(s => s.DataContext == SelectedItem);
            if (imagesSavingItem != null)
            {
                RemoveConnections(ConnectionsList.Where(s => s.Sink.ParentDesignerItem == imagesSavingItem || s.Source.ParentDesignerItem == imagesSavingItem));
                Children.Remove(imagesSavingItem);
                ImagesSavingItemsList.Remove(imagesSavingItem);
                CurrentTask.RemoveItem(imagesSavingItem.DataContext);
            }

            var eventItem = ChannelsPassthroughList.FirstOrDefault(s => s.DataContext == SelectedItem);
            if (eventItem != null)
            {
                RemoveConnections(ConnectionsList.Where(s => s.Sink.ParentDesignerItem == eventItem || s.Source.ParentDesignerItem == eventItem));
                Children.Remove(eventItem);
                ChannelsPassthroughList.Remove(eventItem);
                CurrentTask.RemoveItem(eventItem.DataContext);
            }
            var diagnosticMessageItem = DiagnosticMessageItemsList.FirstOrDefault(s => s.DataContext == SelectedItem);
            if (diagnosticMessageItem != null)
            {
                RemoveConnections(ConnectionsList.Where(s => s.Sink.ParentDesignerItem == diagnosticMessageItem || s.Source.ParentDesignerItem == diagnosticMessageItem));
                Children.Remove(diagnosticMessageItem);
                DiagnosticMessageItemsList.Remove(diagnosticMessageItem);
                CurrentTask.RemoveItem(diagnosticMessageItem.DataContext);
            }
            ArrangeItems();
        }

        /// <summary>
        /// Reacts only to removed items, passing each one to RemoveChannel.
        /// </summary>
        private void ChannelsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null && e.OldItems.Count > 0)
            {
                foreach (var channel in e.OldItems)
                {
                    RemoveChannel(channel);
                }
            }
        }

        /// <summary>
        /// Removes a channel's item and lines from the canvas but leaves model references alone.
        /// ArrangeItems runs even when the channel is null or has no item.
        /// </summary>
        private void RemoveChannel(object channel)
        {
            if (channel != null)
            {
                var designerItem = ChannelsItemsList.FirstOrDefault(s => s.DataContext == channel);
                if (designerItem != null)
                {
                    RemoveConnections(ConnectionsList.Where(s => s.Sink.ParentDesignerItem == designerItem || s.Source.ParentDesignerItem == designerItem));
                    Children.Remove(designerItem);
                    ChannelsItemsList.Remove(designerItem);
                }
            }
            ArrangeItems();
        }

        /// <summary>
        /// Выполняет пользовательские типы предварительной обработки перед вызовом Children метода
        /// Measure, которые дают ресурсам компонента возможность выполнять предварительное масштабирование или
        /// преобразование коллекции дочерних Children элементов.
        /// </summary>
        /// <param name="constraint">
        /// Верхний предел, которые <see cref="MeasureOverride"/> дают понять ресурсом компонента,
        /// какой максимум размера им нужен.
        /// </param>
        /// <returns>
        /// Максимальный размер, который ресурс компонента требует на основании его дочерних элементов.
        /// </returns>
        protected override Size MeasureOverride(Size constraint)
        {
            // The content size is the farthest right and bottom edge of any child plus 10 in each
            // direction, with unset positions counted as 0. For example, a lone 160x93 child at
            // (35, 113) gives 205x216.
            var size = new Size();
            foreach (UIElement child in Children)
            {
                var left = GetLeft(child);
                var top = GetTop(child);
                left = double.IsNaN(left) ? 0 : left;
                top = double.IsNaN(top) ? 0 : top;

                // Each child is measured against the full constraint, not the space left after its
                // position.
                child.Measure(constraint);
                var desiredSize = child.DesiredSize;
                if (!double.IsNaN(desiredSize.Width) && !double.IsNaN(desiredSize.Height))
                {
                    size.Width = Math.Max(size.Width, left + desiredSize.Width);
                    size.Height = Math.Max(size.Height, top + desiredSize.Height);
                }
            }
            size.Width += 10;
            size.Height += 10;
            return size;
        }

        /// <summary>
        /// Устанавливает выделенный элемент
        /// </summary>
        /// <param name="designerItem">Элемент</param>
        public override void SetSelectedItem(ICanvasItem designerItem)
        {
            (designerItem as UIElement).MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            // Keyboard focus moves on from the item first; assigning SelectedItem then runs
            // OnSelectedItemChanged.
            SelectedItem = designerItem?.DataContext;
        }

        /// <summary>
        /// Returns the constant 10, used both as the left column's start offset and as the gap
        /// between its items.
        /// </summary>
        double GetVerticalMarginBetweenParamountItems()
        {
            return MIN_VERTICAL_MARGIN_BETWEEN_P_ITEMS;
        }

        double
        GetVerticalMarginBetweenSubordinateItems()
        {
            // Returns the constant 10, added once per row in the channel row formula.
            return MIN_VERTICAL_MARGIN_BETWEEN_S_ITEMS;
        }

        /// <summary>
        /// Right-aligns the channel column 195 from BoundingWidth once BoundingWidth reaches 515
        /// (320 + 160 + 35), and otherwise pins it at 320. For example, BoundingWidth 800 gives 605
        /// and 500 gives 320.
        /// </summary>
        double GetChannelItemLeftMargin() => !((MIN_HORIZONTAL_MARGIN_LEFT_P_ITEMS + ITEM_WIDTH + 35) > BoundingWidth) ? BoundingWidth - (ITEM_WIDTH + 35) : MIN_HORIZONTAL_MARGIN_LEFT_P_ITEMS;

        /// <summary>
        /// Освобождает все занимаемые ресурсы холстом синхрограммы
        /// </summary>
        public void Dispose()
        {
            // Detaches the OutputMessages and TaskItemsWereTransformed handlers from the current
            // task, if there is one.
            if (CurrentTask != null)
            {
                UnsubscribeFromTaskChanges(CurrentTask);
            }
        }
    }
}
