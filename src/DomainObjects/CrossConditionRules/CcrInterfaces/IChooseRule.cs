using System.Xml.Serialization;
using DomainObjectsInterfaces.CcrInterfaces;

namespace DomainObjects.CrossConditionRules.CcrInterfaces
{
    /// <summary>
    /// Extends the base choose rule with the relative XPath of the affected value.
    /// </summary>
    public interface IChooseRule : IChooseRuleBase
    {  
        /// <summary>
        /// This property should contain part of XPath to "value" item (Same as "AffectedXPath" in Condition rule)
        /// Like this: "Switch/SwitchResult/Text/Value"
        /// (/ResultContainer/TResults/ResultProxyStub/Item/Switch/SwitchResult/Text/Value)
        /// </summary>
        string Affected { get; set; }
    }
}
