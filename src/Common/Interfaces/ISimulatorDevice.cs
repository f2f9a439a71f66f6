/*
 * Simulator control: start flag, start parameters for an images folder and window visibility,
 * custom images folder and simulated model.
 */
using System.IO;
using Common.Interfaces.Device;

namespace Common.Interfaces
{
    public interface ISimulatorDevice
    {
        bool IsStarted { get; set; }
        IIVSDevice OnlineDevice { get; }
        bool SetStartParameters(string imagesFolderPath, bool windowVisible);
        DirectoryInfo CustomImagesFolder { get; }
        IIVSModel SimulatedModel { get; }
    }
}
