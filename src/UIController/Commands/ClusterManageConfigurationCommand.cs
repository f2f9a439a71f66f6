/*
 * Shows a dialog for managing the configuration of the user's cluster master and its slaves, then
 * applies the action picked there. customExecute opens IMultiDataManageConfigurationPopup with the
 * synchronization manager's current user device, the slaves of that device's master role and the
 * command itself. MultiDataManageConfig takes the chosen command name and the involved slaves. It
 * maps the name either to cloning the current configuration onto those slaves or to setting a
 * default job with a given op mode and cluster operating mode. Any exception raised there is
 * handed to DeviceSelectionHelper.ManageException.
 */
using System;
using System.Collections.Generic;

namespace UIController.Commands
{
    using BaseInterfaces;
    using BaseInterfaces.Enums;
    using Common.Enums;
    using Common.Interfaces;
    using Common.Interfaces.Device;
    using ApplicationDiagnostics;

    using DomainObjects;
    using UIController.Base;
    using UIController.WindowsInterfaces;
    using UIController.Helpers;

    using Managers;
    using Managers.Commands;
    using Managers.Exceptions;

    using Utilities;
    using System.Windows;
    using UIController.ViewModels.Popups;

    /// <summary>
    /// Define a cluster manage command
    /// </summary>
    public class ClusterManageConfigurationCommand : UserOnDeviceCommand
    {
        /// <summary>
        /// Names compared with ChosedCommandName in MultiDataManageConfig; each selects one manager
        /// call on the involved slaves.
        /// </summary>
        private const string CLONE_MASTER_COMMAND = "CloneMaster";
        private const string DEFAULT_MULTIDATA_COMMAND = "DefaultMultidata";
        private const string DEFAULT_PHASE_MODE_COMMAND = "DefaultPhaseMode";
        private const string DEFAULT_PACKTRACK_COMMAND = "DefaultPackTrack";


        /// <summary>
        /// Crea un nuovo ClusterManageConfigurationCommand
        /// </summary>
        /// <param name="currentDevice"></param>
        public ClusterManageConfigurationCommand(IIVSDevice currentDevice)
            : base(currentDevice)
        {
        }

        protected override void customExecute(object parameter)
        {
            WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Verbose, "Enter.");

            // The device shown is the synchronization manager's current user device, not the one
            // passed to the constructor.
            IIVSDevice device = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice;

            // device.AsMaster.ClusterSlaves supplies the slaves the dialog lists, and the command
            // itself is passed along with them.
            WindowManager.Instance.ShowAsDialog(typeof(IMultiDataManageConfigurationPopup), device, device.AsMaster.ClusterSlaves, this);
        }

        internal void MultiDataManageConfig(MultiDataPopupEventArgs eventArgs) 
        {
            try
            {
                // Each manager call below fills this out list with the slaves it reports as
                // failed.
                IList< IIVSSlave> _failedSlaves = null;
                switch (eventArgs.ChosedCommandName)
                {
                    case DEFAULT_MULTIDATA_COMMAND:
                        // Multidata default: phase-mode job with the cluster in Multidata
                        // operating mode.
                        WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.SetDefaultJobOnCluster(EnumOpModeType.PhaseMode, EnumClusterOperatingMode.Multidata, eventArgs.InvolvedSlaves, out _failedSlaves);
                        break;
                    case CLONE_MASTER_COMMAND:
                        // Copies the current configuration onto the involved slaves rather than
                        // setting a default job.
                        WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.CloneCurrentConfigurationOnCluster(eventArgs.InvolvedSlaves, out _failedSlaves);
                        break;
                    case DEFAULT_PHASE_MODE_COMMAND:
                        // Same phase-mode op mode as the Multidata default, but with the cluster
                        // run Synchronized.
                        WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.SetDefaultJobOnCluster(EnumOpModeType.PhaseMode, EnumClusterOperatingMode.Synchronized, eventArgs.InvolvedSlaves, out _failedSlaves);
                        break;
                    case DEFAULT_PACKTRACK_COMMAND:
                        // Pack-track op mode, also with the cluster run Synchronized.
                        WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.SetDefaultJobOnCluster(EnumOpModeType.PackTrackMode, EnumClusterOperatingMode.Synchronized, eventArgs.InvolvedSlaves, out _failedSlaves);
                        break;
                    default:
                        // An unknown or null command name (a null string falls to default in a C#
                        // switch) behaves exactly like DEFAULT_MULTIDATA_COMMAND.
                        WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.SetDefaultJobOnCluster(EnumOpModeType.PhaseMode, EnumClusterOperatingMode.Multidata, eventArgs.InvolvedSlaves, out _failedSlaves);
                        break;
                }

            }
            catch (Exception exc)
            {
                // Exceptions are reported through the helper and not rethrown, so the caller of
                // MultiDataManageConfig sees a normal return.
                DeviceSelectionHelper.ManageException(exc);
            }
        }

        protected override bool customCanExecute(object parameter)
        {
            // No extra condition; availability rests entirely on the base command's checks.
            return base.customCanExecute(parameter);
        }

        public override UserClassTypesEnum RequiredUserLevel
        {
            // Monitor level is enough to run this command.
            get { return UserClassTypesEnum.Monitor; }
        }

        protected override global::Managers.Managers getManagers()
        {
            return WindowManager.Instance.UIControllerComponent.Managers;
        }

        /// <summary>
        /// The command holds no resources of its own to release.
        /// </summary>
        protected override void concreteClassCustomDispose()
        {
            
        }
    }
}
