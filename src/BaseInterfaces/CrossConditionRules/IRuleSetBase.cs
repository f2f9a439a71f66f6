/*
 * Exposes the list of cross condition rules that make up a rule set.
 */
using System.Collections.Generic;

namespace BaseInterfaces.CrossConditionRules
{
    public interface IRuleSetBase
    {
        IList<ICrossConditionRule> RulesList { get; }
    }
}
