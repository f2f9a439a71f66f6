/*
 * Backs a popup where the user picks which cluster slaves take part in a multi-device operation
 * and which command to run, with CloneMaster as the default. The constructor gives each slave its
 * cluster configuration by list position, builds wrapper entries sorted by network address, and
 * subscribes the given command's handler to a private event. OK collects the slaves marked
 * involved, raises the event with the chosen command name and that list, unsubscribes, and closes.
 * Cancel only unsubscribes and closes.
 */
using GalaSoft.MvvmLight.CommandWpf;
using System;
using System.Collections.Generic;
using Common.Interfaces.Device;
using Common.Interfaces.DomainObjects;
using System.Collections.ObjectModel;
using System.Linq;
using Common.Helpers;
using UIController.Base;
using ApplicationDiagnostics;
using System.Windows;
using System.Windows.Input;
using UIController.ViewModels.ClusterNetworkSetup;
using UIController.Commands;
using UIController.Helpers;
using UIController.ViewModels.Base;

namespace UIController.ViewModels.Popups
{
    public class MultiDataManageConfigurationViewModel : IvsPopupViewModelBase, IDisposable
    {
        /// <summary>
        /// Starts as CloneMaster and is replaced by whatever string the ChooseCloseCommand
        /// parameter carries, with no check.
        /// </summary>
        string _chosedCommandName = CLONE_MASTER_COMMAND;
        const string CLONE_MASTER_COMMAND = "CloneMaster";

        ICommand _aquirePpiCommand;
        ICommand _closeButtonCommand;

        /// <summary>
        /// Filled on OK with the device of each entry marked involved.
        /// </summary>
        IList<IIVSSlave> _slavesToReturn;
        /// <summary>
        /// Private event whose only subscriber is the handler of the command passed to the
        /// constructor; Dispose removes it.
        /// </summary>
        private event MultiDataConfigEventHandler OnMultiDataConfiguration;

        readonly ClusterManageConfigurationCommand _clusterManageConfigurationCommand;

        #region ICommands

        public ICommand OkCommand { get; private set; }

        public ICommand CancelCommand { get; set; }
        #endregion


        #region Properties

        public IIVSDevice ClusterMaster { get; set; }

        public ObservableCollection<InvolvedSlavesStruct> ClusterSlaves { get; set; }

        #region ICommand

        public ICommand ChooseCloseCommand
        {
            get
            {
                // Returns a new RelayCommand on every access; each one writes the same field.
                return new RelayCommand<string>(SetCloseCommand);
            }
        }

        #endregion

        #region ICommand Implementation

        void SetCloseCommand(string parameter)
        {
            _chosedCommandName = parameter;
        }
        #endregion

        #endregion

        #region Constructors

        public MultiDataManageConfigurationViewModel(IIVSDevice masterDevice, IList<IIVSSlave> slaveList, ClusterManageConfigurationCommand clusterManageConfigurationCommand)
        {
            // ICommands
            OkCommand = new RelayCommand(OkCommandExecuted);
            CancelCommand = new RelayCommand(CancelCommandExecuted);
            _clusterManageConfigurationCommand = clusterManageConfigurationCommand;

            for (int i = 0; i < slaveList.Count; i++)
            {
                // Pairs slaves with configurations by index: slave i receives
                // ClusterConfigurations[i], so the master's cluster array needs at least as many
                // entries as slaveList.
                slaveList[i].Info = (masterDevice.CurrentEnvironment.Cluster as IClusterType).ClusterArray.ClusterConfigurations[i];
            }

            ClusterMaster = masterDevice;

            ClusterSlaves = new ObservableCollection<InvolvedSlavesStruct>();
            CreateSlaveCollection(slaveList);

            _slavesToReturn = new List<IIVSSlave>();

            OnMultiDataConfiguration += clusterManageConfigurationCommand.MultiDataManageConfig;
        }

        #endregion

        #region Methods

        void CreateSlaveCollection(IList<IIVSSlave> slaveList)
        {
            // Whether the device supports ResetSlave is asked once and the same flag is given to
            // every wrapper.
            bool isSlaveResetBtnActive = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.HasFunctionalityImplemented("ResetSlave");

            foreach (var slave in slaveList)
            {
                ClusterSlaves.Add(new InvolvedSlavesStruct
                {
                    IsInvolved = slave.IsDetected,
                    Slave = new SlaveWrapper(slave, slave.Info as INetworkDeviceType, isSlaveResetBtnActive)
                });
            }

            // Replaces the collection with a copy sorted by network address; the setter raises no
            // notification, which is why this runs during construction.
            ClusterSlaves = ClusterSlaves.OrderBy(couple => couple.Slave.ClusterReadingPointNetAddress).ToObservableCollection();
        }

        void OkCommandExecuted()
        {
            foreach (var item in ClusterSlaves)
            {
                if (item.IsInvolved)
                {
                    _slavesToReturn.Add(item.Slave.SlaveDevice);
                }
            }

            // The handler runs synchronously here, before Dispose detaches it.
            OnMultiDataConfiguration.Invoke(new MultiDataPopupEventArgs(_chosedCommandName, _slavesToReturn));

            Dispose();            
            ClosePopup(true);
        }

        private void CancelCommandExecuted()
        {
            Dispose();
            ClosePopup(false);
        }

        /// <summary>
        /// Dispose only detaches the event handler; it releases nothing else.
        /// </summary>
        public void Dispose()
        {
            OnMultiDataConfiguration -= _clusterManageConfigurationCommand.MultiDataManageConfig;
        }

        #endregion
    }

    /// <summary>
    /// Carries the chosen command name and the involved slaves from the popup to the subscribed
    /// handler.
    /// </summary>
    public class MultiDataPopupEventArgs : EventArgs
    {
        public MultiDataPopupEventArgs(string chosedCommandName, IList<IIVSSlave> involvedSlaves)
        {
            ChosedCommandName = chosedCommandName;
            InvolvedSlaves = involvedSlaves;
        }

        public IList<IIVSSlave> InvolvedSlaves { get; set; }

        public string ChosedCommandName { get; set; }
    }

    /// <summary>
    /// One popup row: a slave wrapper and whether the user has marked it to take part.
    /// </summary>
    public class InvolvedSlavesStruct
    {
        public SlaveWrapper Slave { get; set; }

        public bool IsInvolved { get; set; }
    }
}
