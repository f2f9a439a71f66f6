/*
 * Edits a string parameter through a template with a read-only header, a text-entry part and an
 * edit button: the button opens the editor and OkItemCommand closes it. The entry part's item
 * count is checked against MinNumChar and MaxNumChar when text is typed, when either bound changes
 * and when the template is applied. An out-of-range count turns the entry red and adds a tooltip.
 * Lists whose first item is the star symbol skip the length check.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Common.Interfaces.DomainObjects;
using DrabeVan.Controls.NonterminalSymbol;


namespace DrabeVan.Controls.EditableListControl
{
    public class EditListItem : SolverelControl
    {
        /// <summary>
        /// A change to either bound reruns the length check; with the defaults of 0 and 1024, a
        /// count from 1 to 1023 passes.
        /// </summary>
        public static readonly DependencyProperty MinNumCharProperty = DependencyProperty.Register("MinNumChar", typeof(int),
            typeof(EditListItem), new UIPropertyMetadata(0, UpdateItemSourceForMinAndMax));

        public static readonly DependencyProperty MaxNumCharProperty = DependencyProperty.Register("MaxNumChar", typeof(int),
            typeof(EditListItem), new UIPropertyMetadata(1024, UpdateItemSourceForMinAndMax));

        public static readonly DependencyProperty ItemTextProperty = DependencyProperty.Register("ItemText", typeof(IParam<string>),
            typeof(EditListItem), new UIPropertyMetadata(null));

        /// <summary>
        /// When the first item equals this symbol, the length check is skipped.
        /// </summary>
        private const string STAR_SYMBOL = "*";
        private AsciiTable _editTextBox;
        private ItemsControl _headeText;
        private Button _editButton;
        private RelayCommand _okItemCommand;

        public EditListItem()
        {
            Focusable = true;
        }

        public int MinNumChar
        {
            get { return (int)GetValue(MinNumCharProperty); }
            set { SetValue(MinNumCharProperty, value); }
        }

        public int MaxNumChar
        {
            get { return (int)GetValue(MaxNumCharProperty); }
            set { SetValue(MaxNumCharProperty, value); }
        }

        public IParam<string> ItemText
        {
            get { return (IParam<string>)GetValue(ItemTextProperty); }
            set { SetValue(ItemTextProperty, value); }
        }

        public RelayCommand OkItemCommand
        {
            get { return _okItemCommand ?? (_okItemCommand = new RelayCommand(OkItemExecuted)); }
        }

        /// <summary>
        /// If any of the three parts is missing from the template, ArgumentNullException is thrown
        /// with that part's name, so a template must define all three.
        /// </summary>
        public override void OnApplyTemplate()
        {
            _headeText = GetTemplateChild("headerText") as ItemsControl;
            if (_headeText == null)
            {
                throw new ArgumentNullException("headerText");
            }
            _editTextBox = GetTemplateChild("editTextBox") as AsciiTable;

            if (_editTextBox == null)
            {
                throw new ArgumentNullException("editTextBox");
            }

            _editTextBox.TextInput += EditTextBoxOnTextInput;

            _editButton = GetTemplateChild("editButton") as Button;
            if (_editButton == null)
            {
                throw new ArgumentNullException("editButton");
            }
            _editButton.Click += EditButtonOnClick;


            // Checks the current content once, because no typing or bound change may have happened
            // yet.
            ValidateTextLenght(this);
            base.OnApplyTemplate();
        }

        private void OkItemExecuted()
        {
            _editTextBox.Visibility = Visibility.Collapsed;
            _headeText.Visibility = Visibility.Visible;
        }

        private void EditButtonOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            _editTextBox.Visibility = Visibility.Visible;
            _headeText.Visibility = Visibility.Collapsed;
        }

        private void EditTextBoxOnTextInput(object sender, TextCompositionEventArgs textCompositionEventArgs)
        {
            ValidateTextLenght(this);
        }

        /// <summary>
        /// Static callback shared by both bounds; if the cast returns null, the check does nothing.
        /// </summary>
        private static void UpdateItemSourceForMinAndMax(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ValidateTextLenght(d as EditListItem);
        }

        /// <summary>
        /// Both bounds are exclusive: with MinNumChar 2 and MaxNumChar 5, counts 3 and 4 pass,
        /// while 2 or 5 turn red unless the first item is the star symbol. An empty list is red
        /// whenever MinNumChar is 0 or more. A null list resets to black with no tooltip, and a
        /// missing entry part leaves everything unchanged.
        /// </summary>
        private static void ValidateTextLenght(EditListItem item)
        {
            if (item != null && item._editTextBox != null)
            {
                if (item._editTextBox.TextItem != null &&
                    (item._editTextBox.TextItem.Count <= item.MinNumChar || item._editTextBox.TextItem.Count >= item.MaxNumChar)
                    && (item._editTextBox.TextItem.Count == 0 || item._editTextBox.TextItem[0] != STAR_SYMBOL))
                {
                    item._editTextBox.Foreground = new SolidColorBrush(Colors.Red);
                    item._editTextBox.ToolTip = new ToolTip
                    {
                        Content = "Wrong content lenght",
                        Foreground = new SolidColorBrush(Colors.Red)
                    };
                }
                else
                {
                    item._editTextBox.Foreground = new SolidColorBrush(Colors.Black);
                    item._editTextBox.ToolTip = null;
                }
            }
        }
    }
}
