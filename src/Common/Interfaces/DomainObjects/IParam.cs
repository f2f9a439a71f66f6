/*
 * Untyped parameter contract: an XPath-located node with visibility, occurrence and value limits,
 * adjust, image and result flags, enum sources, formatting and its own cross condition rule set.
 */
using System.Collections.Generic;
using Common.Enums;
using BaseInterfaces.CrossConditionRules;
using BaseInterfaces.Enums;
using Common.Helpers;
namespace Common.Interfaces.DomainObjects
{
    public interface IParam : IXPath, IUserVisibilityItem, ICrossConditionRuleParamPropertiesContainter, IRuleSetContainer
    {
        /// <summary>
        /// Settable here, while IDomainObjectBase exposes visibility as read-only.
        /// </summary>
        VisibilityState VisibilityState { get; set; }
        decimal MinOccurs { get; }
        decimal MaxOccurs { get; }
        string TranslationId { get; }
        VisibilityState DefaultVisibility { get; }
        double MinValue { get; }
        double MaxValue { get; }
        AdjustabilityTypes Adjustability { get; }
        string AdjustShortcut { get; }
        NeedAcquireImageEnum NeedAcquireImage { get; }
        NeedGetResultEnum NeedGetResult { get; }
        string EnumName { get; }
        /// <summary>
        /// Both sources map integer keys to strings, for enum-like parameters.
        /// </summary>
        Dictionary<int, string> EnumSource { get; }
        Dictionary<int, string> ItemsSource { get; }
        /// <summary>
        /// Default limits sit beside MinValue and MaxValue, which may differ from them.
        /// </summary>
        double DefaultMinValue { get; }
        double DefaultMaxValue { get; }
        int DecimalFormat { get; }
        /// <summary>
        /// Reads the value as text without the caller knowing the parameter's type.
        /// </summary>
        string GetStringValue();
        int VisualTemplate { get; }
        NeedResetEnum NeedReset { get; }
    }
}
