using System.Collections.Generic;
using BaseInterfaces.CrossConditionRules;
using BaseInterfaces.Enums;
using Common.Interfaces.DomainObjects;

namespace DomainObjectsInterfaces.CcrInterfaces
{
    /// <summary>
    /// Rule that runs its rule set once for each node its selector picks out.
    /// </summary>
    public interface IForeachRule : ICrossConditionRule
    {
        IRulesSet RuleSet { get; set; }

        string Selector { get; set; }

        void Execute(out IList<IParam> affectedParams, UserClassTypesEnum currentUser, bool executeUsabilityRules = true);
    }
}
