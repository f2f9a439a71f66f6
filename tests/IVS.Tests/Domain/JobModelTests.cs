using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using BaseInterfaces;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Job.Base;
using DomainObjects;
using DomainObjects.PluginObjects;
using DomainObjects.PluginObjects.OutputDataformat;
using DomainObjects.PluginObjects.PassthroughChannels;
using DomainObjects.PluginObjects.ResultAnalys;
using Managers;
using Utilities;
using Xunit;

namespace IVS.Tests.Domain
{
    /// <summary>
    /// The job model as opening, saving and configuring a job use it: a job read from the device's XML into domain
    /// objects, edited, copied and written back, valid against the job schema the program embeds.
    /// </summary>
    [Collection("Domain objects")]
    public class JobModelTests
    {
        private readonly IDomainObjectsManager _manager = DomainFixture.Manager("JobSchema.xsd");

        private IJobBase Load(byte[] xml)
        {
            IJobBase job = _manager.GetJobInstance();
            Assert.True(XmlUtilities.IsStreamValid(new MemoryStream(xml), DomainFixture.Schema("JobSchema.xsd")));
            Assert.True(job.Parse(new MemoryStream(xml)));
            return job;
        }

        private static byte[] Save(IJobBase job)
        {
            byte[] xml = job.Serialize().ToArray();
            Assert.True(XmlUtilities.IsStreamValid(new MemoryStream(xml), DomainFixture.Schema("JobSchema.xsd")));
            return xml;
        }

        private static IParam<int> Exposure(IJobBase job)
        {
            var recipe = ((Task)job.Task).Att.ImageAcquisitionSettings.ImageAcquisitionRecipes.Single();
            return (IParam<int>)((IDomainObject)recipe.CroppingRegions.Single())["exposuretime"];
        }

        [Fact]
        public void ParsedJob_KeepsAChangedParameterThroughSavingAndLoading()
        {
            IJobBase job = Load(TestJob.Xml());
            Assert.Equal(500, Exposure(job).Value);

            Exposure(job).Value = 800;
            ((Job)job).Description = "Edited";
            IJobBase reloaded = Load(Save(job));

            Assert.Equal(800, Exposure(reloaded).Value);
            Assert.Equal("Edited", ((Job)reloaded).Description);
            // References between elements survive too: the iar tree item still points at its recipe.
            var task = (Task)reloaded.Task;
            Assert.Same(task.Att.ImageAcquisitionSettings.ImageAcquisitionRecipes.Single(), task.Att.AbstractTaskTree.IarTreeItems.Single().ImageAcquisitionRecipe);
        }

        [Fact]
        public void CopiedJob_WritesTheSameXml()
        {
            IJobBase job = Load(TestJob.Xml());
            var copy = (IJobBase)((ICloneable)job).Clone();

            Assert.Equal(Encoding.UTF8.GetString(Save(job)), Encoding.UTF8.GetString(Save(copy)));
        }

        /// <summary>
        /// A job whose encoder reads an input (encoder type 0) with no input chosen yet loads: the
        /// task then has no input whose debouncing time it hides.
        /// </summary>
        [Fact]
        public void JobWithAnInputEncoderButNoInputChosen_Loads()
        {
            string xml = Encoding.UTF8.GetString(TestJob.Xml()).Replace("<encodertype><value>1</value></encodertype>", "<encodertype><value>0</value></encodertype>");
            var task = (Task)Load(Encoding.UTF8.GetBytes(xml)).Task;

            Assert.Empty(((EncoderSensorType)task.Sensors.EncoderSensor).InputEvents);
        }

