/*
 * Builds a translated summary of how a job changed after an environment or cross-condition rule
 * change, and writes it to the diagnostics log at Verbose level. The code only logs the summary
 * and shows nothing to the user.
 */
using Common.Interfaces;
using ApplicationDiagnostics;
using Common.Interfaces.Device;
using Common.Interfaces.DomainObjects;
using Managers;
using UIController.Base;

namespace UIController.Helpers
{
    /// <summary>
    /// Simple helper command to log the meassage built when the user changes the environment
    /// </summary>
    public static class IJobInformationHelper
    {
        public static void ManageIJobInformation(ISynchronizationInformationExtended jobInformation)
        {
            // A null argument ends the call without writing a log entry.
            if (jobInformation == null)
            {
                return;
            }

            string mesage = string.Empty;
            IIVSDevice iivsDevice = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice;
            string deviceModel = iivsDevice.FamilyName + ":" + iivsDevice.ModelName;

            // The environment lines appear only when this flag is set. Each set sub-flag or
            // nonzero count then adds one translated line. For example, a cluster change plus
            // three added elements gives the header line, the cluster line, and the added-elements
            // text followed by " 3", each ending in a newline.
            if (jobInformation.EnvironmentRelatedChanges.SomethingChanged)
            {
                mesage += WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.SomethingChanged"
                    , "Text", "") + "\n";

                if (jobInformation.EnvironmentRelatedChanges.JobChangedForCluster)
                {
                    mesage += WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(
                        "PopupMessage.ClusterChanged", "Text", "") + "\n";
                }

                if (jobInformation.EnvironmentRelatedChanges.JobChangedForCroppingRegion)
                {
                    mesage += WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(
                        "PopupMessage.CroppingChanged", "Text", "") + "\n";
                }

                if (jobInformation.EnvironmentRelatedChanges.JobAddedElements.Count > 0)
                {
                    mesage += WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(
                        "PopupMessage.HardwareDependentElementsWereAddedToJob", "Text", "") + " " + jobInformation.EnvironmentRelatedChanges.JobAddedElements.Count + "\n";
                }

                if (jobInformation.EnvironmentRelatedChanges.JobRemovedElements.Count > 0)
                {
                    mesage += WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(
                        "PopupMessage.HardwareDependentElementsWereRemovedFromJob", "Text", "") + " " + jobInformation.EnvironmentRelatedChanges.JobRemovedElements.Count + "\n";
                }
            }
            
            // Cross-condition entries are added even when no environment change happened. Each one
            // starts on a new line, with the translated parameter name followed directly by its
            // string value and no separator.
            foreach (IParam param in jobInformation.CrossConditionRulesChanges)
            {
                mesage += "\n" + WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(
                    param.TranslationId, "Text", "") + param.GetStringValue();
            }

            // When nothing changed and there are no rule entries, an empty message is still
            // logged.
            WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Verbose, mesage);
        }
    }
}
