/*
 * Tests SettingsManager over an ApplicationSettingsBase whose provider keeps every value in a
 * static dictionary instead of a user configuration file. TestSettings declares three user-scoped
 * settings with string defaults. The provider returns those defaults until Saved holds a value and
 * stores whatever it is asked to save. The test builds a manager with a diagnostics log in a
 * temporary folder, which Dispose deletes.
 */
using System;
using System.Configuration;
using System.IO;
using ApplicationConfiguration;
using ApplicationDiagnostics;
using Xunit;

namespace IVS.Tests.UIController
{
    /// <summary>
    /// The application settings as SettingsManager reads and writes them by KnownProperties name
    /// (settings popup, last folders, language, log level).
    /// </summary>
    public class SettingsManagerTests : IDisposable
    {
        /// <summary>
        /// A new GUID-named folder for each test instance, so runs never share log files; the "N"
        /// format gives 32 hex digits without hyphens.
        /// </summary>
        private readonly string _logFolder = Path.Combine(Path.GetTempPath(), "ivs-settings-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Keeps the saved settings in memory, so the test writes no user configuration file.
        /// </summary>
        public sealed class MemorySettingsProvider : SettingsProvider
        {
            /// <summary>
            /// Static, so it is shared by every instance in the process, and the test can read it
            /// directly to see what reached the provider.
            /// </summary>
            public static readonly System.Collections.Generic.Dictionary<string, object> Saved = new System.Collections.Generic.Dictionary<string, object>();

            public override string ApplicationName { get; set; }

            public override void Initialize(string name, System.Collections.Specialized.NameValueCollection config)
            {
                // Registers under a fixed name and ignores the name passed in.
                base.Initialize("MemorySettingsProvider", config);
            }

            public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
            {
                var values = new SettingsPropertyValueCollection();
                foreach (SettingsProperty property in collection)
                {
                    var value = new SettingsPropertyValue(property);
                    object saved;
                    // A setting never saved keeps its PropertyValue unset, so
                    // SettingsPropertyValue falls back to the DefaultSettingValue string, for
                    // example "en-US" for CurrentCulture.
                    if (Saved.TryGetValue(property.Name, out saved))
                    {
                        value.PropertyValue = saved;
                    }
                    values.Add(value);
                }
                return values;
            }

            public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
            {
                foreach (SettingsPropertyValue value in collection)
                {
                    // Overwrites by name, so saving the same setting twice keeps only the last
                    // value.
                    Saved[value.Name] = value.PropertyValue;
                }
            }
        }

        /// <summary>
        /// The settings the test runs with: already upgraded, so no earlier settings are looked for.
        /// </summary>
        [SettingsProvider(typeof(MemorySettingsProvider))]
        private sealed class TestSettings : ApplicationSettingsBase
        {
            /// <summary>
            /// Defaults are strings converted to the property type, so "True" becomes bool true.
            /// </summary>
            [UserScopedSetting, DefaultSettingValue("True")]
            public bool Upgraded { get { return (bool)this["Upgraded"]; } set { this["Upgraded"] = value; } }

            [UserScopedSetting, DefaultSettingValue("en-US")]
            public string CurrentCulture { get { return (string)this["CurrentCulture"]; } set { this["CurrentCulture"] = value; } }

            [UserScopedSetting, DefaultSettingValue("")]
            public string SaveJobToPcPath { get { return (string)this["SaveJobToPcPath"]; } set { this["SaveJobToPcPath"] = value; } }
        }

        public void Dispose()
        {
            // The folder exists only if Diagnostics created it; the recursive delete also removes
            // any log files inside.
            if (Directory.Exists(_logFolder))
            {
                Directory.Delete(_logFolder, true);
            }
        }

        [Fact]
        public void SetValue_IsReadBackByGetValue_AndUpgradedCannotBeSetByCallers()
        {
            var settings = new TestSettings();
            var manager = new SettingsManager(settings, "packages", "IVS_UI.exe", new Diagnostics(_logFolder));

            Assert.Equal("en-US", manager.GetValue(SettingsManager.KnownProperties.CurrentCulture));
            manager.SetValue(SettingsManager.KnownProperties.SaveJobToPcPath, "C:\\jobs");

            Assert.Equal("C:\\jobs", manager.GetValue(SettingsManager.KnownProperties.SaveJobToPcPath));
            // The same value is seen through the typed property and, on the next line, in the
            // provider's store.
            Assert.Equal("C:\\jobs", settings.SaveJobToPcPath);
            Assert.Equal("C:\\jobs", MemorySettingsProvider.Saved["SaveJobToPcPath"]);
            // Upgraded is a known property, yet SetValue refuses it with NotImplementedException.
            Assert.Throws<NotImplementedException>(() => manager.SetValue(SettingsManager.KnownProperties.Upgraded, false));
        }
    }
}
