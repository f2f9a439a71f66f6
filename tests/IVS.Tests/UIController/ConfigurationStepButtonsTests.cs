using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Xml;
using System.Xml.Schema;
using BaseInterfaces;
using Common.Interfaces.DomainObjects;
using DomainObjects;
using IVS.Tests.Domain;
using Managers;
using MatrixMasterPlugin.JobContent;
using UIController.Converters;
using UIController.JobContent.ActionButtons;
using Utilities;
using Xunit;

namespace IVS.Tests.UIController
{
    /// <summary>
    /// The action buttons of the configuration steps as the job schema's step list and operating
    /// mode enumeration give them: the keyed tools that show the protocol index and passthrough
    /// buttons, the enumeration ids the operating mode buttons are shown by, the processing mode
    /// the autolearn buttons label, and the one analysis the data collection buttons switch.
    /// </summary>
    [Collection("Domain objects")]
    public class ConfigurationStepButtonsTests
    {
        private static string Constant(Type type, string name)
        {
            return (string)type.GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetRawConstantValue();
        }

        private static IJobBase ParsedJob(IDomainObjectsManager manager, byte[] xml = null)
        {
            IJobBase job = manager.GetJobInstance();
            Assert.True(job.Parse(new MemoryStream(xml ?? TestJob.Xml())));
            return job;
        }

        [Fact]
        public void OperatingModeAndDataFormattingSteps_CarryTheProtocolIndexAndPassthroughKeys_WhoseObjectsTheSchemaAccepts()
        {
            XmlSchema schema = DomainFixture.Schema("JobSchema.xsd");
            IDomainObjectsManager manager = DomainFixture.Manager(schema);
            var appInfo = (XmlSchemaAppInfo)((XmlSchemaElement)schema.Elements[new XmlQualifiedName("job")]).Annotation.Items[0];
            var subSteps = appInfo.Markup.First(node => node.Name == "solverel:stepList").ChildNodes.Cast<XmlNode>()
                .SelectMany(step => step.ChildNodes.Cast<XmlNode>()).ToList();

            var keyed = new Dictionary<Type, string>
            {
                { typeof(OperatingModeJobContent), Constant(typeof(OperatingModeJobContent), "protocolIndexKey") },
                { typeof(DataFormattingJobContent), Constant(typeof(DataFormattingJobContent), "channelsPassthroughKey") },
            };
            foreach (var content in keyed)
            {
                XmlNode subStep = subSteps.Single(node => node.Attributes["jobContent"].Value == content.Key.FullName);
                // JcmExpanderViewModel keys the tools by toolName; the value must not pass for a
                // channel or fieldbus kind.
                XmlNode tool = subStep.ChildNodes.Cast<XmlNode>().Single(node => node.Attributes["toolName"].Value == content.Value);
                string kind = tool.Attributes["displayName"].Value.ToLower();
                Assert.False(typeof(IChannel).Name.ToLower().Contains(kind) || typeof(IFieldbus).Name.ToLower().Contains(kind), kind);

                // What the button's command adds (OnAddProtocolIndex, OnAddPassthrougConfig).
                IJobBase job = ParsedJob(manager);
                var task = (Task)job.Task;
                Assert.True(content.Key == typeof(OperatingModeJobContent) ? task.AddProtocolIndex() : task.AddPassthroughChannel());
                Assert.True(XmlUtilities.IsStreamValid(new MemoryStream(job.Serialize().ToArray()), schema), content.Value);
            }
        }

        [Fact]
        public void OperatingModeEnumeration_OffersTheIdsTheModeButtonsAreShownBy()
        {
            IJobBase job = ParsedJob(DomainFixture.Manager("JobSchema.xsd"));
            var enumSource = ((IParam)((Task)job.Task).OperatingMode.GeneralSettings["opmodetype"]).EnumSource;
            var converter = new EnumSourceButtonVisibilityConverter();

            // Each button: the id it is shown by, and the value it sets (PARAMETER).
            var buttons = new[]
            {
                Tuple.Create(typeof(SetContinuousOpModeTypeActionButton), "ENUM_CONVERTER_PARAMETER"),
                Tuple.Create(typeof(SetContinuousOneShotOpModeTypeActionButton), "ENUM_CONVERTER_PARAMETER"),
                Tuple.Create(typeof(SetPhaseOpModeTypeActionButton), "TOOL_TIP"),
                Tuple.Create(typeof(SetPackTrackOpModeTypeActionButton), "TOOL_TIP"),
            };
            foreach (var button in buttons)
            {
                string id = Constant(button.Item1, button.Item2);
                Assert.Equal(Visibility.Visible, converter.Convert(enumSource, typeof(Visibility), id, null));
                Assert.Equal(id, enumSource[int.Parse(Constant(button.Item1, "PARAMETER"))]);
            }
        }

        [Fact]
        public void CodeAndDpmAutolearn_LabelTheRecipesProcessingMode_ByItsValue()
        {
            IJobBase job = ParsedJob(DomainFixture.Manager("JobSchema.xsd"), TestJob.DefaultXml());
            foreach (var recipe in ((Task)job.Task).Att.AbstractTaskTree.IarTreeItems)
            {
                // As OnCodeAutolearn, OnDpmAutolearn and OnStartDpmTrainFromImageDb read it.
                var mode = recipe.GeneralAttSettings["processingmode"] as IParam<int>;
                Assert.Equal("ProcessingMode.Standard", mode.ItemsSource[mode.Value]);
            }
        }

        [Fact]
        public void DataCollectionButtons_SwitchTheTasksOneAnalysisToTheirKind()
        {
            XmlSchema schema = DomainFixture.Schema("JobSchema.xsd");
            IJobBase job = ParsedJob(DomainFixture.Manager(schema), TestJob.DefaultXml());
            var task = (Task)job.Task;
            // The CommandParameter of AddCollection, AddParcel, AddMatchCode and AddPresentation.
            foreach (Type kind in new[] { typeof(IResultCollectionDataType), typeof(IResultExpressionDataType), typeof(IResultMatchCodeDataType), typeof(IResultPresentationDataType) })
            {
                // OnAddResultAnalisis swaps the kind in place when the analysis is held once.
                Assert.Equal(1, task.ResultAnalysis.First().MaxOccurs);
                task.ChangeResultExpressionType(kind);
                Assert.Single(task.ResultAnalysis);
                Assert.True(kind.IsInstanceOfType(task.ResultAnalysis.First().CollectionType.Item), kind.Name);
                Assert.True(XmlUtilities.IsStreamValid(new MemoryStream(job.Serialize().ToArray()), schema), kind.Name);
            }
        }
    }
}