        [Fact]
        public void AddedChannel_IsSaved_AndARemovedChannelLeavesNoMessageReference()
        {
            IJobBase job = Load(TestJob.Xml());
            var task = (Task)job.Task;
            var message = task.OutputDataFormat.OutputMessages.Single();
            var tcpServer = task.Channels.TcpServerChannels.Single();
            Assert.Equal(tcpServer.ParamId, message.OutputChannelReferences.Single().RefKey);

            IChannel udp = task.AddChannel("udpclientchannel");
            Assert.NotNull(udp);
            task.RemoveItem(tcpServer);

            Assert.Empty(task.Channels.TcpServerChannels);
            Assert.Empty(message.OutputChannelReferences);
            var reloaded = (Task)Load(Save(job)).Task;
            Assert.Equal(udp.ParamId, ((IParamId)reloaded.Channels.UdpClientChannels.Single()).ParamId);
            Assert.Empty(reloaded.Channels.TcpServerChannels);
        }

        /// <summary>
        /// A channel taken off an att group (the connection deleted on the operating mode canvas,
        /// DesignerCanvas.RemoveConnection) is no longer the group's trigger.
        /// </summary>
        [Fact]
        public void ChannelTakenOffAnAttGroup_IsNoLongerItsTrigger()
        {
            var task = (Task)Load(TestJob.Xml()).Task;
            var group = (AttGroups)task.OperatingMode.GeneralSettings.AttGroups.Single();
            var tcpServer = task.Channels.TcpServerChannels.Single();
            Assert.Equal(tcpServer.ParamId, group.ChannelEvents.Single().RefKey);
            // A group always has a trigger: it falls back to another channel.
            Assert.NotNull(task.AddChannel("udpclientchannel"));

            group.RemoveEvent(tcpServer);

            Assert.DoesNotContain(tcpServer.ParamId, group.ChannelEvents.Select(channelEvent => channelEvent.RefKey));
        }

        [Fact]
        public void AddedRecipe_IsDeletedAgain_AndTheTaskDisposesWhenTheViewCloses()
        {
            string templates = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates");
            var task = (Task)Load(TestJob.DefaultXml()).Task;
            IHardwareInfoBase hardware = DomainFixture.Manager("HardwareInfoSchema.xsd").GetHardwareInfoInstance();
            Assert.True(hardware.Parse(new MemoryStream(File.ReadAllBytes(Path.Combine(templates, "HardwareInfo.xml")))));
            task.AddImageAcquisitionRecipe(hardware.AcquisitionSensor, hardware);
            var added = task.Att.AbstractTaskTree.IarTreeItems.Last();
            Assert.Equal(2, task.Att.ImageAcquisitionSettings.ImageAcquisitionRecipes.Count);

            task.RemoveImageAcquisitionRecipe(added.ImageAcquisitionRecipe, added);

            Assert.NotSame(added.ImageAcquisitionRecipe, task.Att.ImageAcquisitionSettings.ImageAcquisitionRecipes.Single());
            Assert.NotSame(added, task.Att.AbstractTaskTree.IarTreeItems.Single());
            task.Dispose();
        }

        /// <summary>
        /// A protocol index field of a message (as the fields editor adds one) let go of: the
        /// task's protocol indexes stay, in the saved job too.
        /// </summary>
        [Fact]
        public void ProtocolIndexFieldLetGo_LeavesTheTasksProtocolIndexes()
        {
            IJobBase job = Load(TestJob.DefaultXml());
            var task = (Task)job.Task;
            Assert.NotNull(task.AddChannel("udpclientchannel"));
            Assert.True(task.AddProtocolIndex());
            var field = task.OutputDataFormat.OutputMessages.First().GetMessageField();
            field.FieldType.FieldTypeElementName = "protocolindexfieldtype";
            var protocolIndexField = (ProtocolIndexFieldType)field.FieldType.Item;

            protocolIndexField.Dispose();

            Assert.Single(task.ProtocolIndexChannels);
            Assert.Single(((Task)Load(Save(job)).Task).ProtocolIndexChannels);
        }

