using System.Collections.Generic;
using BaseInterfaces.CrossConditionRules;

namespace DomainObjectsInterfaces.CcrInterfaces
{
    /// <summary>
    /// Rule that switches the visibility of the affected params by the value of an affecting param.
    /// </summary>
    public interface IVisibilityRule : ICrossConditionRule
    {
        string Affected { get; set; }

        string AffectedPointer { get; set; }

        string Affecting { get; set; }

        string AffectingPointer { get; set; }

        List<int> AffectingRange { get; set; }

        string TranslationId { get; set; }

        /// <summary>
        /// Whether the affecting item fulfils the rule's condition.
        /// </summary>
        bool CheckRule(object affecting);
    }
}
