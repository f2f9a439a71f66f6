using System.Collections.Generic;
using System.IO;
using System.Xml.Schema;
using BaseInterfaces;

namespace Managers.DevicesManager
{
    /// <summary>
    /// One decoding cycle's output as the communication interface receives it: the raw results
    /// stream is parsed into ToolsResults against ResultsSchema before it reaches listeners.
    /// </summary>
    public class DeviceData : IDeviceData
    {
        public int IarId { get; set; }
        public IPhaseInfo PhaseInfo { get; set; }
        public IImageInfo ImageInfo { get; set; }

        public MemoryStream IarImage { get; set; }
        public IAttResultBase ToolsResults { get; set; }
        public IList<MemoryStream> ImagesResult { get; set; }
        public MemoryStream ImageFocusLine { get; set; }
        public bool IarImageScaled { get; set; }

        /// <summary>
        /// Results as received, before parsing.
        /// </summary>
        internal MemoryStream ToolsResultsStream { get; set; }

        /// <summary>
        /// Schema the results stream is written against.
        /// </summary>
        internal XmlSchema ResultsSchema { get; set; }
    }
}
