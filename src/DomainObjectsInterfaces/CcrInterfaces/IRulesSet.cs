using BaseInterfaces.CrossConditionRules;

namespace DomainObjectsInterfaces.CcrInterfaces
{
    /// <summary>
    /// The rules attached to a param or held by a foreach rule.
    /// </summary>
    public interface IRulesSet : IRuleSetBase
    {
    }
}
