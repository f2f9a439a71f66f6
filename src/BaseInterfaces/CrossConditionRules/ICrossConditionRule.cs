using System.Collections.Generic;
using Common.Interfaces;
using Common.Interfaces.DomainObjects;

namespace BaseInterfaces.CrossConditionRules
{
    /// <summary>
    /// Interface for a cross condition rule logic class that is connected
    /// to a specific parameter. When the parameter (that owns the rule) value changes,
    /// the rule is checked and updates the affected parameters too.
    /// </summary>
    public interface ICrossConditionRule
    {
        /// <summary>
        /// There are CCRules that only affect the visibility property of other parameters.
        /// This must be true in order to return false in IsConditionValid property when the
        /// rule is not applied (condition is false)
        /// </summary>
        bool AffectsVisibilityOnly { get; }
        /// <summary>
        /// List of parameters that are going to be affected by managing those parameters (that can affect the visibility, minoccurs, maxoccurs)
        /// </summary>
        IList<IParam> AffectingParams { get; }
        /// <summary>
        /// List of parameters that are going to be affected by this CC rule.
        /// </summary>
        IList<IParam> AffectedParams { get; }
        /// <summary>
        /// Whether the rule's condition currently holds. See AffectsVisibilityOnly for the case
        /// where the rule is not applied.
        /// </summary>
        bool IsConditionValid { get; }
        /// <summary>
        /// Implements CC rule logic when the owner parameter has changed and
        /// a new list of affected parameters must be set.
        /// </summary>
        /// <param name="AffectedParamsChanged">Out list of affected parameters </param>
        void Execute(out IList<IParam> AffectedParamsChanged);
        /// <summary>
        /// Returns the parameter that owns this rule logic.
        /// </summary>
        IParam OwnerParam { get; }
    }
}
