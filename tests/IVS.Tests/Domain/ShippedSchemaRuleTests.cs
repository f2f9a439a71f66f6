using System.IO;
using System.Linq;
using BaseInterfaces;
using BaseInterfaces.CrossConditionRules;
using Common.Enums;
using Common.Interfaces.DomainObjects;
using DomainObjects;
using Managers;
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
            IJobBase job = DomainFixture.Manager("JobSchema.xsd").GetJobInstance();
            Assert.True(job.Parse(new MemoryStream(TestJob.Xml())));
            var users = new UserManager(Path.Combine(Path.GetTempPath(), "ivs-domain-tests"), DomainFixture.Diagnostics);
            IRulesExecutionInfo info;
            Assert.True(new global::UIController.GeneralRulesManagerFactory(DomainFixture.Diagnostics, users)
                .CreateNewGeneralRulesManager(null, null).SubscribeRootDomainObject((Job)job, out info));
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
