using System.Collections.Generic;
using DomainObjectsInterfaces.Interfaces.Job.CrossConditionRules;

namespace DomainObjectsInterfaces.CcrInterfaces
{
    /// <summary>
    /// Rule whose conditions of one kind must all hold before the common target is changed.
    /// </summary>
    public interface IAndRule : IExecutableRule
    {
        List<IHideRuleBase> HideRulesSet { get; set; }

        List<IEnableRuleBase> EnableRulesSet { get; set; }

        List<IRangeRuleBase> RangeRulesSet { get; set; }

        List<IChooseRuleBase> ChooseRulesSet { get; set; }
    }
}
