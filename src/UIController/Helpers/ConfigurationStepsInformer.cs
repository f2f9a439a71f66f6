namespace UIController.Helpers
{
    /// <summary>
    /// К информации о шагах конфигурации осуществляет доступ  RoundSettingsViewModel для выбора конкретного шага из рабочего стола настроек уровня контроля.
    /// </summary>
    internal sealed class ConfigurationStepsInformer : NotifyPropertyChangedBase
    {
        private const int INCORRECT_STEP_VALUE = 100;
        private int _currentStep;
        private string _currentStepSubItem;

        /// <summary>
        /// Событие внутреннего выбора подшага(типа центровочные изделия)
        /// </summary>
        public event System.EventHandler SelectedStepSubItemChanged;


        /// <summary>
        /// The single shared instance is created once, before first use of the class.
        /// </summary>
        static ConfigurationStepsInformer()
        {
            Instance = new ConfigurationStepsInformer();
        }


        /// <summary>
        /// Получение экземпляра класса
        /// </summary>
        public static ConfigurationStepsInformer Instance { get; private set; }

        /// <summary>
        /// Текущий шаг в процессе настройки
        /// </summary>
        public int CurrentStep { get { return this._currentStep; }

            set
            {
                // Assigning the value already held raises nothing.
                if (this._currentStep != value)
                {
                    // A value of INCORRECT_STEP_VALUE is never stored, so the previous step is
                    // kept, but the notification below still fires so bound views re-read the
                    // unchanged step.
                    if (value != INCORRECT_STEP_VALUE) {
                         this._currentStep = value;
                    }
                   
                    this.RaisePropertyChanged("CurrentStep");
                }
            }
        }

        public string CurrentStepSubItem { get { return this._currentStepSubItem; }

            set
            {
                // Uses string equality, so an equal string in a new instance does not raise the
                // event; setting null after a value does.
                if (this._currentStepSubItem != value)
                {
                    this._currentStepSubItem = value;

                    // Only this event signals a sub-item change; no property-change notification
                    // is raised for CurrentStepSubItem.
                    if (this.SelectedStepSubItemChanged != null)
                    {
                        this.SelectedStepSubItemChanged(this, System.EventArgs.Empty);
                    }
                }
            }
        }
    }
}
