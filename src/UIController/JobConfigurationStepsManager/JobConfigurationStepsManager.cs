/*
 * Keeps one shared record of the job configuration steps document and of the selected step and
 * sub-step, so services and view models can read it and listen for changes. On first access
 * through Current, the single instance loads the steps info already held by the synchronization
 * manager and subscribes for later updates, unwrapping each update into StepsXmlDocument.
 * Selection calls first pass the new value to JobConfigurationStepsService when one has been
 * assigned, then notify listeners through the events. StepsXmlDocumentChanged and
 * SelectedStepChanged keep their handlers through the EventsObject base, while
 * SelectedStepSubitemChanged is a plain field-backed event.
 */
using SharpObservation;
using System;
using System.Xml.Schema;

namespace UIController.JobConfigurationStepsManager
{
    /// <summary>
    /// Manager for changing job configuration steps, for services and viewmodels which need to use job configuration steps information.
    /// </summary>
    public sealed class JobConfigurationStepsManager : EventsObject , IJobConfigurationStepsManager
    {
        private readonly EventKey<StepsXmlDocumentChangedEventHandler> _stepsXmlDocumentChanged = new EventKey<StepsXmlDocumentChangedEventHandler>();
        private readonly EventKey<IntEventHandler> _selectedStepChanged = new EventKey<IntEventHandler>();

        private XmlSchemaAppInfo _stepsXmlDocument;
        private IJobConfigurationStepsService _jobConfigurationStepsService;
        private static JobConfigurationStepsManager _instance;
        private int _selectedStepSubitemNumber;

        private JobConfigurationStepsManager()
        {
            // Loads any steps info that arrived before this instance was created, so
            // StepsXmlDocument is filled without waiting for the next change.
            if(UIController.Base.WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.CurrentStepsInfo != null)
            {
                onCurrentStepsInfoChanged(
                    UIController.Base.WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.CurrentStepsInfo);
            }

            UIController.Base.WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.CurrentStepsInfoChanged += onCurrentStepsInfoChanged;
        }

        public delegate void StepsXmlDocumentChangedEventHandler(XmlSchemaAppInfo stepsXmlDocument);

        public event StepsXmlDocumentChangedEventHandler StepsXmlDocumentChanged
        {
            add { AddHandler(_stepsXmlDocumentChanged, value); }
            remove { RemoveHandler(_stepsXmlDocumentChanged, value); }
        }

        public delegate void IntEventHandler(int step);

        public event IntEventHandler SelectedStepChanged
        {
            add { AddHandler(_selectedStepChanged, value); }
            remove { RemoveHandler(_selectedStepChanged, value); }
        }

        public event EventHandler SelectedStepSubitemChanged;

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        public static JobConfigurationStepsManager Current
        {
            // The instance is created lazily on first read, and the constructor runs at that
            // point, so the synchronization manager must already be reachable through
            // WindowManager.
            get { return _instance ?? (_instance = new JobConfigurationStepsManager()); }
        }
        
        public string SelectedStepSubitemName
        {
            get;
            private set;
        }

        public int SelectedStepSubitemNumber
        {
            get { return _selectedStepSubitemNumber; }
            private set { _selectedStepSubitemNumber = value; }
        }

        public XmlSchemaAppInfo StepsXmlDocument
        {
            get {return _stepsXmlDocument;}
            private set
            {
                // The comparison is by reference, so assigning the same object again raises no
                // event, while a different object with equal content still does.
                if (_stepsXmlDocument == value)
                    return;
                _stepsXmlDocument = value;

                RaiseEvent(_stepsXmlDocumentChanged, e => e.Invoke(_stepsXmlDocument));
            }
        }

        public IJobConfigurationStepsService JobConfigurationStepsService
        {
            get { return _jobConfigurationStepsService; }
            internal set { _jobConfigurationStepsService = value; }
        }

        /// <summary>
        /// There is no check against the current step, so selecting the same index again still
        /// notifies the service and raises SelectedStepChanged.
        /// </summary>
        public void SetSelectedStep(int stepIndex)
        {
            if(JobConfigurationStepsService != null)
            {
                JobConfigurationStepsService.OnSelectedStepChanged(stepIndex);
            }

            RaiseEvent(_selectedStepChanged, e => e.Invoke(stepIndex));
        }

        public void SetSelectedSubStep(string name, int buttonNumber)
        {
            // Both properties are set before the event is raised, so handlers that read
            // SelectedStepSubitemName or SelectedStepSubitemNumber see the new values.
            SelectedStepSubitemName = name;
            SelectedStepSubitemNumber = buttonNumber;
            if(SelectedStepSubitemChanged != null)
                SelectedStepSubitemChanged(this, EventArgs.Empty);
            if(JobConfigurationStepsService != null)
            {
                JobConfigurationStepsService.OnSelectedStepSubItemChanged(name);
            }
        }

        private void onCurrentStepsInfoChanged(XmlSchemaAnnotation stepsInfo)
        {
            // Only the first annotation item is used, and it needs at least one item; if that item
            // is not an XmlSchemaAppInfo, the as cast gives null and StepsXmlDocument is cleared.
            if(stepsInfo != null)
                StepsXmlDocument = stepsInfo.Items[0] as XmlSchemaAppInfo;
            else
            {
                StepsXmlDocument = null;
            }
        }
    }
}
