using System.Collections.Generic;
using System.Windows.Media;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Image of an acquisition with its tool results, as kept in the film strip.
    /// </summary>
    public interface IImageAndToolResult
    {
        int IarId { get; set; }
        ImageSource Image { get; set; }
        IList<ImageSource> ImagesResult { get; set; }
        bool IsJustAdded { get; set; }
        int Ppi { get; set; }
        int ProcessingTime { get; set; }
        IAttResultType Results { get; set; }
    }
}
