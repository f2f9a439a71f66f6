/*
 * Starts or ends a synchronization session on the cluster device passed as the command parameter,
 * using a null cluster identifier for a master device and the slave's own identifier otherwise.
 * The synchronization manager from the window manager's component does the work. Any exception it
 * throws is passed to DeviceSelectionHelper and, for slave selections only, reported through
 * SelectedClusterDeviceFailed.
 */
namespace UIController.Commands.Menu.File
{
    using System;
    using Common.Interfaces;
    using Common.Interfaces.Device;
    using Managers;
    using UIController.Base;
    using UIController.Helpers;
    using Utilities;

    public class SetSelectedClusterDeviceCommand : ConfigurationSessionCommand, IDisposable
    {
        #region Constructors

        public SetSelectedClusterDeviceCommand(IIVSDevice currentDevice)
            : base(currentDevice)
        {
        }
        #endregion

        #region Command methods

        /// <summary>
        /// Occurs when after select cluster device error exception. For example when we try to select another cluster
        /// slave than current session cluster that was no synchronize in ready state and have band job.
        /// </summary>
        public event Action SelectedClusterDeviceFailed;

        protected override void customExecute(object parameter)
        {
            ISynchronizationInformationExtended deviceConnected;
            IClusterIdentifier clusterIdentifier;

            // The IIVSDevice check comes first, so a parameter implementing both interfaces is
            // handled as the master.
            if (parameter is IIVSDevice)
            {
                clusterIdentifier = null; // when is master
            }
            else if (parameter is IIVSSlave)
            {
                // The identifier is read from the slave's Theorical part through a cast to ISlave;
                // a slave that does not implement ISlave makes this cast throw
                // InvalidCastException.
                clusterIdentifier = ((ISlave)(parameter as IIVSSlave)).Theorical.ClusterIdentifier;
            }
            else
            {
                // Any other parameter, null included, fails here before the manager is called.
                throw new NotImplementedException("Not expected type for SelectedClusterDevice");
            }

            try
            {
                getManagers().SynchronizationManager.StartOrEndSessionSlave(clusterIdentifier, out deviceConnected);
            }
            catch (Exception ex)
            {
                DeviceSelectionHelper.ManageException(ex);

                // only fire when selection slave for cluster
                if (clusterIdentifier != null)
                {
                    // Listeners run synchronously after the exception has been handled, and the
                    // exception is not rethrown.
                    DelegatesUtilities.InvokeSyncOnInvocationList(SelectedClusterDeviceFailed);
                }
            }
        }

        protected override bool customCanExecute(object parameter)
        {
            return base.customCanExecute(parameter);
        }

        public override string GetExecutionMessage()
        {
            return "Cluster.ChangeClusterDevice";
        }

        protected override Managers getManagers()
        {
            return WindowManager.Instance.UIControllerComponent.Managers;
        }

        protected override void concreteClassCustomDispose()
        {
        }

        #endregion
    }
}
