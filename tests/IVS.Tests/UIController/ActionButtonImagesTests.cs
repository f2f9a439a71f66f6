using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using UIController.JobContent.ActionButtons;
using Xunit;

namespace IVS.Tests.UIController
{
    /// <summary>
    /// The configuration steps' action buttons read their images and their style by key from the
    /// application resources, which App.xaml fills from the brand theme.
    /// </summary>
    public class ActionButtonImagesTests
    {
        [Fact]
        public void EveryImageAnActionButtonNames_AndTheButtonStyle_ShipInTheTheme()
        {
            XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";
            var themeFile = Path.Combine(Path.GetDirectoryName(SourceFile()), "../../../VelraraTheme/Themes/Theme.xaml");
            var keys = XDocument.Load(themeFile).Root.Elements().Select(e => (string)e.Attribute(x + "Key")).ToList();

            // The image keys are the buttons' constants: ENABLED_IMAGE, DISABLED_IMAGE,
            // IMAGE_RESOURCE_NAME, SELECTED, UNSELECTED, DISABLED.
            var named = typeof(ActionButtonBase).Assembly.GetTypes()
                .Where(t => t.Namespace == typeof(ActionButtonBase).Namespace)
                .SelectMany(t => t.GetFields(BindingFlags.NonPublic | BindingFlags.Static))
                .Where(f => f.IsLiteral && (f.Name.Contains("IMAGE") || f.Name.EndsWith("SELECTED") || f.Name == "DISABLED"))
                .Select(f => (string)f.GetRawConstantValue())
                .ToList();

            Assert.True(named.Count > 40);
            Assert.Empty(named.Where(k => !keys.Contains(k)));
            Assert.Contains("ToolbarButtonStyle", keys);
        }

        private static string SourceFile([CallerFilePath] string path = "")
        {
            return path;
        }
    }
}
