using DomainObjectsInterfaces.CcrInterfaces;

namespace DomainObjects.CrossConditionRules.CcrInterfaces
{
    /// <summary>
    /// Enable rule whose affecting range is taken IN or OUT by its operator.
    /// </summary>
    public interface IEnableRule : IEnableRuleBase, IRangeOperatorRule
    {
    }
}
