/*
 * Read-only bundle for one device result, with images as MemoryStreams plus info and tool results;
 * the ReceivedNewDataFromDevice events deliver it.
 */
using System.Collections.Generic;
using System.IO;
using BaseInterfaces;

namespace Managers.DevicesManager
{
    public interface IDeviceData
    {
        int IarId { get; }
        IPhaseInfo PhaseInfo { get; }
        IImageInfo ImageInfo { get; }

        MemoryStream IarImage { get; }
        IAttResultBase ToolsResults { get; }
        IList<MemoryStream> ImagesResult { get; }
        MemoryStream ImageFocusLine { get; }
        bool IarImageScaled { get; }
    }
}
