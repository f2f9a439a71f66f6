using System;
using System.IO;
using System.Linq;
using BaseInterfaces;
using BaseInterfaces.Enums;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects;
using Xunit;

namespace IVS.Tests.Domain
{
    /// <summary>
    /// The per-user limits the configuration view's add and delete commands and the code autolearns
    /// read (UserMinOccurs / UserMaxOccurs of the current recipe's tools and of the recipes), from
    /// the shipped job schema, on the default job a configuration session starts with.
    /// </summary>
    [Collection("Domain objects")]
    public class UserLimitsTests
    {
        [Fact]
        public void DefaultJob_HasToolAndRecipeLimitsForEveryUserClass()
        {
            IJobBase job = DomainFixture.Manager("JobSchema.xsd").GetJobInstance();
            Assert.True(job.Parse(new MemoryStream(TestJob.DefaultXml())));
            var att = ((Task)job.Task).Att;
            att.CurrentIarTreeItem = att.AbstractTaskTree.IarTreeItems.Single();
            var tools = (IUserVisibilityItem)att.CurrentIarTools;
            var recipes = (IUserVisibilityItem)att.ImageAcquisitionSettings.ImageAcquisitionRecipes;

            foreach (UserClassTypesEnum user in Enum.GetValues(typeof(UserClassTypesEnum)))
            {
                Assert.Equal(0, tools.UserMinOccurs[user]);
                Assert.Equal(10, tools.UserMaxOccurs[user]);
                Assert.Equal(1, recipes.UserMinOccurs[user]);
                Assert.Equal(10, recipes.UserMaxOccurs[user]);
            }
        }
    }
}
