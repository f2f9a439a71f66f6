using DomainObjectsInterfaces.CcrInterfaces;

namespace DomainObjects.CrossConditionRules.CcrInterfaces
{
    /// <summary>
    /// Hide rule whose affecting range is taken IN or OUT by its operator.
    /// </summary>
    public interface IHideRule : IHideRuleBase, IRangeOperatorRule
    {
    }
}
