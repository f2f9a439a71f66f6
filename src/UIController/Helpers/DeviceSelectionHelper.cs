using System;
using System.Collections.Generic;
using System.Net;
using ApplicationDiagnostics;
using BaseInterfaces;
using BaseInterfaces.Enums;
using Common.Enums;
using Common.Interfaces;
using Common.Interfaces.Device;
using Managers;
using Managers.Exceptions;
using UIController.Base;

namespace UIController.Helpers
{
    /// <summary>
    /// Runs the device and session requests of the views and commands on the synchronization
    /// manager. Each returns false when the request failed; the user has then already been told
    /// why (see ManageException).
    /// </summary>
    public static class DeviceSelectionHelper
    {
        private const string EXCEPTION_TRANSLATION_PREFIX = "PopupMessage.";
        private const string SLAVES_FAILED_TRANSLATION_ID = "PopupMessage.JobNotSentToSlaves";

        private static SynchronizationManager SynchronizationManager
        {
            get { return WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager; }
        }

        /// <summary>
        /// Logs the exception and shows the user its message: the translation of
        /// "PopupMessage.&lt;exception type name&gt;", or the exception's own message when there is
        /// none (for a connection failure, the translation of its result).
        /// </summary>
        public static void ManageException(Exception exception)
        {
            WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, exception.ToString());

            var connectionException = exception as DeviceConnectionException;
            string translationId = connectionException != null
                ? EXCEPTION_TRANSLATION_PREFIX + connectionException.ConnectionResult
                : EXCEPTION_TRANSLATION_PREFIX + exception.GetType().Name;
            string message = WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(translationId, "Text", exception.Message);
            WindowManager.Instance.ShowMessageBox(message);
        }

        /// <summary>
        /// Connects to the device (a simulator through its online device).
        /// </summary>
        public static bool SetUserDevice(IIVSDevice device)
        {
            return run(() =>
            {
                if (device != null && device.AsSimulator != null)
                {
                    SynchronizationManager.SetUserDevice(device.AsSimulator);
                }
                else
                {
                    SynchronizationManager.SetUserDevice(device as IEthernetDevice);
                }
            });
        }

        /// <summary>
        /// Connects to the device at the address.
        /// </summary>
        public static bool SetUserDevice(IPAddress ipAddress)
        {
            return run(() => SynchronizationManager.SetUserDevice(ipAddress));
        }

        public static bool StartService(ConnectionModes connectionMode)
        {
            return run(() => SynchronizationManager.StartService(connectionMode));
        }

        public static bool StartConfigurationSessionOnJob(IJobListItem jobListItem, bool setAsStartupJob,
            out ISynchronizationInformationExtended syncInformation, out IImageAcquisitionRecipeBase acquisitionRecipeBase)
        {
            ISynchronizationInformationExtended information = null;
            IImageAcquisitionRecipeBase recipe = null;
            bool result = run(() => SynchronizationManager.StartConfigurationSessionOnJob(jobListItem, setAsStartupJob, out information, out recipe));
            syncInformation = information;
            acquisitionRecipeBase = recipe;
            return result;
        }

        public static bool StartConfigurationSessionOnCurrentJob(out ISynchronizationInformationExtended syncInformation, out IImageAcquisitionRecipeBase acquisitionRecipeBase)
        {
            ISynchronizationInformationExtended information = null;
            IImageAcquisitionRecipeBase recipe = null;
            bool result = run(() => SynchronizationManager.StartConfigurationSessionOnCurrentJob(out information, out recipe));
            syncInformation = information;
            acquisitionRecipeBase = recipe;
            return result;
        }

        /// <summary>
        /// Makes the job the device's current one and opens a configuration session on it;
        /// isExclusiveEdit also makes it the startup job.
        /// </summary>
        public static bool OpenJobFromDeviceConfigurationSession(IJobListItem jobListItem, bool isExclusiveEdit,
            out ISynchronizationInformationExtended syncInformation, out IImageAcquisitionRecipeBase acquisitionRecipeBase)
        {
            ISynchronizationInformationExtended information = null;
            IImageAcquisitionRecipeBase recipe = null;
            bool result = run(() => SynchronizationManager.OpenJobFromDeviceConfigurationSession(jobListItem, isExclusiveEdit, out information, out recipe));
            syncInformation = information;
            acquisitionRecipeBase = recipe;
            return result;
        }

        public static bool OpenJobFromDeviceMonitorSession(IJobListItem jobListItem, bool setAsStartupJob)
        {
            return run(() => SynchronizationManager.OpenJobFromDeviceMonitorSession(jobListItem, setAsStartupJob));
        }

        public static bool StartMonitorSessionOnCurrentJob(out ISynchronizationInformationBase syncInformation)
        {
            ISynchronizationInformationBase information = null;
            bool result = run(() => SynchronizationManager.StartMonitorSessionOnCurrentJob(out information));
            syncInformation = information;
            return result;
        }

        public static bool StartLQLRecalibrationConfigurationSessionWithJob(IJobListItem jobListItem,
            out ISynchronizationInformationExtended syncInformation, out IImageAcquisitionRecipeBase acquisitionRecipeBase)
        {
            ISynchronizationInformationExtended information = null;
            IImageAcquisitionRecipeBase recipe = null;
            bool result = run(() => SynchronizationManager.StartLQLRecalibrationConfigurationSessionWithJob(jobListItem, out information, out recipe));
            syncInformation = information;
            acquisitionRecipeBase = recipe;
            return result;
        }

        /// <summary>
        /// Opens a configuration session of the master on its default job for the operating mode;
        /// the slaves that did not take the job are named to the user.
        /// </summary>
        public static bool StartMasterConfigurationSessionWithDefaultJob(string defaultJobId, bool setAsStartupJob, EnumOpModeType operatingMode,
            EnumClusterOperatingMode? clusterOperatingMode, out ISynchronizationInformationExtended syncInformation, out IImageAcquisitionRecipeBase acquisitionRecipeBase)
        {
            ISynchronizationInformationExtended information = null;
            IImageAcquisitionRecipeBase recipe = null;
            IList<IIVSSlave> failedOnSlaves = null;
            bool result = run(() => SynchronizationManager.StartMasterConfigurationSessionWithDefaultJob(defaultJobId, setAsStartupJob, out information,
                operatingMode, clusterOperatingMode, out failedOnSlaves, out recipe));
            syncInformation = information;
            acquisitionRecipeBase = recipe;
            if (result && failedOnSlaves != null && failedOnSlaves.Count > 0)
            {
                var names = new List<string>();
                foreach (var slave in failedOnSlaves)
                {
                    names.Add(slave.FamilyName + " " + slave.ModelName);
                }
                WindowManager.Instance.ShowMessageBox(
                    WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(SLAVES_FAILED_TRANSLATION_ID) + "\n" + string.Join("\n", names));
            }
            return result;
        }

        /// <summary>
        /// Connects again to the device whose connection was lost and reopens its session.
        /// </summary>
        public static bool Reconnect(out IImageAcquisitionRecipeBase startRecipe)
        {
            IImageAcquisitionRecipeBase recipe = null;
            bool result = run(() => SynchronizationManager.Reconnect(out recipe));
            startRecipe = recipe;
            return result;
        }

        private static bool run(Action request)
        {
            try
            {
                request();
                return true;
            }
            catch (Exception exception)
            {
                ManageException(exception);
                return false;
            }
        }
    }
}
