using System.Collections.Generic;
using System.Xml;
using BaseInterfaces.CrossConditionRules;
using BaseInterfaces.Enums;
using Common.Interfaces.DomainObjects;

namespace DomainObjectsInterfaces.Interfaces.Job.CrossConditionRules
{
    /// <summary>
    /// A cross-condition rule that can be run for a given user class, starting either at its owner
    /// param or at another node (as a foreach rule does for each node it selects).
    /// </summary>
    public interface IExecutableRule : ICrossConditionRule
    {
        /// <summary>
        /// Runs the rule and reports the params whose state it changed.
        /// </summary>
        void Execute(out IList<IParam> affectedParams, UserClassTypesEnum currentUser, XmlElement startNode = null);
    }
}
