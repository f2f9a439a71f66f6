using System;
using System.Globalization;
using System.IO;
using ApplicationConfiguration;
using ApplicationDiagnostics;
using Managers;
using UIController;
using Xunit;

namespace IVS.Tests.Program
{
    /// <summary>
    /// The program's start as WindowManager joins it: VersionManager, Diagnostics, SettingsManager
    /// over the program's own IVS_UI.Settings, LanguagesManager, then UIControllerComponent with the
    /// managers. Under Mono the settings provider empties every value on Upgrade() when no earlier
    /// version exists, so the settings start upgraded, as at a second start.
    /// </summary>
    [Collection("DeviceStandIn")]
    public class StartTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "ivs-start-" + Guid.NewGuid().ToString("N"));
        private readonly IVS_UI.Settings _settings = IVS_UI.Settings.Default;
        private readonly string _exeName = typeof(IVS_UI.Settings).Assembly.GetName().Name;

        public StartTests()
        {
            _settings.Upgraded = true;
        }

        public void Dispose()
        {
            try
            {
                Directory.Delete(_folder, true);
            }
            catch (IOException)
            {
                // The log writer may still be closing a file in the folder.
            }
        }

        [Fact]
        public void EveryKnownProperty_IsASettingOfTheProgram_AndDiscoveryGoesToTheBroadcastAddressByDefault()
        {
            var settingsManager = new SettingsManager(_settings, "packages", _exeName, new Diagnostics(Path.Combine(_folder, "Log")));

            foreach (SettingsManager.KnownProperties property in Enum.GetValues(typeof(SettingsManager.KnownProperties)))
            {
                settingsManager.GetValue(property);
            }
            Assert.Equal("255.255.255.255", _settings.Properties["DiscoveryAddress"].DefaultValue);
        }

        [Fact]
        public void Start_BuildsTheManagersFromTheProgramSettings_WithDiscoveryToTheDiscoveryAddressSetting()
        {
            // The component reads the entry assembly: the program's own Main (under the WPF shells
            // Run only returns) makes IVS_UI the entry assembly of a domain, as in the program.
            AppDomain program = AppDomain.CreateDomain("IVS_UI", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                program.ExecuteAssembly(typeof(IVS_UI.Settings).Assembly.Location);
                program.SetData("folder", _folder);
                program.DoCallBack(Start);

                Assert.Equal("127.0.0.1", program.GetData("DiscoveryAddress"));
                Assert.Equal(3, program.GetData("AvailableUsers"));
            }
            finally
            {
                AppDomain.Unload(program);
            }
        }

        /// <summary>
        /// WindowManager's joins, in the program's domain.
        /// </summary>
        private static void Start()
        {
            IVS_UI.Settings settings = IVS_UI.Settings.Default;
            settings.Upgraded = true;
            settings.DiscoveryAddress = "127.0.0.1";
            string exeName = typeof(IVS_UI.Settings).Assembly.GetName().Name;
            var versionManager = new VersionManager();
            var diagnostics = new Diagnostics(Path.Combine((string)AppDomain.CurrentDomain.GetData("folder"), "Log"));
            var settingsManager = new SettingsManager(settings, versionManager.DevicePackagesFolder, exeName, diagnostics);
            var languagesManager = new LanguagesManager(CultureInfo.GetCultureInfo((string)settingsManager.GetValue(SettingsManager.KnownProperties.CurrentCulture)));

            using (var component = new UIControllerComponent(settings, exeName, versionManager, languagesManager, settingsManager, diagnostics))
            {
                AppDomain.CurrentDomain.SetData("DiscoveryAddress", component.Managers.DiscoveryManager.GetDiscoverySettings().DiscoveryAddress.ToString());
                AppDomain.CurrentDomain.SetData("AvailableUsers", component.Managers.UserManager.AvailableUsers.Count);
            }
        }
    }
}
