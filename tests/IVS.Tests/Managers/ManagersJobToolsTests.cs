using System;
using System.Linq;
using System.Xml;
using BaseInterfaces;
using Common.Interfaces.DomainObjects;
using Managers;
using Xunit;

namespace IVS.Tests.Managers
{
    /// <summary>
    /// Editing the job tree through the managers, against the device stand-in: decoder tools and a filter added
    /// to the edited job and deleted from it, as the configuration view model does it.
    /// </summary>
    public partial class ManagersTests
    {
        [Fact]
        public void AddedDecoderToolsAndFilter_AreInTheJobSavedOnTheDevice_AndADeletedToolIsNot()
        {
            SynchronizationManager synchronization = Connect();
            ISynchronizationInformationExtended jobInformation;
            IImageAcquisitionRecipeBase startRecipe;
            synchronization.StartConfigurationSessionOnCurrentJob(out jobInformation, out startRecipe);
            ITaskType task = ((IJobType)jobInformation.CurrentJob).Tasks.First();
            IIarTreeItemType recipe = task.Att.AbstractTaskTree.IarTreeItems.First();
            // What AddIpt does with the pair of a step's tool (OnAddTool: display name, tool name).
            Func<string, string, IImageProcessingToolTreeItemType, IImageProcessingToolTreeItemType> add = (kind, symbology, current) =>
            {
                IImageProcessingToolTreeItemType item = recipe.CreateIptTreeItem(task.Att.GetImageProcessingTool(kind, symbology), -1);
                Assert.True(current == null ? task.AddImageProcessingTool(item, recipe) : task.AddImageProcessingTool(item, recipe, current));
                return item;
            };

            // The tools' place in the job does not hang on the recipe the view shows (none yet).
            IImageProcessingToolTreeItemType oneD = add("setupParameter1DDecoderType", "CODE 39", null);
            IImageProcessingToolTreeItemType twoD = add("setupParameter2DDecoderType", "QR CODE", null);
            // A filter added beside the 1D tool takes it in; the view has the recipe shown then.
            task.Att.CurrentIarTreeItem = recipe;
            IImageProcessingToolTreeItemType filter = add("setupParameterFilterType", string.Empty, oneD);
            synchronization.SaveCurrentJob("Tools", false);

            XmlNode saved = DeviceFile("Jobs/Tools.xml").SelectSingleNode("//iartreeitem[@paramRefKey='20']");
            Func<IImageProcessingToolTreeItemType, XmlNode> tool = item => saved.SelectSingleNode("imageprocessingtool[@paramId='" + item.ImageProcessingTool.ParamId + "']");
            Assert.Equal("1", tool(oneD).SelectSingleNode("setupparameters/setupparameter1ddecoder/searchingsymbology/value").InnerText);
            Assert.Equal("1", tool(twoD).SelectSingleNode("setupparameters/setupparameter2ddecoder/searchingsymbology/value").InnerText);
            Assert.NotNull(tool(filter).SelectSingleNode("setupparameters/setupparameterfilter"));
            Assert.NotNull(saved.SelectSingleNode("tooltreeitem[@paramRefKey='" + filter.RefKey + "']/tooltreeitem[@paramRefKey='" + oneD.RefKey + "']"));

            task.RemoveImageProcessingTool(oneD);
            synchronization.SaveCurrentJob("Tools", false);

            saved = DeviceFile("Jobs/Tools.xml").SelectSingleNode("//iartreeitem[@paramRefKey='20']");
            Assert.Null(tool(oneD));
            Assert.Null(saved.SelectSingleNode(".//tooltreeitem[@paramRefKey='" + oneD.RefKey + "']"));
            Assert.NotNull(tool(twoD));
            Assert.NotNull(tool(filter));
        }
    }
}
