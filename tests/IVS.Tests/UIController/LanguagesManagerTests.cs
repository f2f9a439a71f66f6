/*
 * Checks the lookup order of LanguagesManager.Translate, the change notifications raised by
 * SetCurrentLanguage, and that a dictionary built over a file that does not exist has no entries.
 * The dictionaries are built from XML strings held in memory.
 */
using System.Globalization;
using System.IO;
using System.Text;
using Localization;
using Managers;
using Xunit;

namespace IVS.Tests.UIController
{
    /// <summary>
    /// The translation of the texts of the user interface (the main window and every view): the dictionaries
    /// BrandManager registers per culture, read by XmlLanguageDictionary, and LanguagesManager's
    /// fall backs.
    /// </summary>
    public class LanguagesManagerTests
    {
        private static XmlLanguageDictionary Dictionary(string xml)
        {
            return new XmlLanguageDictionary(new MemoryStream(Encoding.UTF8.GetBytes(xml)));
        }

        private static LanguagesManager ItalianManager()
        {
            var manager = new LanguagesManager(CultureInfo.GetCultureInfo("it-IT"));
            // The English dictionary has both ids and a ToolTip, while the Italian one has only
            // the File text, so every other lookup has to fall back.
            manager.RegisterDictionary(CultureInfo.GetCultureInfo("en-US"), Dictionary(
                "<Dictionary Culture=\"en-US\"><Value Id=\"MainMenu.File\" Text=\"File\" ToolTip=\"Jobs\" />" +
                "<Value Id=\"MainMenu.Help\" Text=\"Help\" /></Dictionary>"));
            manager.RegisterDictionary(CultureInfo.GetCultureInfo("it-IT"), Dictionary(
                "<Dictionary Culture=\"it-IT\"><Value Id=\"MainMenu.File\" Text=\"Archivio\" /></Dictionary>"));
            return manager;
        }

        [Fact]
        public void Translate_UsesTheCurrentCulture_ThenEnglish_ThenTheDefault_ThenTheUid()
        {
            LanguagesManager manager = ItalianManager();

            // Traced: File is found in Italian; Help falls back to English; the File ToolTip
            // exists only in English; the missing id returns the given default "", or, with no
            // default, the id itself.
            Assert.Equal("Archivio", manager.Translate("MainMenu.File"));
            Assert.Equal("Help", manager.Translate("MainMenu.Help", "Text"));
            Assert.Equal("Jobs", manager.Translate("MainMenu.File", "ToolTip"));
            Assert.Equal("", manager.Translate("PopupMessage.Missing", "Text", ""));
            Assert.Equal("PopupMessage.Missing", manager.Translate("PopupMessage.Missing"));
        }

        [Fact]
        public void SetCurrentLanguage_SwitchesTheTextsAndTellsTheBoundViews()
        {
            LanguagesManager manager = ItalianManager();
            var changed = new System.Collections.Generic.List<string>();
            // Records the name of each property change so the test can check that bound views are
            // told about the new dictionary and culture.
            manager.CurrentLanguageContext.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            manager.SetCurrentLanguage(CultureInfo.GetCultureInfo("en-US"));

            Assert.Equal("File", manager.Translate("MainMenu.File"));
            Assert.Equal("en-US", manager.CurrentLanguageContext.Culture.Name);
            Assert.Contains("Dictionary", changed);
            Assert.Contains("Culture", changed);
        }

        [Fact]
        public void XmlLanguageDictionary_OfAMissingFile_IsEmpty_SoTheEnglishTextsAreShown()
        {
            var manager = new LanguagesManager(CultureInfo.GetCultureInfo("de-DE"));
            // No file exists at this path, and the dictionary is still built without error; the
            // German lookup then misses and the English entry answers.
            manager.RegisterDictionary(CultureInfo.GetCultureInfo("de-DE"), new XmlLanguageDictionary(Path.Combine(Path.GetTempPath(), "no-such-dictionary.xml")));
            manager.RegisterDictionary(CultureInfo.GetCultureInfo("en-US"), Dictionary("<Dictionary><Value Id=\"MainMenu.Help\" Text=\"Help\" /></Dictionary>"));

            Assert.Equal("Help", manager.Translate("MainMenu.Help"));
        }
    }
}
