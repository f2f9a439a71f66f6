namespace DomainObjectsInterfaces.Interfaces.Job.CrossConditionRules
{
    /// <summary>
    /// Marks a usability rule: it runs only when its owner param is changed directly, never on
    /// whole-tree passes.
    /// </summary>
    public interface ICrossConditionRuleUsability
    {
    }
}
