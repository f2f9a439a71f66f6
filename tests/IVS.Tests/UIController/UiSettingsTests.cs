using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using ApplicationConfiguration;
using ApplicationDiagnostics;
using UIController;
using UIController.Base;
using UIController.ViewModels.Base;
using UIController.ViewModels.Popups.UiSettingsViewModel;
using Xunit;

namespace IVS.Tests.UIController
{
    /// <summary>
    /// Options > Settings: the edits made while the settings popup is open, kept by OK and dropped
    /// by Cancel, and the dialog result the window closes with (WPF does not run here, so the
    /// program's WindowManager is given only the settings manager the popup saves through).
    /// </summary>
    /// <remarks>In the stand-in's collection: its view-model tests set WindowManager.Instance too.</remarks>
    [Collection("DeviceStandIn")]
    public class UiSettingsTests : IDisposable
    {
        private readonly string _logFolder = Path.Combine(Path.GetTempPath(), "ivs-uisettings-" + Guid.NewGuid().ToString("N"));
        private readonly MemorySettings _settings = new MemorySettings();

        /// <summary>
        /// The program's settings as the popup reads them, kept in memory: every flag false. (Under
        /// Mono, IVS_UI.Settings saved by the popup's OK cannot be loaded again: its provider then
        /// adds each value twice and throws.)
        /// </summary>
        private sealed class MemorySettings : ApplicationSettingsBase
        {
            private readonly Dictionary<string, object> _values = new Dictionary<string, object>
            {
                { "Upgraded", true }, { "ConsoleLogFolder", "" }, { "RamImagesSavePath", "" }, { "FilmstripImageSavePath", "" },
                { "ImageDbSize", 100 }, { "ImgScalingFactor", (byte)100 }, { "StatisticsDiagnosticsPollTimeout", 1000u }, { "MontorViewType", 0 },
            };

            public override object this[string propertyName]
            {
                get { object value; return _values.TryGetValue(propertyName, out value) ? value : false; }
                set { _values[propertyName] = value; }
            }

            public override void Save()
            {
            }
        }

        public UiSettingsTests()
        {
            var component = (UIControllerComponent)FormatterServices.GetUninitializedObject(typeof(UIControllerComponent));
            typeof(UIControllerComponent).GetProperty("SettingsManager").SetValue(component,
                new SettingsManager(_settings, "packages", "IVS_UI.exe", new Diagnostics(_logFolder)));
            var windowManager = (WindowManager)FormatterServices.GetUninitializedObject(typeof(WindowManager));
            typeof(WindowManager).GetProperty("UIControllerComponent").SetValue(windowManager, component);
            typeof(WindowManager).GetProperty("Instance").SetValue(null, windowManager);
        }

        public void Dispose()
        {
            typeof(UiSettingsViewModel).GetField("_current", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(WindowManager).GetProperty("Instance").SetValue(null, null);
            if (Directory.Exists(_logFolder))
            {
                Directory.Delete(_logFolder, true);
            }
        }

        [Fact]
        public void Ok_SavesTheEdits_Cancel_DropsThem()
        {
            UiSettingsViewModel popup = UiSettingsViewModel.Current;
            var statistic = new StatisticSettings();
            var dialogResults = new List<bool>();
            ((IvsPopupViewModelBase)popup).RequestClose += dialogResults.Add;

            // The popup opens: the edits wait for its close. Its Closed ends every close with Cancel.
            popup.IsPopupOpened = true;
            popup.IsSerialDiscoveryEnabled.Value = true;
            statistic.ChartOption = 2;
            Assert.Equal(false, _settings["IsSerialDiscoveryEnabled"]);
            popup.OkSetting.Execute(null);
            popup.CancelSetting.Execute(null);

            Assert.Equal(true, _settings["IsSerialDiscoveryEnabled"]);
            Assert.True(popup.IsSerialDiscoveryEnabled.Value);
            Assert.Equal(2, statistic.ChartOption);

            popup.IsPopupOpened = true;
            popup.IsSerialDiscoveryEnabled.Value = false;
            statistic.ChartOption = 3;
            popup.CancelSetting.Execute(null);

            Assert.Equal(true, _settings["IsSerialDiscoveryEnabled"]);
            Assert.True(popup.IsSerialDiscoveryEnabled.Value);
            Assert.Equal(2, statistic.ChartOption);
            // The window closes with the dialog result: OK true, Cancel false.
            Assert.Equal(new[] { true, false, false }, dialogResults);
        }
    }
}
