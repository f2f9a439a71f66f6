using System.Collections.Generic;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Structure rules of an image acquisition recipe.
    /// </summary>
    public interface IStructureRules
    {
        Dictionary<string, uint> SupportedChildItems { get; }
        Dictionary<string, uint> SupportedParentItems { get; }
    }
}
