using System;
using Common.Interfaces.Job.Base;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Holder of the success conditions of a tool.
    /// </summary>
    public interface ISuccessConditionsType : IChoiceItem
    {
        void ImageProcessingToolNameChanged(object sender, EventArgs e);
    }
}
