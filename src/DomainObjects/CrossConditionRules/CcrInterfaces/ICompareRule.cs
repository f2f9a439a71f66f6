using DomainObjectsInterfaces.Interfaces.Job.CrossConditionRules;

namespace DomainObjects.CrossConditionRules.CcrInterfaces
{
    /// <summary>
    /// Rule that forces the affected value to keep a relation (equal, less, greater...) to a right
    /// operand.
    /// </summary>
    public interface ICompareRule : IExecutableRule
    {
    }
}
