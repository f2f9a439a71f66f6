/*
 * Registers the shipped language files from the Resources/Languages folder beside the UIController
 * assembly, switches to each culture in turn, and checks the translation of MainMenu.Options in
 * each.
 */
using System.Globalization;
using System.IO;
using Localization;
using Managers;
using Xunit;

namespace IVS.Tests.UIController
{
    /// <summary>
    /// Options > Language: the program's LanguagesManager with the shipped dictionaries registered
    /// as BrandManager registers them (beside UIController.dll), switched as ChangeLanguageCommand
    /// switches it.
    /// </summary>
    public class LanguageSwitchTests
    {
        /// <summary>
        /// Each row pairs a culture name, which is also the dictionary file's name, with the
        /// expected menu text; en-US comes last, so the test ends on the starting culture.
        /// </summary>
        private static readonly string[][] OPTIONS_MENU =
        {
            new[] { "it-IT", "Opzioni" },
            new[] { "de-DE", "Optionen" },
            new[] { "ja-JP", "オプション" },
            new[] { "zh-CHT", "選項" },
            new[] { "en-US", "Options" },
        };

        [Fact]
        public void AfterSwitchingToEachLanguage_TheMenuIsInThatLanguage()
        {
            string folder = Path.Combine(Path.GetDirectoryName(typeof(global::UIController.UIControllerComponent).Assembly.Location), "Resources", "Languages");
            var languages = new LanguagesManager(CultureInfo.GetCultureInfo("en-US"));
            foreach (var language in OPTIONS_MENU)
            {
                // All dictionaries are registered before any switch, so each switch only selects a
                // dictionary that is already loaded.
                languages.RegisterDictionary(CultureInfo.GetCultureInfo(language[0]), new XmlLanguageDictionary(Path.Combine(folder, language[0] + ".xml")));
            }

            foreach (var language in OPTIONS_MENU)
            {
                languages.SetCurrentLanguage(CultureInfo.GetCultureInfo(language[0]));

                Assert.Equal(language[1], languages.Translate("MainMenu.Options"));
            }
        }
    }
}
