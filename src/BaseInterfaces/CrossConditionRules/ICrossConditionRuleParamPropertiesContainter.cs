using Common.Enums;
namespace BaseInterfaces.CrossConditionRules
{
    /// <summary>
    /// This interface is for CC Rule container properties setter and getter
    /// </summary>
    public interface ICrossConditionRuleParamPropertiesContainter
    {
        /// <summary>
        /// Visibility written by cross-condition rules, kept apart from the user-set visibility.
        /// </summary>
        VisibilityState CCRVisibility { get; set; }
    }
}
