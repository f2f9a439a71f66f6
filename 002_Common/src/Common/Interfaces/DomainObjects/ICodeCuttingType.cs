using System.Collections.Generic;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Cutting of the code text written in a message field.
    /// </summary>
    public interface ICodeCuttingType
    {
        int CuttingMode { get; set; }
        Dictionary<int, string> EnumSource { get; }
        object Item { get; }
    }
}
