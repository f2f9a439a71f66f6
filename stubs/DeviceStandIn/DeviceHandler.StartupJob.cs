// Part of the device stand-in (see Program.cs): the environment served tells the startup job, as
// the program reads it (its startupJob element). The startup job is kept once, in the data
// folder's StartupJob.txt: the environment served reports it, an environment set sets it.
using System.IO;
using System.Xml;
using NetworkServer.Thrift;

namespace DeviceStandIn
{
    public partial class DeviceHandler
    {
        /// <summary>
        /// The environment held, its startupJob the device's startup job ("" for none).
        /// </summary>
        public byte[] GetEnvironment()
        {
            lock (this)
            {
                XmlDocument environment = this.environment();
                if (environment == null)
                {
                    return new byte[0];
                }
                XmlNode startup = environment.SelectSingleNode("/Environment/startupJob/value");
                if (startup != null)
                {
                    startup.InnerText = startupJobName() ?? "";
                }
                return zip(save(environment), ENVIRONMENT_FILE);
            }
        }

        /// <summary>
        /// The environment is kept; its startupJob becomes the device's startup job ("" for none).
        /// </summary>
        public ReturnType SetEnvironment(byte[] environmentXml)
        {
            byte[] environment = unzip(environmentXml);
            XmlDocument document = load(environment);
            if (document == null)
            {
                return ReturnType.Failure;
            }
            lock (this)
            {
                File.WriteAllBytes(Path.Combine(_dataFolder, ENVIRONMENT_FILE), environment);
                XmlNode startup = document.SelectSingleNode("/Environment/startupJob/value");
                if (startup != null && startup.InnerText == "")
                {
                    File.Delete(Path.Combine(_dataFolder, STARTUP_JOB_FILE));
                }
                else if (startup != null)
                {
                    File.WriteAllText(Path.Combine(_dataFolder, STARTUP_JOB_FILE), startup.InnerText);
                }
            }
            return ReturnType.Success;
        }
    }
}
