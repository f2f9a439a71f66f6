using System.Linq;
using BaseInterfaces;
using Common.Enums;
using Common.Interfaces.DomainObjects;
using DomainObjects;
using Xunit;

namespace IVS.Tests.Domain
{
    /// <summary>
    /// The cross-condition rules the shipped job schema declares, run by the general rules
    /// manager as SynchronizationManager subscribes a job: an enable flag switched off takes what
    /// it enables back with it.
    /// </summary>
    [Collection("Domain objects")]
    public class ShippedSchemaRuleTests
    {
        [Fact]
        public void MultipleReadFlag_SwitchedOff_DisablesAndResetsTheMultipleReadMode()
        {
            IJobBase job = DomainFixture.JobWithRules(TestJob.Xml());
            var resultAnalysis = ((Task)job.Task).ResultAnalysis.First();
            var flag = (IParam<bool>)resultAnalysis["cangeneratemultipleread"];
            var mode = (IParam<int>)resultAnalysis["multiplereadmode"];
            Assert.Equal(VisibilityState.Disabled, ((IParam)mode).VisibilityState);

            flag.Value = true;
            mode.Value = 1;
            Assert.Equal(VisibilityState.Enabled, ((IParam)mode).VisibilityState);

            flag.Value = false;
            Assert.Equal(0, mode.Value);
            Assert.Equal(VisibilityState.Disabled, ((IParam)mode).VisibilityState);
        }
    }
}
