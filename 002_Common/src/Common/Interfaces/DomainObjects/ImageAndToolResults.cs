using System.Collections.Generic;
using System.Windows.Media;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Film-strip entry: an acquired image with the tool results the device returned for it.
    /// </summary>
    public class ImageAndToolResults : IImageAndToolResult
    {
        public int IarId { get; set; }
        public ImageSource Image { get; set; }
        public IList<ImageSource> ImagesResult { get; set; }
        public bool IsJustAdded { get; set; }
        public int Ppi { get; set; }
        public int ProcessingTime { get; set; }
        public IAttResultType Results { get; set; }
    }
}
