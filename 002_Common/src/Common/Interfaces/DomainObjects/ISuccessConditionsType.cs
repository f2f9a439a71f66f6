using System;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Holder of the success conditions of a tool.
    /// </summary>
    public interface ISuccessConditionsType
    {
        object Item { get; set; }
        void ImageProcessingToolNameChanged(object sender, EventArgs e);
    }
}
