/*
 * Holds the result of one rules pass: whether rules changed the object, plus per-parameter maps of
 * fired rules and of user visibility adjustments.
 */
using System.Collections.Generic;
using BaseInterfaces.CrossConditionRules;
using Common.Interfaces.DomainObjects;
using Managers;

namespace GeneralRulesManager
{
    internal class ExecutionInfo : IRulesExecutionInfo
    {
        public ExecutionInfo()
        {
            // Both maps start empty so passes add entries without null checks.
            ExecutedFirstLevelRules = new Dictionary<IParam, IList<ICrossConditionRule>>();
            ExecutedUserRules = new Dictionary<IParam, IList<ICrossConditionRule>>();
        }
        public bool ChangedByRules { get; set; }
        public IDictionary<IParam, IList<ICrossConditionRule>> ExecutedFirstLevelRules { get; set; }
        public IDictionary<IParam, IList<ICrossConditionRule>> ExecutedUserRules { get; set; }
    }
}
