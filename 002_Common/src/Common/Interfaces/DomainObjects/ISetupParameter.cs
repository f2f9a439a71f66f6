using System;
using System.Collections.Generic;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Setup parameters of a tool.
    /// </summary>
    public interface ISetupParameter : IDomainObject
    {
        string ItemName { get; }
        Int32 Key { get; set; }
        IRoiType SearchingRoi { get; }
        Dictionary<string, uint> SupportedParentItems { get; }
    }
}
