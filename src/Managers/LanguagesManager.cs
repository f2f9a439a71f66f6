using System.Collections.Generic;
using System.Globalization;
using Common.Interfaces;
using Localization;

namespace Managers
{
    /// <summary>
    /// Holds the language dictionaries of each culture and translates uids into the current
    /// language. A uid missing there is looked up in the default culture (en-US), then the given
    /// default value is returned, and without one the uid itself.
    /// </summary>
    public class LanguagesManager
    {
        private const string DEFAULT_CULTURE_NAME = "en-US";
        private const string DEFAULT_PROPERTY = "Text";

        private readonly Dictionary<string, List<ILanguageDictionary>> _dictionaries = new Dictionary<string, List<ILanguageDictionary>>();

        public LanguagesManager(CultureInfo currentCulture)
        {
            CurrentLanguageContext = new LanguageContext(currentCulture, getDictionaries(currentCulture.Name));
        }

        /// <summary>
        /// The current language, which views bind to.
        /// </summary>
        public LanguageContext CurrentLanguageContext { get; private set; }

        /// <summary>
        /// Adds a dictionary to the culture. Later dictionaries are searched after earlier ones.
        /// </summary>
        public void RegisterDictionary(CultureInfo culture, ILanguageDictionary dictionary)
        {
            getDictionaries(culture.Name).Add(dictionary);
            if (culture.Name == CurrentLanguageContext.Culture.Name)
            {
                // Bindings on Dictionary translate again with the new entries.
                CurrentLanguageContext.Dictionary = getDictionaries(culture.Name);
            }
        }

        /// <summary>
        /// Makes the culture the current language; every view bound to the context is translated
        /// again.
        /// </summary>
        public void SetCurrentLanguage(CultureInfo culture)
        {
            CurrentLanguageContext.Culture = culture;
            CurrentLanguageContext.Dictionary = getDictionaries(culture.Name);
        }

        public string Translate(string uid, string property = DEFAULT_PROPERTY, string defaultValue = null)
        {
            string value;
            if (tryTranslate(CurrentLanguageContext.Culture.Name, uid, property, out value)
                || tryTranslate(DEFAULT_CULTURE_NAME, uid, property, out value))
            {
                return value;
            }
            return defaultValue ?? uid;
        }

        private bool tryTranslate(string cultureName, string uid, string property, out string value)
        {
            value = null;
            List<ILanguageDictionary> dictionaries;
            if (!_dictionaries.TryGetValue(cultureName, out dictionaries))
            {
                return false;
            }
            foreach (var dictionary in dictionaries)
            {
                if (dictionary.TryGetValue(uid, property ?? DEFAULT_PROPERTY, out value))
                {
                    return true;
                }
            }
            return false;
        }

        private List<ILanguageDictionary> getDictionaries(string cultureName)
        {
            List<ILanguageDictionary> dictionaries;
            if (!_dictionaries.TryGetValue(cultureName, out dictionaries))
            {
                dictionaries = new List<ILanguageDictionary>();
                _dictionaries.Add(cultureName, dictionaries);
            }
            return dictionaries;
        }
    }
}
