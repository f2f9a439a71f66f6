/*
 * Pairs an integer key with a translation id and holds a WPF Visibility that notifies bindings
 * when it is set.
 */
using System.Windows;
using Common.Helpers;
using DomainObjects.Helpers;
using UIController.Helpers;
using Common.Interfaces.Statistics;
using BaseInterfaces;

namespace Common.Helpers
{
    public class Statistic : NotifyPropertyChangedBase, IVariableVisibilityItem, IStatistic
    {
        public Statistic(int key, string value)
        {
            Key = key;
            TranslationId = value;
        }


        public string TranslationId { get; private set; }
        public int Key { get; private set; }

        private Visibility _visibilityState;

        public Visibility VisibilityState
        {
            get
            {
                return _visibilityState;
            }
            set
            {
                _visibilityState = value;
                // Raised on every set, even when the value is unchanged; Key and TranslationId
                // only change in the constructor, so they raise nothing.
                RaisePropertyChanged("VisibilityState");
            }
        }
    }
}
