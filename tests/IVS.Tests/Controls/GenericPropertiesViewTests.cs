using System;
using System.IO;
using System.Linq;
using System.Xml;
using BaseInterfaces;
using Common.Interfaces.DomainObjects;
using DomainObjects;
using DomainObjects.Base;
using DrabeVan.Controls.AbstractTaskTreeControl;
using DrabeVan.Converters;
using IVS.Tests.Domain;
using Xunit;

namespace IVS.Tests.Controls
{
    /// <summary>
    /// The generic property view: the rows it shows for an object of the default job, and
    /// how they follow the rules.
    /// </summary>
    [Collection("Domain objects")]
    public class GenericPropertiesViewTests
    {
        [Fact]
        public void ChannelOfTheDefaultJob_ItsRowsAreItsParameters_AndEditingARowEditsTheJob()
        {
            IJobBase job = DomainFixture.Manager("JobSchema.xsd").GetJobInstance();
            Assert.True(job.Parse(new MemoryStream(TestJob.DefaultXml())));
            var task = (Task)job.Task;
            var server = (DomainObjectBase)task.Channels.TcpServerChannels.Single();

            var rows = GenericPropertiesViewControl.GetRows(server);

            // The parameters it holds, and none of its XML (InnerXml, Value, Prefix...).
            Assert.Equal(new[] { "channelname", "localport" }, rows.Select(row => row.Key));
            Assert.Same(server["localport"], rows[1].Value);
            ((IParam<int>)rows[1].Value).Value = 51010;
            var saved = new XmlDocument();
            saved.Load(new MemoryStream(job.Serialize().ToArray()));
            Assert.Equal("51010", saved.SelectSingleNode("//tcpserverchannel/localport/value").InnerText);

            // A typed parameter (ServerAddress) is the one held under its key: one row.
            var client = task.AddChannel("tcpclientchannel");
            Assert.Equal(new[] { "channelname", "serveraddress", "localport" }, GenericPropertiesViewControl.GetRows(client).Select(row => row.Key));
        }

        [Fact]
        public void RowsOfTheDefaultJob_FollowTheRulesVisibility()
        {
            IJobBase job = DomainFixture.JobWithRules(TestJob.DefaultXml());
            var task = (Task)job.Task;
            var recipe = task.Att.AbstractTaskTree.IarTreeItems.First();
            var tool = recipe.CreateIptTreeItem(task.Att.GetImageProcessingTool("setupParameter1DDecoderType", "CODE 39"), -1);
            Assert.True(task.AddImageProcessingTool(tool, recipe));
            var format = ((DomainObjects.PluginObjects.ImageProcessingTool)tool.ImageProcessingTool).OutputFormatConditions.Item;
            Func<string, IParam> row = key => (IParam)GenericPropertiesViewControl.GetRows(format).Single(r => r.Key == key).Value;
            Func<IParam, object> shown = param => new VisibilityTypeConverter().Convert(param.VisibilityState, null, null, null);

            // Check digit transmission: hidden while the check digit is off, shown again when it is on.
            var transmission = row("checkdigittransmission");
            Assert.Equal(System.Windows.Visibility.Collapsed, shown(transmission));
            ((IParam<bool>)row("checkdigitstatus")).Value = true;
            Assert.Equal(System.Windows.Visibility.Visible, shown(transmission));
        }
    }
}
