using System.Collections.Generic;
using Common.Interfaces.Job.Base;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Cutting of the code text written in a message field.
    /// </summary>
    public interface ICodeCuttingType : IChoiceItem
    {
        int CuttingMode { get; set; }
        Dictionary<int, string> EnumSource { get; }
    }
}