        [Fact]
        public void PassthroughAndProtocolIndex_OfferTheJobsChannelsAsSource_AndThePickedOneIsSaved()
        {
            IJobBase job = Load(TestJob.DefaultXml());
            var task = (Task)job.Task;
            Assert.NotNull(task.AddChannel("udpclientchannel"));
            Assert.True(task.AddPassthroughChannel());
            Assert.True(task.AddProtocolIndex());
            var passthrough = (ChannelsPassThroughType)task.ChannelsPassthrough.Single();
            var protocolIndex = (ProtocolIndexType)task.ProtocolIndexChannels.Single();
            // What the property views are given (GetPropertyViewHelper), and the list they bind.
            passthrough.ChannelsContext = protocolIndex.ChannelsContext = task.Channels;
            passthrough.FieldbusContext = protocolIndex.FieldbusContext = task.Fieldbuses;
            var offers = new[]
            {
                Tuple.Create(passthrough.InputChannelReferenceItems, passthrough.SourceChannelReference, task.Channels.InputChannelsPassthroughSet, (Action<object>)(item => passthrough.SelectedChannel = item)),
                Tuple.Create(protocolIndex.InputChannelReferenceItems, protocolIndex.SourceChannelReference, task.Channels.InputChannelsProtocolIndexSet, (Action<object>)(item => protocolIndex.SelectedChannel = item)),
            };
            var picked = new List<int>();
            foreach (var offer in offers)
            {
                var ids = offer.Item1.Cast<IOutputChannelReferenceItem>().Select(item => ((IParamId)item.Item).ParamId).ToList();
                Assert.Equal(offer.Item3.Select(channel => channel.ParamId).OrderBy(id => id), ids.OrderBy(id => id));
                // Another channel than the source it was added with.
                picked.Add(ids.First(id => id != offer.Item2.RefKey));
                offer.Item4(offer.Item1[ids.IndexOf(picked.Last())]);
            }

            var reloaded = (Task)Load(Save(job)).Task;
            Assert.Equal(picked, new[] { reloaded.ChannelsPassthrough.Single().SourceChannelReference.RefKey, reloaded.ProtocolIndexChannels.Single().SourceChannelReference.RefKey });
        }

        /// <summary>
        /// A tool dropped on a filter in the configuration view's task tree: DropTreeDrop (once its
        /// DragDropTool has put the image's tool under the filter's, SetVisionToolChild) moves it
        /// under the filter in the job.
        /// </summary>
        [Fact]
        public void ToolDroppedOnAFilter_IsTheFiltersChildInTheSavedJob()
        {
            IJobBase job = Load(TestJob.DefaultXml());
            var task = (Task)job.Task;
            var recipe = task.Att.AbstractTaskTree.IarTreeItems.Single();
            task.Att.CurrentIarTreeItem = recipe;
            var tools = new[] { Tuple.Create("setupParameterFilterType", ""), Tuple.Create("setupParameter2DDecoderType", "DATA MATRIX") }
                .Select(kind => recipe.CreateIptTreeItem(task.Att.GetImageProcessingTool(kind.Item1, kind.Item2))).ToList();
            Assert.All(tools, tool => Assert.True(task.AddImageProcessingTool(tool, recipe)));
            Assert.True(tools[0].CheckIsCompatible(tools[1], false));

            task.Att.MoveImageProcessingTool(tools[1], tools[0]);

            var filter = ((Task)Load(Save(job)).Task).Att.AbstractTaskTree.IarTreeItems.Single().ChildItems.Single();
            Assert.Equal(tools[0].RefKey, filter.RefKey);
            Assert.Equal(tools[1].RefKey, filter.ChildItems.Single().RefKey);
        }

