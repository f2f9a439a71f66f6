using System.IO;

namespace BaseInterfaces
{
    /// <summary>
    /// Region of interest that can be sent to the device in its serialized form.
    /// </summary>
    public interface IRoiBase
    {
        MemoryStream Serialize();
    }
}
