/*
 * Builds the simulator catalogue once, at construction, by scanning each subfolder of
 * "SimulatorConfigurationFiles" under the simulator root directory. A folder counts only if it
 * holds both ConfigFile.cfg and HardwareInfo.xml. It then yields one SimulatorDevice per
 * "ModelName=" line in ConfigFile.cfg, with the family taken from the folder name. Every device
 * created has its IsStartedChanged wired to raise SimulatorsUpdated, so listeners learn when any
 * device starts or stops. When asked, the constructor then sets IsStarted to false on every
 * catalogued device.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ApplicationDiagnostics;
using Common.Interfaces;
using System.Collections.ObjectModel;
using DomainObjects.Devices;
using Managers.Devices;
using System.IO;
using Common.Enums;
using Utilities;

namespace Managers
{
    #region ModelsManager

    /// <summary>
    /// Class used for simulator models management.
    /// </summary>
    public class ModelsManager
    {
        #region Private fields

        /// <summary>
        /// Diagnostics handed on to each SimulatorDevice built in GetSimulators.
        /// </summary>
        private Diagnostics _diagnostics;

        #endregion

        #region Events
        /// <summary>
        /// Event fired when simulator catalogue is updated.
        /// </summary>
        public event Action SimulatorsUpdated;
        #endregion

        #region Constructors

        internal ModelsManager(
            string simulatorRootDirectory,
            string simulatorNameWithoutExtension,
            bool killSimulatorsOnStartup,
            IDomainObjectsManagerFactory domainObjectsManagerFactory,
            Diagnostics diagnostics,
            LanguagesManager languagesManager)
        {
            _diagnostics = diagnostics;
            // Simulators is filled before the kill loop below, so that loop acts on every device
            // found; this is the only place the collection is assigned.
            Simulators = GetSimulators(
                                        simulatorRootDirectory, 
                                        Path.Combine(simulatorRootDirectory, "SimulatorConfigurationFiles"), 
                                        simulatorNameWithoutExtension, 
                                        domainObjectsManagerFactory,
                                        languagesManager);

            if (killSimulatorsOnStartup)
            {
                foreach (ISimulatorDevice item in Simulators)
                {
                    item.IsStarted = false;
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Each read builds a new list holding the same device references as Simulators. Callers
        /// may add or remove items without changing the live collection, but changes made to a
        /// device itself are shared.
        /// </summary>
        public IList<ISimulatorDevice> Catalogue
        {
            get
            {
                //Return shallow copy
                IList<ISimulatorDevice> clone = new List<ISimulatorDevice>((new ObservableCollection<ISimulatorDevice>(Simulators)).ToList());
                return clone;
            }
        }

        public ObservableCollection<ISimulatorDevice> Simulators { get; private set; }
        #endregion

        #region Private methods

        /// <summary>
        /// Get list of available simulators
        /// </summary>
        /// <param name="simulatorConfigFilesDirectory"></param>
        /// <returns></returns>
        private ObservableCollection<ISimulatorDevice> GetSimulators(
            string simulatorDeploymentDirectory,
            string simulatorConfigFilesDirectory,
            string simulatorNameWithoutExtension,
            IDomainObjectsManagerFactory domainObjectsManagerFactory,
            LanguagesManager languagesManager)
        {
            ObservableCollection<ISimulatorDevice> availableSimulators = new ObservableCollection<ISimulatorDevice>();

            DirectoryInfo simulatorDirInfo = new DirectoryInfo(simulatorConfigFilesDirectory);

            if (simulatorDirInfo.Exists)
            {
                // Only direct subfolders are scanned, and each one is treated as a candidate model
                // configuration.
                var configFolders = simulatorDirInfo.EnumerateDirectories();

                foreach (var folder in configFolders)
                {
                    var fileInFolder = folder.EnumerateFiles();

                    //Check for config file
                    if (!fileInFolder.Any(f => f.Name == "ConfigFile.cfg"))
                    {
                        continue;
                    }

                    //Check for Hardware info file
                    if (!fileInFolder.Any(f => f.Name == "HardwareInfo.xml"))
                    {
                        continue;
                    }

                    //Parse folder name to get model and family
                    var splitName = folder.Name.Split(new char[] { '_' });

                    string familyName = "";

                    if (splitName.Length > 0)
                    {
                        familyName = splitName[0];
                    }
                    else
                    {
                        continue;
                    }

                    // The whole file is read and every line is checked, so a folder with several
                    // "ModelName=" lines produces several devices that share the same family and
                    // configuration folder.
                    string[] configFileLines = File.ReadAllLines(folder.FullName + "\\ConfigFile.cfg");

                    foreach (string line in configFileLines)
                    {
                        if (line.Contains("ModelName="))
                        {
                            // The model name is the text between the first and second '=', e.g.
                            // "ModelName=X2" gives "X2" and "ModelName=" gives an empty name.
                            // Because the match uses Contains, the key may appear anywhere in the
                            // line.
                            var splittedLine = line.Split(new char[] { '=' });

                            if (splittedLine.Length <= 1)
                            {
                                break;
                            }

                            string modelName = splittedLine[1];

                            IVSModel simulator = new IVSModel()
                            {
                                FamilyName = familyName,
                                ModelName = modelName
                            };

                            var newSimulator = new SimulatorDevice(
                                simulator,
                                simulatorDeploymentDirectory,
                                simulatorNameWithoutExtension,
                                _diagnostics,
                                domainObjectsManagerFactory,
                                languagesManager);

                            newSimulator.ConfigurationFolder = folder;
                            newSimulator.IsStartedChanged += OnIsStartedChanged;
                            availableSimulators.Add((ISimulatorDevice)newSimulator);
                        }
                    }
                }
            }

            return availableSimulators;
        }
        #endregion

        /// <summary>
        /// The new started state is ignored; subscribers only learn that some device changed and
        /// must read the catalogue again.
        /// </summary>
        private void OnIsStartedChanged(bool obj)
        {
            SimulatorsUpdated.InvokeSyncOnInvocationList();
        }
    }

    #endregion
}
