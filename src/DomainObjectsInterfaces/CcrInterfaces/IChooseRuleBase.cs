using System.Xml;
using DomainObjectsInterfaces.Interfaces.Job.CrossConditionRules;

namespace DomainObjectsInterfaces.CcrInterfaces
{
    /// <summary>
    /// Rule that sets the affected params to one value set or another by its condition.
    /// </summary>
    public interface IChooseRuleBase : IExecutableRule
    {
        bool CheckSetToChoose(XmlElement affectingItem);

        bool ApplySetToChooseRule(XmlElement affectingItem, bool result);
    }
}
