using System.Xml;
using DomainObjectsInterfaces.Interfaces.Job.CrossConditionRules;

namespace DomainObjectsInterfaces.CcrInterfaces
{
    /// <summary>
    /// Rule that restricts the values of the affected params while its condition holds.
    /// </summary>
    public interface IRangeRuleBase : IExecutableRule
    {
        bool CheckRangeRule(XmlElement affectingItem);

        bool ApplyRangeRule(XmlElement affectingItem, bool result);
    }
}
