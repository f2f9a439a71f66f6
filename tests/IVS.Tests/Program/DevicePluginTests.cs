using System;
using System.IO;
using ApplicationDiagnostics;
using Common.Interfaces.Device;
using DeviceStandIn;
using DomainObjects.Devices;
using Managers;
using PluginInterface;
using UIController.Helpers;
using Xunit;

namespace IVS.Tests.Program
{
    /// <summary>
    /// The device's plug-in (the built MatrixMasterPlugin.dll) installed from the bytes the
    /// device sends into the plug-in cache, composed through MEF into the device's module, and the
    /// property-view mapping of its export.
    /// </summary>
    public class DevicePluginTests : IDisposable
    {
        private const string PLUGIN_NAME = "MatrixMasterPlugin";
        private const string PLUGIN_VERSION = "1.0.0.0";

        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own folder; the "N"
        /// format is the 32 hex digits of the Guid without hyphens.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "ivs-plugins-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // Directory.Delete throws when the folder is absent, so this check keeps Dispose from
            // failing a test that never wrote anything.
            if (Directory.Exists(_folder))
            {
                Directory.Delete(_folder, true);
            }
        }

        /// <summary>
        /// The plug-in as the device sends it: the stand-in serves the built one from its plug-in
        /// folder (none lies beside the tests, so only the cached file can be loaded).
        /// </summary>
        private byte[] BuiltPluginBytes()
        {
            string pluginFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugin");
            // The handler's own data goes under the test folder, while its plug-in folder is the
            // Plugin folder in the test output, so DownloadPlugin returns the built plug-in's
            // bytes.
            return new DeviceHandler(null, null, Path.Combine(_folder, "Device"), pluginFolder).DownloadPlugin();
        }

        private ModulesManager NewModulesManager()
        {
            return new ModulesManager(_folder, new Diagnostics(Path.Combine(_folder, "Log")));
        }

        [Fact]
        public void PluginBytesFromTheDevice_AreCachedUnderNameAndVersion_AndACachedPluginIsNotOverwritten()
        {
            byte[] plugin = BuiltPluginBytes();
            ModulesManager modulesManager = NewModulesManager();

            // The cache starts empty, so the True after the install shows that the install itself
            // wrote the entry.
            Assert.False(modulesManager.CacheContainsPlugin(PLUGIN_NAME, PLUGIN_VERSION));
            Assert.True(modulesManager.InstallDevicePlugin(PLUGIN_NAME, PLUGIN_VERSION, new MemoryStream(plugin)));

            Assert.True(modulesManager.CacheContainsPlugin(PLUGIN_NAME, PLUGIN_VERSION));
            // A cache entry is matched on version as well as name, so another version of the same
            // plug-in is not found.
            Assert.False(modulesManager.CacheContainsPlugin(PLUGIN_NAME, "2.0.0.0"));
            string cached = Path.Combine(_folder, "Plugins", PLUGIN_NAME + "_" + PLUGIN_VERSION, PLUGIN_NAME + ".dll");
            Assert.Equal(plugin, File.ReadAllBytes(cached));

            // Installing the same name and version again returns false, and the three junk bytes
            // must not replace the cached file.
            Assert.False(modulesManager.InstallDevicePlugin(PLUGIN_NAME, PLUGIN_VERSION, new MemoryStream(new byte[] { 1, 2, 3 })));
            Assert.Equal(plugin, File.ReadAllBytes(cached));
        }

        [Fact]
        public void PluginNameThatLeavesThePluginsFolder_IsRefused_AndNothingIsWritten()
        {
            ModulesManager modulesManager = NewModulesManager();
            // Combined under the Plugins folder, this name resolves beside the test folder, which
            // is the path checked below.
            string escaping = Path.Combine("..", "..", PLUGIN_NAME);

            Assert.Throws<ArgumentException>(() => modulesManager.InstallDevicePlugin(escaping, PLUGIN_VERSION, new MemoryStream(BuiltPluginBytes())));
            Assert.False(File.Exists(Path.Combine(Path.GetDirectoryName(_folder), PLUGIN_NAME + "_" + PLUGIN_VERSION, PLUGIN_NAME + ".dll")));
        }

        [Fact]
        public void CachedPlugin_IsComposedIntoTheDeviceModule_AndItsExportMapsAPropertiesViewInterfaceToItsView()
        {
            var diagnostics = new Diagnostics(Path.Combine(_folder, "Log"));
            var modulesManager = new ModulesManager(_folder, diagnostics);
            modulesManager.InstallDevicePlugin(PLUGIN_NAME, PLUGIN_VERSION, new MemoryStream(BuiltPluginBytes()));
            var device = new IVSDevice(enumDeviceRoleReduced.Standalone, null, null, diagnostics, null);

            // Loading from the cache sets device.DeviceModule, which holds the plug-in assembly
            // and its exported interface.
            modulesManager.LoadCachePlugin(PLUGIN_NAME, PLUGIN_VERSION, device);

            Assert.NotNull(device.DeviceModule);
            Assert.Equal(PLUGIN_NAME, device.DeviceModule.PluginAssembly.GetName().Name);
            IPluginInterface export = device.DeviceModule.PluginInterface;
            Assert.NotNull(export);
            Assert.Equal("MatrixMasterPlugin.PropertiesView.OneDDecoderToolProperties",
                export.GetDomainObjectPropertyViewType(typeof(IOneDDecoderToolProperties), null, null).FullName);
            Assert.Equal("MatrixMasterPlugin.PropertiesView.ChannelInputPropertiesView.SerialChannelPropertiesView",
                export.GetDomainObjectPropertyViewType(typeof(ISerialChannelPropertiesView), "family", "model").FullName);
            // An interface with no view in the plug-in gives null rather than an exception.
            Assert.Null(export.GetDomainObjectPropertyViewType(typeof(IProtocolIndexPropertiesView), null, null));
        }
    }
}
