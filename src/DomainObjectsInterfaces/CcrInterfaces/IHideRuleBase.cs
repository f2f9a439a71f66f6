using DomainObjectsInterfaces.Interfaces.Job.CrossConditionRules;

namespace DomainObjectsInterfaces.CcrInterfaces
{
    /// <summary>
    /// Rule that hides the affected params while its condition holds.
    /// </summary>
    public interface IHideRuleBase : IVisibilityRule, IExecutableRule
    {
    }
}
