/*
 * Adds a typed cross condition rule value to the visibility container.
 */
namespace BaseInterfaces.CrossConditionRules
{
    public interface ICrossConditionRuleParamGenericPropertiesContainer<T> : ICrossConditionRuleParamPropertiesContainter
    {
        T CCRValue { get; set; }
    }
}
