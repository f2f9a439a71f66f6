using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using BaseInterfaces;
using Common.Interfaces.DomainObjects;
using DomainObjects;
using IVS.Tests.Domain;
using Managers;
using UIController.ViewModels.JobConfigurationMode.UserControls;
using Utilities;
using Xunit;

namespace IVS.Tests.UIController
{
    /// <summary>
    /// The configuration steps the job schema carries on its job element, as SynchronizationManager
    /// hands them to the steps manager and JcmExpanderViewModel reads them: every sub-step
    /// names a job content of the core, and every tool its action buttons offer is one the task
    /// adds and the job schema accepts; what each step selects carries that
    /// step's id, so the task tree selects it without reading its Tag.
    /// </summary>
    [Collection("Domain objects")]
    public class JobConfigurationStepsTests
    {
        [Fact]
        public void StepsOfTheJobSchema_NameCoreJobContents_AndToolsTheTaskAdds()
        {
            XmlSchema schema = DomainFixture.Schema("JobSchema.xsd");
            IDomainObjectsManager manager = DomainFixture.Manager(schema);
            var appInfo = (XmlSchemaAppInfo)((XmlSchemaElement)schema.Elements[new XmlQualifiedName("job")]).Annotation.Items[0];
            var steps = appInfo.Markup.First(node => node.Name == "solverel:stepList").ChildNodes.Cast<XmlNode>().ToList();
            var subSteps = steps.SelectMany(step => step.ChildNodes.Cast<XmlNode>()).ToList();
            Assert.Equal(3, steps.Count);
            // The sub-step names JobConfigurationModeViewModel acts on, by their stepId.
            Assert.Equal(new[] { "Image Settings", "Filters / Code Settings", "Data Collection", "Operating Modes", "Output Setup", "Data Formatting" },
                subSteps.OrderBy(node => int.Parse(node.Attributes["stepId"].Value)).Select(node => node.Attributes["stepHeader"].Value));

            var core = typeof(JcmExpanderViewModel).Assembly;
            foreach (XmlNode subStep in subSteps)
            {
                string jobContent = subStep.Attributes["jobContent"].Value;
                Assert.True(core.GetType(jobContent)?.GetConstructor(new[] { typeof(Dictionary<string, string>) }) != null, jobContent);
                foreach (XmlNode tool in subStep.ChildNodes)
                {
                    // Each tool on a job of its own: a task holds one fieldbus at a time.
                    IJobBase job = manager.GetJobInstance();
                    Assert.True(job.Parse(new MemoryStream(TestJob.Xml())));
                    var task = (Task)job.Task;
                    string name = tool.Attributes["toolName"].Value, kind = tool.Attributes["displayName"].Value;
                    // A keyed tool (protocol index, passthrough) only shows its button:
                    // ConfigurationStepButtonsTests.
                    if (kind == name) continue;
                    // OnAddChannel, OnAddFieldbus and OnAddTool (the tool kind first, the searching
                    // symbology second).
                    object added = kind == "channel" ? task.AddChannel(name)
                        : kind == "fieldbus" ? (object)task.AddFieldbus(name)
                        : task.Att.GetImageProcessingTool(kind, name);
                    Assert.True(added != null, name);
                    Assert.True(XmlUtilities.IsStreamValid(new MemoryStream(job.Serialize().ToArray()), schema), name);
                }
            }
        }

        [Fact]
        public void WhatEachStepSelects_CarriesThatStep_SoTheTaskTreeSelectsItAsItIs()
        {
            IJobBase job = DomainFixture.Manager("JobSchema.xsd").GetJobInstance();
            Assert.True(job.Parse(new MemoryStream(TestJob.DefaultXml())));
            var task = (Task)job.Task;
            var recipe = task.Att.AbstractTaskTree.IarTreeItems.First();
            var tool = recipe.CreateIptTreeItem(task.Att.GetImageProcessingTool("setupParameter2DDecoderType", "DATA MATRIX"));
            IFieldbus fieldbus = task.AddFieldbus("modbusclientchannel");
            Assert.True(task.AddProtocolIndex() && task.AddImageDestination() && task.AddPassthroughChannel());
            var channels = new object[] { task.Channels.TcpServerChannels.Single(), task.AddChannel("udpclientchannel"), fieldbus };

            // What the step change, add and delete commands hand AbstractTaskTreeControl.SetSelectedItem
            // (OnJcsmSelectedStepSubitemChanged, OnAdd*, OnDelete*), and what the step canvases select.
            var selected = new Dictionary<int, IEnumerable<object>>
            {
                { 1, new object[] { recipe } },
                { 2, new object[] { recipe, tool } },
                { 3, new object[] { task.ResultAnalysis.First() } },
                { 4, channels.Concat(new object[] { task.OperatingMode.AcquisitionTrigger, task.OperatingMode.GeneralSettings, task.OperatingMode.GeneralSettings.AttGroups.First(), task.Inputs.First(), task.ProtocolIndexChannels.Last() }) },
                { 5, channels.Concat(task.OutputsCollection) },
                { 6, channels.Concat(new object[] { task.OutputDataFormat.OutputMessages.First(), task.ImagesDispatcher.ImagesDestination.Last(), task.ChannelsPassthrough.Last() }) },
            };
            foreach (var step in selected)
            {
                foreach (object item in step.Value)
                {
                    Assert.True(((IDomainObjectBase)item).StepButtonNumber?.Contains(step.Key) == true, step.Key + " " + item.GetType().Name);
                }
            }
        }
    }
}
