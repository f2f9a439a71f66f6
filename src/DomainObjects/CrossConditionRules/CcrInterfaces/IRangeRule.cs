/*
 * Extends IRangeRuleBase with a settable Affected string.
 */
using DomainObjectsInterfaces.CcrInterfaces;

namespace DomainObjects.CrossConditionRules.CcrInterfaces
{
    public interface IRangeRule : IRangeRuleBase
    {
        string Affected { get; set; }
    }
}
