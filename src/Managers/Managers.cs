using System;
using ApplicationDiagnostics;
using Managers.Commands;
using Managers.PackTrack;
using Common.Interfaces;
using Managers.Exceptions;
using Common.Interfaces.DomainObjects;
using BaseInterfaces.Enums;
using Common.Interfaces.Device;
using BaseInterfaces;
using Utilities;

namespace Managers
{
    /// <summary>
    /// Represents all managers in the application.
    /// </summary>
    public class Managers : IDisposable
    {
        /// <summary>
        /// Construct a Managers.
        /// </summary>
        public Managers(string CommonApplicationDataFolder, string simulatorDeploymentDirectory, string simulatorNameWithoutExtension, bool killSimulatorsOnStartup,
            bool infiniteTimeout, Diagnostics diagnostics, IDomainObjectsManagerFactory domainObjectsManagerFactory,
            LanguagesManager languagesManager, DiscoverySettings discoverySettings)
        {
            // Stored first so Dispose can log through it even if later construction steps are
            // skipped.
            Diagnostics = diagnostics;

            // The modules and user managers are built before the synchronization manager because
            // its constructor takes both of them.
            ModulesManager = new ModulesManager(CommonApplicationDataFolder, diagnostics);

            UserManager = new UserManager(CommonApplicationDataFolder, diagnostics);

            // Built before the serial port and user task managers, which both take it as a
            // dependency.
            SynchronizationManager = new SynchronizationManager(ModulesManager, UserManager, infiniteTimeout, diagnostics, domainObjectsManagerFactory, languagesManager);

            ModelsManager = new ModelsManager(simulatorDeploymentDirectory, simulatorNameWithoutExtension, killSimulatorsOnStartup, domainObjectsManagerFactory, diagnostics, languagesManager);

            // Built before discovery because the discovery manager is handed this instance.
            SerialPortConnectionManager = new SerialPortConnectionManager(diagnostics, domainObjectsManagerFactory, languagesManager, SynchronizationManager, discoverySettings);

            DiscoveryManager = new DiscoveryManager(diagnostics,
                                                    ModelsManager,
                                                    domainObjectsManagerFactory,
                                                    languagesManager,
                                                    discoverySettings,
                                                    SerialPortConnectionManager);

            // The user task manager needs the user and synchronization managers, and the commands
            // manager needs the user task manager, so these two come last.
            UserTaskManager = new UserTaskManager(UserManager, SynchronizationManager, diagnostics);
            CommandsManager = new CommandsManager(UserTaskManager);
        }

        /// <summary>
        /// Dispose.
        /// </summary>
        public void Dispose()
        {
            // Discovery is disposed before the synchronization manager disconnects. If disposing
            // throws, the disconnect is skipped and the exception is only logged as a warning, so
            // Dispose never throws.
            try
            {
                DiscoveryManager.Dispose();
                SynchronizationManager.Disconnect(true);
            }
            catch (Exception e)
            {
                Diagnostics.Logger.log(logLevels.Information, e.ToString());
            }
        }

        /// <summary>
        /// This method sets the managers rules manager in the sinchronization manager.
        /// </summary>
        public void SetGeneralRulesManagerFactory(IGeneralRulesManagerFactory generalRulesManagerFactory)
        {
            SynchronizationManager.SetGeneralRulesManagerFactory(generalRulesManagerFactory);
        }
        /// <summary>
        /// Get the models manager.
        /// </summary>
        public ModelsManager ModelsManager { get; private set; }

        /// <summary>
        /// Get the synchronization manager.
        /// </summary>
        public SynchronizationManager SynchronizationManager { get; private set; }

        /// <summary>
        /// Get the discovery Manager.
        /// </summary>
        public DiscoveryManager DiscoveryManager { get; private set; }

        /// <summary>
        /// Gets the modules manager.
        /// </summary>
        internal ModulesManager ModulesManager { get; private set; }

        /// <summary>
        /// Gets the user manager.
        /// </summary>
        public UserManager UserManager { get; private set; }

        /// <summary>
        /// Diagnostics subsystem.
        /// </summary>
        internal Diagnostics Diagnostics { get; private set; }

        /// <summary>
        /// Gets the UserTaskManager to execute user tasks
        /// </summary>
        public UserTaskManager UserTaskManager { get; private set; }

        /// <summary>
        /// Gets the commands manager.
        /// </summary>
        public CommandsManager CommandsManager { get; private set; }

        /// <summary>
        /// Gets the SerialPortConnectionManager
        /// </summary>
        public SerialPortConnectionManager SerialPortConnectionManager { get; private set; }
    }
}
