namespace DrabeVan.Controls
{
    #region UsingDirectives

    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    #endregion

    /// <summary>
    /// ControlToolBar
    /// </summary>
    public sealed class ControlToolBar : SolverelControl, INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// The zoom in command property
        /// </summary>
        public static readonly DependencyProperty ZoomInCommandProperty =
            DependencyProperty.Register("ZoomInCommand", typeof(ICommand), typeof(ControlToolBar), new PropertyMetadata());

        /// <summary>
        /// The zoom out command property
        /// </summary>
        public static readonly DependencyProperty ZoomOutCommandProperty =
            DependencyProperty.Register("ZoomOutCommand", typeof(ICommand), typeof(ControlToolBar), new PropertyMetadata());

        /// <summary>
        /// The zoom to fit command property
        /// </summary>
        public static readonly DependencyProperty ZoomToFitCommandProperty =
            DependencyProperty.Register("ZoomToFitCommand", typeof(ICommand), typeof(ControlToolBar), new PropertyMetadata());

        /// <summary>
        /// The save image command property
        /// </summary>
        public static readonly DependencyProperty SaveImageCommandProperty =
            DependencyProperty.Register("SaveImageCommand", typeof(ICommand), typeof(ControlToolBar), new PropertyMetadata());

        /// <summary>
        /// The add message field command property
        /// </summary>
        public static readonly DependencyProperty AddMessageFieldCommandProperty =
        DependencyProperty.Register("AddMessageFieldCommand", typeof(ICommand), typeof(ControlToolBar), new PropertyMetadata());

        /// <summary>
        /// The next command property
        /// </summary>
        public static readonly DependencyProperty NextCommandProperty =
            DependencyProperty.Register("NextCommand", typeof(ICommand), typeof(ControlToolBar), new PropertyMetadata());

        /// <summary>
        /// The previous command property
        /// </summary>
        public static readonly DependencyProperty PreviousCommandProperty =
            DependencyProperty.Register("PreviousCommand", typeof(ICommand), typeof(ControlToolBar), new PropertyMetadata());

        /// <summary>
        /// The is filmstrip visible property
        /// </summary>
        public static readonly DependencyProperty IsFilmstripVisibleProperty =
            DependencyProperty.Register("IsFilmstripVisible", typeof(bool), typeof(ControlToolBar), new PropertyMetadata());

        /// <summary>
        /// The is serial device property
        /// </summary>
        public static readonly DependencyProperty IsSerialDeviceProperty =
            DependencyProperty.Register("IsSerialDevice", typeof(bool), typeof(ControlToolBar), new PropertyMetadata());

        /// <summary>
        /// Is1Ds
        /// </summary>
        public static readonly DependencyProperty Is1DDeviceProperty =
            DependencyProperty.Register("Is1DDevice", typeof(bool), typeof(ControlToolBar), new PropertyMetadata());

        /// <summary>
        /// Are Functional Buttons Visible
        /// </summary>
        public static readonly DependencyProperty AreFunctionalButtonsVisibleProperty =
            DependencyProperty.Register("AreFunctionalButtonsVisible", typeof(bool), typeof(ControlToolBar), new UIPropertyMetadata());

        /// <summary>
        /// The selected step number property
        /// </summary>
        public static readonly DependencyProperty SelectedStepNumberProperty =
            DependencyProperty.Register("SelectedStepNumber", typeof(int), typeof(ControlToolBar), new UIPropertyMetadata());

        /// <summary>
        /// The leds check box
        /// </summary>
        private CheckBox _ledsCheckBox;

