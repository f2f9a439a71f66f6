using System.Collections.Generic;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Setup parameters of a tool.
    /// </summary>
    public interface ISetupParameter : IDomainObject, IKeyItem
    {
        string ItemName { get; }
        IRoiType SearchingRoi { get; }
        Dictionary<string, uint> SupportedParentItems { get; }
    }
}
