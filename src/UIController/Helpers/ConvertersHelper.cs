/*
 * Holds one step number on a lazily created shared instance and tells listeners through
 * INotifyPropertyChanged each time it is set or re-announced.
 */
using System.ComponentModel;

namespace UIController.Helpers
{
    public class ConvertersHelper : INotifyPropertyChanged
    {
        private int _stepNumber;
        public int StepNumber
        {
            get { return _stepNumber; }
            set
            {
                // The event fires even when the value is unchanged.
                _stepNumber = value;
                RaisePropertyChanged("StepNumber");
            }
        }
        public static ConvertersHelper Current
        {
            // Built on first access, then reused.
            get { return _instance ?? (_instance = new ConvertersHelper()); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Makes listeners re-read StepNumber without assigning it.
        /// </summary>
        public void RaiseStepNumber()
        {
            RaisePropertyChanged("StepNumber");
        }

        #region statics

        private static ConvertersHelper _instance = null;

        #endregion
    }
}
