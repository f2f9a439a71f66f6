/*
 * Builds the application's manager layer from configuration. The constructor stores the supplied
 * version, language, settings and diagnostics services. It reads the offline flag, the enabled
 * serial baud rates and the discovery options from SettingsManager and passes them all to a new
 * Managers instance. A GeneralRulesManagerFactory is then built from the diagnostics and that
 * instance's UserManager and handed back to Managers, so this step has to follow Managers'
 * creation. Dispose releases the Managers instance created here.
 */
using System;
using Managers;
using DomainObjects;
using DomainObjectsInterfaces;
using System.Configuration;
using Common.Enums;
using System.Collections.Generic;
using System.Reflection;

namespace UIController
{
    public class UIControllerComponent : IDisposable
    {
        #region Constructors

        /// <summary>
        /// Internal, so only code in this assembly can create it. Only the offline flag read is
        /// wrapped in a try; each other bool, enum or string cast below throws out of the
        /// constructor if its setting holds a different type.
        /// </summary>
        internal UIControllerComponent(System.Configuration.ApplicationSettingsBase currentSettings, string applicationExeName, 
            VersionManager versionManager, 
            LanguagesManager languagesManager,
            ApplicationConfiguration.SettingsManager settingsManager, ApplicationDiagnostics.Diagnostics diagnostics)
        {
            var aAssemblyName = System.Reflection.Assembly.GetEntryAssembly().GetName();
            VersionManager = versionManager;
            LanguagesManager = languagesManager;
            Diagnostics = diagnostics;
            SettingsManager = settingsManager;

            // The value stored under InfiniteTimeout is used as the offline-mode flag. If it is
            // null or not a boxed bool, unboxing throws and the catch leaves offline mode false.
            object offlineModeObject = SettingsManager.GetValue(ApplicationConfiguration.SettingsManager.KnownProperties.InfiniteTimeout);
            bool offlineMode = false;
            try
            {
                offlineMode = (bool)(offlineModeObject);
            }
            catch (Exception)
            {
                offlineMode = false;
            }
           
            // Online support is fixed on; only the offline flag comes from settings.
            bool SupportOnlineMode = true;
          
            // Enabled rates are added in descending order from 921600 to 1200, so the list is
            // fastest first. With no rate enabled it stays empty and is still passed on. Example:
            // enabling 115200 and 9600 gives [115200, 9600].
            List<SerialBaudRate> baudRates = new List<SerialBaudRate>();
            if ((bool)(SettingsManager.GetValue(ApplicationConfiguration.SettingsManager.KnownProperties.Serial_921600)))
            {
                baudRates.Add(SerialBaudRate.BaudRate_921600);
            }
            if ((bool)(SettingsManager.GetValue(ApplicationConfiguration.SettingsManager.KnownProperties.Serial_460800)))
            {
                baudRates.Add(SerialBaudRate.BaudRate_460800);
            }
            if ((bool)(SettingsManager.GetValue(ApplicationConfiguration.SettingsManager.KnownProperties.Serial_230400)))
            {
                baudRates.Add(SerialBaudRate.BaudRate_230400);
            }
            if ((bool)(SettingsManager.GetValue(ApplicationConfiguration.SettingsManager.KnownProperties.Serial_115200)))
            {
                baudRates.Add(SerialBaudRate.BaudRate_115200);
            }
            if ((bool)(SettingsManager.GetValue(ApplicationConfiguration.SettingsManager.KnownProperties.Serial_57600)))
            {
                baudRates.Add(SerialBaudRate.BaudRate_57600);
            }
            if ((bool)(SettingsManager.GetValue(ApplicationConfiguration.SettingsManager.KnownProperties.Serial_38400)))
            {
                baudRates.Add(SerialBaudRate.BaudRate_38400);
            }
            if ((bool)(SettingsManager.GetValue(ApplicationConfiguration.SettingsManager.KnownProperties.Serial_19200)))
            {
                baudRates.Add(SerialBaudRate.BaudRate_19200);
            }
            if ((bool)(SettingsManager.GetValue(ApplicationConfiguration.SettingsManager.KnownProperties.Serial_9600)))
            {
                baudRates.Add(SerialBaudRate.BaudRate_9600);
            }
            if ((bool)(SettingsManager.GetValue(ApplicationConfiguration.SettingsManager.KnownProperties.Serial_4800)))
            {
                baudRates.Add(SerialBaudRate.BaudRate_4800);
            }
            if ((bool)(SettingsManager.GetValue(ApplicationConfiguration.SettingsManager.KnownProperties.Serial_2400)))
            {
                baudRates.Add(SerialBaudRate.BaudRate_2400);
            }
            if ((bool)(SettingsManager.GetValue(ApplicationConfiguration.SettingsManager.KnownProperties.Serial_1200)))
            {
                baudRates.Add(SerialBaudRate.BaudRate_1200);
            }
         
            //Must be created befor the managers
            DomainObjectsManagerFactory domainObjectsFactory = new DomainObjectsManagerFactory();
            // Managers takes its data folder and simulator location from VersionManager and its
            // discovery options from settings. IPAddress.Parse throws if the stored discovery
            // address is not a valid IP address string.
            Managers = new Managers.Managers(versionManager.CommonApplicationDataFolder,
                VersionManager.SimulatorFolder, VersionManager.SimulatorNameWithoutExtension,
                SupportOnlineMode, offlineMode, diagnostics, domainObjectsFactory, languagesManager, new DiscoverySettings
                { 
                    PollingEnabled = (bool)(SettingsManager.GetValue(ApplicationConfiguration.SettingsManager.KnownProperties.IsDiscoveryPollingEnabled)),
                    SerialDiscoveryEnabled = (bool)(SettingsManager.GetValue(ApplicationConfiguration.SettingsManager.KnownProperties.IsSerialDiscoveryEnabled)),
                    SerialDataBitsSelected = (SerialDataBits)(SettingsManager.GetValue(ApplicationConfiguration.SettingsManager.KnownProperties.SerialDataBits)),
                    SerialStopBitsSelected = (SerialStopBits)(SettingsManager.GetValue(ApplicationConfiguration.SettingsManager.KnownProperties.SerialStopBits)),
                    SerialParitySelected = (SerialParity)(SettingsManager.GetValue(ApplicationConfiguration.SettingsManager.KnownProperties.SerialParity)),
                    SerialBaudRatesSelected = baudRates,
                    DiscoveryAddress = System.Net.IPAddress.Parse((string)(SettingsManager.GetValue(ApplicationConfiguration.SettingsManager.KnownProperties.DiscoveryAddress)))
                });

            // The rules factory needs Managers.UserManager, so it can only be built once Managers
            // exists; it is then injected back through a setter.
            var generalFactory = new GeneralRulesManagerFactory(Diagnostics, Managers.UserManager);
            Managers.SetGeneralRulesManagerFactory(generalFactory);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Each property is assigned only in the constructor through a private setter.
        /// </summary>
        public Managers.Managers Managers { get; private set; }
        public ApplicationDiagnostics.Diagnostics Diagnostics { get; private set; }
        public ApplicationConfiguration.SettingsManager SettingsManager { get; private set; }
        public LanguagesManager LanguagesManager { get; private set; }
        public VersionManager VersionManager { get; private set; }
        #endregion
      
        #region IDispose

        public void Dispose()
        {
            // Only the Managers instance is disposed; the other services passed in are not
            // disposed here.
            if (Managers != null)
            {
                Managers.Dispose();
            }
        }

        #endregion

    }
}
