/*
 * BrandManager keeps one lazily created shared instance that loads a brand assembly from the
 * application's base directory. It hands a languages manager to the brand's
 * IRequiresLanguagesManager implementation, then registers the UI controller's XML language
 * dictionaries with that same manager. BrandAssembly stays null until SetBrandAssembly has run.
 * Dictionaries are registered for five cultures in four groups: base, Models, Result and plugin
 * files.
 */
using System;
using System.IO;
using System.Reflection;
using Common.Interfaces;
using Utilities;
using System.Globalization;
using System.Windows;
using UIController.UIControllerManagers;
using Localization;

namespace UIController.UIControllerManagers
{
    public class BrandManager
    {
        #region Fields

        /// <summary>
        /// Backing field for Current, created on its first read and reused after that.
        /// </summary>
        private static BrandManager _instance;
        /// <summary>
        /// Assigned only as the last step of SetBrandAssembly, so it keeps its earlier value if any
        /// step before it throws.
        /// </summary>
        private string _brandAssemblyName;

        #endregion

        #region Methods

        /// <summary>
        /// The assembly path is the base directory joined to assemblyName with a backslash.
        /// Assembly.LoadFile needs an absolute path, so assemblyName must be a file name or a path
        /// relative to that directory.
        /// </summary>
        public void SetBrandAssembly(string assemblyName, Managers.LanguagesManager languagesManager)
        {
            this.BrandAssembly = Assembly.LoadFile(AppDomain.CurrentDomain.BaseDirectory + "\\" + assemblyName);
            var requiresLanguagesManager =
                ReflectionUtilities.ExtractTypeInstanceFromAssembly<IRequiresLanguagesManager>(this.BrandAssembly, this);
            // A brand with no implementation fails here, before any dictionary is registered.
            // BrandAssembly has already been set by this point.
            if (requiresLanguagesManager == null)
            {
                throw new InvalidOperationException("The brand assembly does not provide an IRequiresLanguagesManager implementation.");
            }
            requiresLanguagesManager.SetLanguagesManager(languagesManager);

            var executingAssembly = Assembly.GetExecutingAssembly();
            // CodeBase is a file URI. Taking its directory and wrapping it in a Uri again gives
            // the folder holding this assembly, which can differ from the application's base
            // directory used above.
            var codeBaseUri = new Uri(Path.GetDirectoryName(executingAssembly.GetName().CodeBase));

            // AbsolutePath escapes characters such as spaces, so a folder named "My App" appears
            // as "My%20App". Unescaping restores "My App" for the file paths below. The trailing
            // slash lets each relative resource path be appended directly.
            var localUri = Uri.UnescapeDataString(codeBaseUri.AbsolutePath) + '/';

            #region UIController Dictionaries

            // Each group below registers the same five cultures. Supporting another language means
            // adding one entry to each of the four groups, since every group has its own file per
            // culture.
            languagesManager.RegisterDictionary(CultureInfo.GetCultureInfo("en-US"),
                new XmlLanguageDictionary(localUri + "Resources/Languages/en-US.xml"));
            languagesManager.RegisterDictionary(CultureInfo.GetCultureInfo("it-IT"),
                new XmlLanguageDictionary(localUri + "Resources/Languages/it-IT.xml"));
            languagesManager.RegisterDictionary(CultureInfo.GetCultureInfo("zh-CHT"),
                new XmlLanguageDictionary(localUri + "Resources/Languages/zh-CHT.xml"));
            languagesManager.RegisterDictionary(CultureInfo.GetCultureInfo("de-DE"),
                new XmlLanguageDictionary(localUri + "Resources/Languages/de-DE.xml"));
            languagesManager.RegisterDictionary(CultureInfo.GetCultureInfo("ja-JP"),
                new XmlLanguageDictionary(localUri + "Resources/Languages/ja-JP.xml"));

            // The Models and Result groups add a second and third file for each culture that was
            // already registered above.
            languagesManager.RegisterDictionary(CultureInfo.GetCultureInfo("en-US"),
                new XmlLanguageDictionary(localUri + "Resources/Languages/en-US Models.xml"));
            languagesManager.RegisterDictionary(CultureInfo.GetCultureInfo("it-IT"),
                new XmlLanguageDictionary(localUri + "Resources/Languages/it-IT Models.xml"));
            languagesManager.RegisterDictionary(CultureInfo.GetCultureInfo("zh-CHT"),
                new XmlLanguageDictionary(localUri + "Resources/Languages/zh-CHT Models.xml"));
            languagesManager.RegisterDictionary(CultureInfo.GetCultureInfo("de-DE"),
                new XmlLanguageDictionary(localUri + "Resources/Languages/de-DE Models.xml"));
            languagesManager.RegisterDictionary(CultureInfo.GetCultureInfo("ja-JP"),
                new XmlLanguageDictionary(localUri + "Resources/Languages/ja-JP Models.xml"));

            languagesManager.RegisterDictionary(CultureInfo.GetCultureInfo("en-US"),
                new XmlLanguageDictionary(localUri + "Resources/Languages/en-US Result.xml"));
            languagesManager.RegisterDictionary(CultureInfo.GetCultureInfo("it-IT"),
                new XmlLanguageDictionary(localUri + "Resources/Languages/it-IT Result.xml"));
            languagesManager.RegisterDictionary(CultureInfo.GetCultureInfo("zh-CHT"),
                new XmlLanguageDictionary(localUri + "Resources/Languages/zh-CHT Result.xml"));
            languagesManager.RegisterDictionary(CultureInfo.GetCultureInfo("de-DE"),
                new XmlLanguageDictionary(localUri + "Resources/Languages/de-DE Result.xml"));
            languagesManager.RegisterDictionary(CultureInfo.GetCultureInfo("ja-JP"),
                new XmlLanguageDictionary(localUri + "Resources/Languages/ja-JP Result.xml"));

            #endregion UIController Dictionaries

            #region Plugin Dictionaries

            // Plugin dictionaries come from the PluginDictionaries subfolder under the same
            // Resources/Languages root.
            languagesManager.RegisterDictionary(CultureInfo.GetCultureInfo("en-US"),
                new XmlLanguageDictionary(localUri + "Resources/Languages/PluginDictionaries/en-US.xml"));
            languagesManager.RegisterDictionary(CultureInfo.GetCultureInfo("it-IT"),
                new XmlLanguageDictionary(localUri + "Resources/Languages/PluginDictionaries/it-IT.xml"));
            languagesManager.RegisterDictionary(CultureInfo.GetCultureInfo("zh-CHT"),
                new XmlLanguageDictionary(localUri + "Resources/Languages/PluginDictionaries/zh-CHT.xml"));
            languagesManager.RegisterDictionary(CultureInfo.GetCultureInfo("de-DE"),
                new XmlLanguageDictionary(localUri + "Resources/Languages/PluginDictionaries/de-DE.xml"));
            languagesManager.RegisterDictionary(CultureInfo.GetCultureInfo("ja-JP"),
                new XmlLanguageDictionary(localUri + "Resources/Languages/PluginDictionaries/ja-JP.xml"));

            #endregion Plugin Dictionaries

            _brandAssemblyName = assemblyName;
        }

        #endregion Methods

        #region Properties

        public static BrandManager Current
        {
            // The first read creates the instance, and every later read returns that same object.
            get { return _instance ?? (_instance = new BrandManager()); }
        }

        /// <summary>
        /// The loaded brand assembly, set by SetBrandAssembly before the brand receives the
        /// languages manager.
        /// </summary>
        public Assembly BrandAssembly { get; private set; }

        #endregion Properties
    }
}
