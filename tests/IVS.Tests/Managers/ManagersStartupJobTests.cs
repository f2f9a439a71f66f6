using Managers;
using Xunit;

namespace IVS.Tests.Managers
{
    /// <summary>
    /// The device's startup job as the program reads it, from the device environment, through the
    /// managers against the device stand-in.
    /// </summary>
    public partial class ManagersTests
    {
        [Fact]
        public void SaveCurrentJob_AsStartupJob_IsTheStartupJobOfTheDeviceEnvironment()
        {
            SynchronizationManager synchronization = StartConfiguration();
            Assert.Equal("", synchronization.GetDeviceEnvironmentClone().StartupJobName);

            synchronization.SaveCurrentJob("Line1", true);

            Assert.Equal("Line1", synchronization.GetDeviceEnvironmentClone().StartupJobName);
        }
    }
}
