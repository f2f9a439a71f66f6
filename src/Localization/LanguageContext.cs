using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Common.Interfaces;

namespace Localization
{
    /// <summary>
    /// The current language: its culture and its dictionaries. Views bind to Dictionary (so their
    /// texts are translated again when the language changes) and to Culture.
    /// </summary>
    public class LanguageContext : INotifyPropertyChanged
    {
        private CultureInfo _culture;
        private IList<ILanguageDictionary> _dictionary;

        public LanguageContext(CultureInfo culture, IList<ILanguageDictionary> dictionary)
        {
            _culture = culture;
            _dictionary = dictionary;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public CultureInfo Culture
        {
            get { return _culture; }
            set
            {
                _culture = value;
                raisePropertyChanged("Culture");
            }
        }

        /// <summary>
        /// The dictionaries of the current culture, in registration order. Settable because views
        /// bind to it two way.
        /// </summary>
        public IList<ILanguageDictionary> Dictionary
        {
            get { return _dictionary; }
            set
            {
                _dictionary = value;
                raisePropertyChanged("Dictionary");
            }
        }

        private void raisePropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
