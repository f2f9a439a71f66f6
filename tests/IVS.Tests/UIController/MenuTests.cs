using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using System.Xml.Linq;
using Localization;
using Managers;
using Xunit;

namespace IVS.Tests.UIController
{
    /// <summary>
    /// The menu and toolbar of the brand assembly as MainMenuViewModel and ToolBarViewModel read
    /// them: every command names a command class of UIController that they can create (with the
    /// device when its constructor takes one), and every translatable text is in the shipped
    /// English dictionary.
    /// </summary>
    public class MenuTests
    {
        /// <summary>
        /// A file of the repository, found from where this test source was compiled.
        /// </summary>
        private static string RepoFile(string relativePath, [CallerFilePath] string sourceFile = "")
        {
            var folder = new DirectoryInfo(Path.GetDirectoryName(sourceFile));
            while (folder != null && !File.Exists(Path.Combine(folder.FullName, relativePath)))
            {
                folder = folder.Parent;
            }
            Assert.NotNull(folder);
            return Path.Combine(folder.FullName, relativePath);
        }

        [Theory]
        [InlineData("VelraraTheme/Menu/IVS_UI_Menu.xml")]
        [InlineData("VelraraTheme/Menu/IVS_UI_MenuDebug.xml")]
        public void MenuXml_EveryCommandIsACommandClassOfTheCore_AndEveryTextIsTranslated(string menuFile)
        {
            XDocument menu = XDocument.Load(RepoFile(menuFile));
            var languages = new LanguagesManager(CultureInfo.GetCultureInfo("en-US"));
            languages.RegisterDictionary(CultureInfo.GetCultureInfo("en-US"),
                new XmlLanguageDictionary(RepoFile("src/UIController/Resources/Languages/en-US.xml")));
            var core = typeof(global::UIController.UIControllerComponent).Assembly;

            var items = menu.Descendants().Where(e => e.Name == "menuItem" || e.Name == "toolbarItem").ToList();
            Assert.NotEmpty(items);
            foreach (var item in items)
            {
                var command = (string)item.Attribute("command");
                if (command != null)
                {
                    // MainMenuViewModel: Type.GetType, then the device as only argument when the
                    // first constructor has parameters.
                    Type type = Type.GetType(command) ?? core.GetType(command);
                    Assert.True(type != null, command);
                    Assert.True(typeof(ICommand).IsAssignableFrom(type), command);
                    var parameters = type.GetConstructors().First().GetParameters();
                    Assert.True(parameters.Length == 0 || (parameters.Length == 1 && parameters[0].ParameterType == typeof(Common.Interfaces.Device.IIVSDevice)), command);
                }
                else
                {
                    Assert.True(item.Elements().Any() || (string)item.Attribute("defaultHeader") == "Change User" || item.Name == "toolbarItem", (string)item.Attribute("header"));
                }

                foreach (var uid in new[] { (string)item.Attribute("header"), (string)item.Attribute("tooltip") }.Where(u => u != null))
                {
                    Assert.NotEqual(uid, languages.Translate(uid));
                }
            }
        }
    }
}
