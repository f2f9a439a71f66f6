/*
 * Typed parameter whose Value and DefaultValue share the rule-value type T.
 */
using BaseInterfaces.Enums;
using BaseInterfaces.CrossConditionRules;

namespace Common.Interfaces.DomainObjects
{
    public interface IParam<T> : IParam, ICrossConditionRuleParamGenericPropertiesContainer<T>
    {
        T Value { get; set; }
        T DefaultValue { get; }
    }
}