        #endregion
        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether [are functional buttons visible].
        /// </summary>
        public bool AreFunctionalButtonsVisible
        {
            get
            {
                // The metadata was registered with no default, so the value starts as false and
                // this unboxing cast never meets null.
                return (bool)GetValue(AreFunctionalButtonsVisibleProperty);
            }

            set
            {
                // Bindings, styles and XAML set the value through the dependency property system
                // directly and skip this setter. Any logic placed here would not run for them, so
                // change handling belongs in a PropertyChangedCallback on the registration.
                SetValue(AreFunctionalButtonsVisibleProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the selected step number.
        /// </summary>
        /// <value>
        /// The selected step number.
        /// </value>
        public int SelectedStepNumber
        {
            get
            {
                // The value starts at 0 because the metadata gives no default. No validation or
                // coercion is registered, so any int, including a negative one, is stored
                // unchanged.
                return (int)GetValue(SelectedStepNumberProperty);
            }

            set
            {
                SetValue(SelectedStepNumberProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the zoom in command.
        /// </summary>
        /// <value>
        /// The zoom in command.
        /// </value>
        public ICommand ZoomInCommand
        {
            get
            {
                // The command is null until one is bound, because the metadata gives no default. A
                // button bound to a null command stays enabled but does nothing when clicked.
                return (ICommand)GetValue(ZoomInCommandProperty);
            }

            set
            {
                SetValue(ZoomInCommandProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the zoom out command.
        /// </summary>
        /// <value>
        /// The zoom out command.
        /// </value>
        public ICommand ZoomOutCommand
        {
            get
            {
                return (ICommand)GetValue(ZoomOutCommandProperty);
            }

            set
            {
                SetValue(ZoomOutCommandProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the zoom to fit command.
        /// </summary>
        /// <value>
        /// The zoom to fit command.
        /// </value>
        public ICommand ZoomToFitCommand
        {
            get
            {
                return (ICommand)GetValue(ZoomToFitCommandProperty);
            }

            set
            {
                SetValue(ZoomToFitCommandProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the save image command.
        /// </summary>
        /// <value>
        /// The save image command.
        /// </value>
        public ICommand SaveImageCommand
        {
            get
            {
                return (ICommand)GetValue(SaveImageCommandProperty);
            }

            set
            {
                SetValue(SaveImageCommandProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the next command.
        /// </summary>
        /// <value>
        /// The next command.
        /// </value>
        public ICommand NextCommand
        {
            get
            {
                return (ICommand)GetValue(NextCommandProperty);
            }

            set
            {
                SetValue(NextCommandProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the previous command.
        /// </summary>
        /// <value>
        /// The previous command.
        /// </value>
        public ICommand PreviousCommand
        {
            get
            {
                return (ICommand)GetValue(PreviousCommandProperty);
            }

            set
            {
                SetValue(PreviousCommandProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the add message field command.
        /// </summary>
        /// <value>
        /// The add message field command.
        /// </value>
        public ICommand AddMessageFieldCommand
        {
            get
            {
                return (ICommand)GetValue(AddMessageFieldCommandProperty);
            }

            set
            {
                SetValue(AddMessageFieldCommandProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is filmstrip visible.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is filmstrip visible; otherwise, <c>false</c>.
        /// </value>
        public bool IsFilmstripVisible
        {
            get
            {
                // The flag defaults to false, as do the other bool flags here, because their
                // metadata carries no default value.
                return (bool)GetValue(IsFilmstripVisibleProperty);
            }

            set
            {
                SetValue(IsFilmstripVisibleProperty, value);
            }
        }

        /// <summary>
        /// Is Serial Device property
        /// </summary>
        public bool IsSerialDevice
        {
            get
            {
                return (bool)GetValue(IsSerialDeviceProperty);
            }

            set
            {
                SetValue(IsSerialDeviceProperty, value);
            }
        }

        /// <summary>
        /// Is 1Ds property
        /// </summary>
        public bool Is1DDevice
        {
            get
            {
                return (bool)GetValue(Is1DDeviceProperty);
            }

            set
            {
                SetValue(Is1DDeviceProperty, value);
            }
        }

        #endregion

        #region Public events

        /// <summary>
        /// Property changed event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Functions.Public.Overrides

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // GetTemplateChild returns null when the template has no part named "ledsCheckBox",
            // and the cast lets that null through. A part with that name but of another type
            // throws InvalidCastException instead. The field is fetched again on every call
            // because applying a new template replaces the old parts.
            _ledsCheckBox = (CheckBox)GetTemplateChild("ledsCheckBox");
        }

        #endregion

        #region Functions.Private

        /// <summary>
        /// Raises the <see cref="ControlToolBar.PropertyChanged"/> event
        /// </summary>
        /// <param name="propertyName">
        /// Name of the changed property
        /// </param>
        private void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local so that a subscriber removing itself between the
            // null test and the call cannot cause a NullReferenceException.
            var handler = PropertyChanged;
            // PropertyChanged is null while nobody has subscribed, and raising is then skipped.
            if (handler != null)
            {
                // The sender is this control. The name is passed on as given, without any check
                // against the real property names.
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
