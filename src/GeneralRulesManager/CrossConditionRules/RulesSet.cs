using System.Collections.Generic;
using BaseInterfaces.CrossConditionRules;
using DomainObjectsInterfaces.CcrInterfaces;

namespace GeneralRulesManager.CrossConditionRules
{
    /// <summary>
    /// Represents implementation of IRulesSet interface.
    /// </summary>
    public class RulesSet : IRulesSet
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RulesSet"/> class.
        /// </summary>
        public RulesSet()
        {
            RulesList = new List<ICrossConditionRule>();
        }

        /// <summary>
        /// Gets or sets the rules list.
        /// </summary>
        /// <value>
        /// The rules list.
        /// </value>
        public IList<ICrossConditionRule> RulesList { get; private set; }
    }
}
