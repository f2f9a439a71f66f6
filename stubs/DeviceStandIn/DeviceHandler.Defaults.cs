// Part of the device stand-in (see Program.cs): restoring defaults, as the program asks for them.
using System.Collections.Generic;
using System.IO;
using NetworkServer.Thrift;

namespace DeviceStandIn
{
    public partial class DeviceHandler
    {
        /// <summary>
        /// DefaultStartUpJobOnly drops the startup job choice; AllDefaults (the program's restore
        /// of the default environment) drops it, the environment and the device settings and keeps
        /// the jobs; DefaultSystemSettings, which the program's restore factory defaults sends
        /// (RestoreFactoryDefaults functionality), drops all that and every job.
        /// </summary>
        public ReturnType RestoreDefaults(RestoreDefaultsEnum action)
        {
            lock (this)
            {
                var drop = new List<string> { STARTUP_JOB_FILE };
                if (action != RestoreDefaultsEnum.DefaultStartUpJobOnly)
                {
                    drop.AddRange(new[] { ENVIRONMENT_FILE, PARAMETERS_FILE, ILLUMINATOR_FILE });
                }
                if (action == RestoreDefaultsEnum.DefaultSystemSettings)
                {
                    drop.AddRange(Directory.GetFiles(Path.Combine(_dataFolder, JOBS_FOLDER)));
                }
                foreach (string file in drop)
                {
                    File.Delete(Path.Combine(_dataFolder, file));
                }
                if (action == RestoreDefaultsEnum.DefaultSystemSettings)
                {
                    loadStartupJob();
                }
            }
            jobChanged();
            return ReturnType.Success;
        }
    }
}