        /// <summary>
        /// A field taken out of the message of an expression analysis (as the fields editor takes
        /// it out of MessageFields) no longer counts among the fields of its label.
        /// </summary>
        [Fact]
        public void FieldTakenOutOfAnExpressionMessage_LeavesItsLabel()
        {
            string xml = Encoding.UTF8.GetString(TestJob.Xml())
                .Replace("<antype><value>2</value></antype>", "<antype><value>1</value></antype>")
                .Replace("resultpresentation", "resultexpression")
                .Replace("<successevent ", "<goodreadevent ");
            var task = (Task)Load(Encoding.UTF8.GetBytes(xml)).Task;
            var recipe = task.Att.AbstractTaskTree.IarTreeItems.Single();
            task.Att.CurrentIarTreeItem = recipe;
            // A tool added to an expression analysis gets a label and a message field that refers to it.
            Assert.True(task.AddImageProcessingTool(recipe.CreateIptTreeItem(task.Att.GetImageProcessingTool("setupParameter2DDecoderType", "DATA MATRIX")), recipe));
            var message = task.OutputDataFormat.OutputMessages.Single();
            var label = task.ResultAnalysis.Single().ExpressionType.Labels.Single();
            var field = message.MessageFields.Last();
            Assert.Contains(field.FieldType.Item, label.ReferedFields);

            message.MessageFields.Remove(field);

            Assert.Empty(label.ReferedFields);
        }

        /// <summary>
        /// Attention groups, one per recipe, deleted down to one: the group left holds the
        /// recipes in acquisition order again, in the saved job too.
        /// </summary>
        [Fact]
        public void AttGroupsDeletedDownToOne_HoldTheRecipesInAcquisitionOrder()
        {
            string templates = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates");
            IJobBase job = Load(TestJob.DefaultXml());
            var task = (Task)job.Task;
            IHardwareInfoBase hardware = DomainFixture.Manager("HardwareInfoSchema.xsd").GetHardwareInfoInstance();
            Assert.True(hardware.Parse(new MemoryStream(File.ReadAllBytes(Path.Combine(templates, "HardwareInfo.xml")))));
            task.AddImageAcquisitionRecipe(hardware.AcquisitionSensor, hardware);
            task.AddImageAcquisitionRecipe(hardware.AcquisitionSensor, hardware);
            var settings = (GeneralOpModeSettings)task.OperatingMode.GeneralSettings;
            settings.GroupSelectionCriteria = 1;
            Assert.Equal(3, settings.AttGroups.Count);

            task.RemoveItem(settings.AttGroups.First());
            task.RemoveItem(settings.AttGroups.Last());

            var recipes = task.Att.ImageAcquisitionSettings.ImageAcquisitionRecipes.Select(recipe => ((IParamId)recipe).ParamId).ToList();
            var saved = ((Task)Load(Save(job)).Task).OperatingMode.GeneralSettings.AttGroups.Single();
            Assert.Equal(recipes, saved.TreeItemsList.Select(item => ((IReferencable)item).RefKey));
        }

        /// <summary>
        /// An expression analysis over a decoder whose output field was deleted: after loading,
        /// the expression follows the decoder's symbology, and removing the last label empties it.
        /// </summary>
        [Fact]
        public void ExpressionLabel_FollowsAToolRenameAfterLoading_AndGoesWithTheLastLabel()
        {
            IJobBase job = Load(TestJob.DefaultXml());
            var task = (Task)job.Task;
            task.ChangeResultExpressionType(typeof(IResultExpressionDataType));
            var recipe = task.Att.AbstractTaskTree.IarTreeItems.Single();
            task.Att.CurrentIarTreeItem = recipe;
            Assert.True(task.AddImageProcessingTool(recipe.CreateIptTreeItem(task.Att.GetImageProcessingTool("setupParameter2DDecoderType", "DATA MATRIX")), recipe));
            var message = task.OutputDataFormat.OutputMessages.Single(m => m.MessageFields.Any(f => f.FieldType.Item is IExpressionIdToolFieldType));
            message.MessageFields.Remove(message.MessageFields.Single(f => f.FieldType.Item is IExpressionIdToolFieldType));

            var reloaded = (Task)Load(Save(job)).Task;
            var expression = (ExpressionType)reloaded.ResultAnalysis.Single().ExpressionType;
            var decoder = (IDomainObject)((IChoiceItem)reloaded.Att.ImageProcessingTools.Single().SetupParameters).Item;
            Assert.Equal("(DATA MATRIX)", expression.Expression);
            ((IParam<int>)decoder["searchingsymbology"]).Value = 1;
            Assert.Equal("(QR CODE)", expression.Expression);

            expression.RemoveLabel(expression.Labels.Single());
            Assert.Empty(expression.ResultElementTypes);
            Assert.Equal("", expression.Expression);
        }

