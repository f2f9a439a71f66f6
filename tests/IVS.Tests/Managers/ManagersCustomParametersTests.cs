using System.IO;
using System.Linq;
using System.Xml;
using BaseInterfaces;
using Common.Interfaces.DomainObjects;
using Managers;
using UIController.ViewModels.Popups;
using Utilities;
using Xunit;

namespace IVS.Tests.Managers
{
    /// <summary>
    /// Device > Custom Parameters through the managers, against the device stand-in.
    /// </summary>
    public partial class ManagersTests
    {
        [Fact]
        public void CustomParametersOfTheDevicesJob_EditedInThePopup_AreSetOnTheDevice()
        {
            SynchronizationManager synchronization = Connect();
            ISynchronizationInformationExtended jobInformation;
            IImageAcquisitionRecipeBase startRecipe;
            synchronization.StartConfigurationSessionOnCurrentJob(out jobInformation, out startRecipe);
            // What shows the menu item (MainWindowViewModel.CurrentOnJobChange).
            Assert.True(((IJobType)jobInformation.CurrentJob).Tasks[0].IsCustomParametersPresent);

            // As CustomParametersCommand opens the popup: on a copy of the current job.
            IDomainObjectEditingInfo<IJobBase> jobEditing = synchronization.GetCurrentSynchronizationManagerJobCopy();
            var popup = new CustomParametersViewModel(jobEditing);
            var parameters = (IParamTool<string, object>)popup.CustomType;
            Assert.Equal(3, parameters.Values.OfType<IParam<int>>().Count());
            var parameter = (IParam<int>)parameters["customparameter2"];
            Assert.Equal(50, parameter.Value);
            parameter.Value = 75;

            // What the popup's Save (ConfirmSettings) does after its notice, which WindowManager
            // shows through the dispatcher's Invoke (not implemented under Mono).
            synchronization.SetCurrentSynchronizationManagerJobCopy(jobEditing);

            var deviceJob = new XmlDocument();
            deviceJob.Load(CompressionUtilities.Unzip(new MemoryStream(_device.GetCurrentJob())).Values.Single());
            Assert.Equal("75", deviceJob.SelectSingleNode("/job/task/custom/customparameter2/value").InnerText);
            Assert.Equal("250", deviceJob.SelectSingleNode("/job/task/custom/customparameter3/value").InnerText);
        }
    }
}
