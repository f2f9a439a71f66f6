/*
 * Gives access to the rule set held by an owning object.
 */
namespace BaseInterfaces.CrossConditionRules
{
    public interface IRuleSetContainer
    {
        IRuleSetBase RuleSet { get; }
    }
}
