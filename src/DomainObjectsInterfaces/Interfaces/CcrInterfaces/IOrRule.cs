using DomainObjectsInterfaces.Interfaces.Job.CrossConditionRules;

namespace DomainObjectsInterfaces.Interfaces.CcrInterfaces
{
    /// <summary>
    /// Rule that applies the first of its alternatives whose condition holds.
    /// </summary>
    public interface IOrRule : IExecutableRule
    {
    }
}
