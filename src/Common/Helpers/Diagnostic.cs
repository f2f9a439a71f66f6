namespace Common.Helpers
{
    using BaseInterfaces;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using DomainObjects.Helpers;
    using UIController.Helpers;
    using System.Windows;
    using Common.Interfaces.Statistics;
    using Common.Interfaces.DomainObjects;

    /// <summary>
    ///this class keeps all instances of diagnotic messages
    /// </summary>
    public class Diagnostic : NotifyPropertyChangedBase, IDiagnostic, IStatisticsDiagnosticsItem, IDiagnosticEntryContainer
    {
        /// <summary>
        /// Construct a new diagnostic 
        /// </summary>
        /// <param name="key">the diagnostic key</param>
        /// <param name="value">the diagnotic message</param>
        public Diagnostic(int key, string value)
        {
            AlarmCode = key;
            TranslationIdDescription = value;
            // Starts empty so binding code can add slaves without a null check.
            SlavesInfo = new ObservableCollection<object>();
        }

        /// <summary>
        /// Diagnotic message
        /// </summary>
        public string TranslationIdDescription { get; private set; }

        /// <summary>
        /// Diagnostic key
        /// </summary>
        public int AlarmCode { get; private set; }

        /// <summary>
        /// Gettor and Settor for Visibility state for the Diagnostic item.
        /// Applicable for ViewSourceCollections only.
        /// </summary>
        public Visibility VisibilityState { get { return _visibilityState; }
            // Raises change notification on every set, even when the value does not change.
            set { _visibilityState = value; RaisePropertyChanged("VisibilityState");
            }
        }


        Visibility _visibilityState;
        IDiagnosticEntryType _item;
      public IDiagnosticEntryType Item 
       {
           get { return _item; }
           set { _item = value; RaisePropertyChanged("Item"); }
        }
    
        /// <summary>
        /// Gets or sets a list of serial masters and serial slaves in a serial port dead node.
        /// </summary>
        public IList<object> SlavesInfo { get; set; }
    }
}