        /// <summary>
        /// A job, hardware info, environment or results file broken on a curly brace: the load
        /// error names the brace, and the file is refused (logged), not thrown out of the parse.
        /// </summary>
        [Fact]
        public void FilesBrokenOnACurlyBrace_AreRefused()
        {
            Func<string, MemoryStream> broken = root => new MemoryStream(Encoding.UTF8.GetBytes("<" + root + "><{value>"));

            Assert.False(_manager.GetJobInstance().Parse(broken("job")));
            Assert.False(DomainFixture.Manager("HardwareInfoSchema.xsd").GetHardwareInfoInstance().Parse(broken("hardwareinfo")));
            Assert.False(DomainFixture.Manager("EnvironmentSchema.xsd").GetEnvironmentInstance().Parse(broken("Environment")));
            Assert.False(((Common.Interfaces.IParsable)DomainFixture.Manager("ResultsSchema.xsd").GetAttResultsInstance()).Parse(broken("attresult")));
        }

        /// <summary>
        /// An environment file that holds another element is not read into the environment; the
        /// environment still reports the user's later edits.
        /// </summary>
        [Fact]
        public void EnvironmentNotReadFromAnotherFile_StillReportsEdits()
        {
            string templates = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates");
            var environment = (PluginCurrentModelEnvironmentSettings)DomainFixture.Manager("EnvironmentSchema.xsd").GetEnvironmentInstance();
            environment.Parse(new MemoryStream(File.ReadAllBytes(Path.Combine(templates, "HardwareInfo.xml"))));
            var changed = new List<string>();
            environment.ParamChangedEvent += (name, owner) => changed.Add(name);

            environment.DeviceName = "Line 2";

            Assert.NotEmpty(changed);
        }

        /// <summary>
        /// A diagnostic message asked for when the device's schema allows no more (the
        /// configuration view then shows its MaxOccurs warning): the task still reports the user's
        /// later edits.
        /// </summary>
        [Fact]
        public void DiagnosticMessageRefusedAtItsLimit_TheTaskStillReportsEdits()
        {
            string schemaText;
            var assembly = typeof(Job).Assembly;
            using (var reader = new StreamReader(assembly.GetManifestResourceStream(assembly.GetName().Name + ".Resources.JobSchema.xsd")))
            {
                schemaText = reader.ReadToEnd();
            }
            const string unbounded = "name=\"diagnosticmessage\" type=\"diagnosticMessageType\" minOccurs=\"0\" maxOccurs=\"unbounded\"";
            Assert.Contains(unbounded, schemaText);
            var schema = XmlUtilities.GetSchemaFromStream(new MemoryStream(Encoding.UTF8.GetBytes(schemaText.Replace(unbounded, unbounded.Replace("unbounded", "1")))));
            IJobBase job = DomainFixture.Manager(schema).GetJobInstance();
            Assert.True(job.Parse(new MemoryStream(TestJob.DefaultXml())));
            var task = (Task)job.Task;
            while (task.OutputDataFormat.DiagnosticMessages.Count < 1)
            {
                Assert.NotNull(task.AddNewMessage());
            }
            Assert.Null(task.AddNewMessage());
            var changed = new List<string>();
            task.ParamChangedEvent += (name, owner) => changed.Add(name);

            Exposure(job).Value = 800;

            Assert.NotEmpty(changed);
        }
    }
}
