using DomainObjectsInterfaces.Interfaces.Job.CrossConditionRules;

namespace DomainObjectsInterfaces.CcrInterfaces
{
    /// <summary>
    /// Rule that enables the affected params while its condition holds.
    /// </summary>
    public interface IEnableRuleBase : IVisibilityRule, IExecutableRule
    {
    }
}
