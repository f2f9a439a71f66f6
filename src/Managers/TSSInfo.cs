/*
 * Builds the text of the info file named by INFO_FILE_NAME, one "Label: value" line per item, and
 * returns it as an in-memory stream. The overload for a device writes family, model, serial
 * number, MAC address, current illuminator and the software component versions. The overload for a
 * slave writes only family, model and detected serial number.
 */
using System.IO;
using System.Text;
using Common.Interfaces.Device;
using Common.Interfaces;

namespace Managers
{
    /// <summary>
    /// Structure of information stored in TSS file/buffer.
    /// </summary>
    class TSSInfo
    {
        internal const string INFO_FILE_NAME = "Info.txt";

        internal static MemoryStream GetTSSInfo(IIVSDevice device)
        {
            StringWriter infoFileContent = new StringWriter();
            // The device must also be an IIVSModel, because the direct cast throws otherwise.
            infoFileContent.WriteLine("Family: " + ((IIVSModel)device).FamilyName);
            infoFileContent.WriteLine("Model: " + ((IIVSModel)device).ModelName);
            infoFileContent.WriteLine("Serial number: " + device.SerialNumber);
            infoFileContent.WriteLine("MAC address: " + (device as IEthernetDevice).PhysicalAddress);
            infoFileContent.WriteLine("Illuminator: " + device.CurrentUserIlluminator.Name);
            infoFileContent.WriteLine("Recovery version: " + device.RecoveryVersion);
            infoFileContent.WriteLine("Loader version: " + device.LoaderVersion);
            infoFileContent.WriteLine("Software version: " + device.SoftwareVersion);
            infoFileContent.WriteLine("VL version: " + device.VLVersion);
            infoFileContent.WriteLine("MVL version: " + device.MVLVersion);
            // The bytes use Encoding.Default, so non-ASCII text depends on the machine's default
            // code page; the stream built from the byte array starts at position zero and is ready
            // to read.
            return new MemoryStream(Encoding.Default.GetBytes(infoFileContent.ToString()));
        }
        internal static MemoryStream GetTSSInfo(IIVSSlave device)
        {
            StringWriter infoFileContent = new StringWriter();
            infoFileContent.WriteLine("Family: " + ((IIVSModel)device).FamilyName);
            infoFileContent.WriteLine("Model: " + ((IIVSModel)device).ModelName);
            // The serial number comes from the concrete IVSSlave's DetectedSerialNumber, not from
            // an interface member.
            infoFileContent.WriteLine("Serial number: " + (device as Devices.IVSSlave).DetectedSerialNumber);

            return new MemoryStream(Encoding.Default.GetBytes(infoFileContent.ToString()));
        }
    }
}
