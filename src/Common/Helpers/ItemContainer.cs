using System.ComponentModel;

namespace Common.Helpers
{
    /// <summary>
    /// Placeholder kept in a bound list whose content is replaced in place, so a view updates the
    /// row instead of rebuilding the list.
    /// </summary>
    public class ItemContainer : INotifyPropertyChanged
    {
        private object _item;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The object shown in this row; null leaves the row empty.
        /// </summary>
        public object Item
        {
            get
            {
                return _item;
            }
            set
            {
                _item = value;
                PropertyChangedEventHandler handler = PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs("Item"));
                }
            }
        }
    }
}
