/*
 * Holds the bindable state of one sub-item button in the job configuration step navigator: header
 * text, help, enabled flags, selection, id, command and a tag. The owner supplies a callback at
 * construction. StepSubItemExecuted reads the tag as a StepSubItemSelectionChangedEventArgs,
 * reports the run to the owner through that callback, and then tells the
 * JobConfigurationStepsManager singleton which sub-step was chosen.
 */
using System.Windows.Media;
using GalaSoft.MvvmLight.CommandWpf;

namespace UIController.ViewModels.JobConfigurationMode.UserControls
{
    public class StepSubItemModel : GalaSoft.MvvmLight.ViewModelBase
    {
        #region Constants

        private const string ContentPropertyName = "Content";
        private const string HelpPropertyName = "Help";
        private const string BackgroundPropertyName = "Background";
        private const string TagPropertyName = "Tag";
        private const string CommandPropertyName = "Command";
        private const string IsSelectedPropertyName = "IsSelected";
        private const string IsEnabledPropertyName = "IsEnabled";
        private const string IsEnabledForSlavesPropertyName = "IsEnabledForSlaves";

        #endregion

        #region Members

        /// <summary>
        /// Callback into the owning view model, fixed at construction; JcmExpanderViewModel binds
        /// it to its StepSubItemExecution.
        /// </summary>
        private readonly JcmExpanderViewModel.StepSubItemExecutionDelegate _stepSubItemExecution;

        private string _content;
        private SolidColorBrush _background;
        private object _tag;
        private RelayCommand _command;
        private bool _isSelected;
        private bool _isEnabled;
        private bool _isEnabledForSlaves;
        private int _id;
        private string _help;

        #endregion

        #region Properties

        /// <summary>
        /// Id, IsEnabled and IsEnabledForSlaves raise PropertyChanged on every assignment, even for
        /// an unchanged value, unlike the other setters here.
        /// </summary>
        public int Id
        {
            get { return _id; }
            set
            {
                _id = value;
                RaisePropertyChanged("Id");
            }
        }

        public RelayCommand Command
        {
            get { return _command; }
            set
            {
                if (_command == value)
                {
                    return;
                }

                _command = value;
                RaisePropertyChanged(CommandPropertyName);
            }
        }

        public string Content
        {
            get { return _content; }
            set
            {
                if (_content == value)
                {
                    return;
                }

                _content = value;
                RaisePropertyChanged(ContentPropertyName);
            }
        }

        public string Help
        {
            get { return _help; }
            set
            {
                if (_help == value)
                {
                    return;
                }

                _help = value;
                RaisePropertyChanged(HelpPropertyName);
            }
        }

        public SolidColorBrush Background
        {
            get { return _background; }
            set
            {
                if (_background == value)
                {
                    return;
                }
                _background = value;
                RaisePropertyChanged(BackgroundPropertyName);
            }
        }

        /// <summary>
        /// Changing this only notifies bindings; it does not run the item, which happens through
        /// Command or StepSubItemExecuted.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected == value)
                {
                    return;
                }

                _isSelected = value;
                RaisePropertyChanged(IsSelectedPropertyName);
            }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                _isEnabled = value;
                RaisePropertyChanged(IsEnabledPropertyName);
            }
        }

        public bool IsEnabledForSlaves
        {
            get { return _isEnabledForSlaves; }
            set
            {
                _isEnabledForSlaves = value;
                RaisePropertyChanged(IsEnabledForSlavesPropertyName);
            }
        }

        /// <summary>
        /// Expected to hold a StepSubItemSelectionChangedEventArgs; StepSubItemExecuted casts it,
        /// so any other type or null makes that call fail.
        /// </summary>
        public object Tag
        {
            get { return _tag; }
            set
            {
                if (_tag == value)
                {
                    return;
                }

                _tag = value;
                RaisePropertyChanged(TagPropertyName);
            }
        }

        #endregion

        public StepSubItemModel(JcmExpanderViewModel.StepSubItemExecutionDelegate stepSubItemExecution)
        {
            _stepSubItemExecution = stepSubItemExecution;
        }

        /// <summary>
        /// The owner is called first, so its step selection and StepButtonSelectionChanged happen
        /// before the manager's SetSelectedSubStep. The owner receives the current Content as the
        /// name, while the manager receives tag.ButtonName; both are set from stepHeader at load,
        /// but they are separate values.
        /// </summary>
        public void StepSubItemExecuted()
        {
            var tag = (StepSubItemSelectionChangedEventArgs)Tag;
            _stepSubItemExecution(tag, Content, tag.ButtonNumber);

            UIController.JobConfigurationStepsManager.JobConfigurationStepsManager.Current.SetSelectedSubStep(tag.ButtonName, tag.ButtonNumber);
        }

    }
}
