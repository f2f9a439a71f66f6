namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// How the acquisition tree items are split into attention groups ("groupselectioncriteria"):
    /// not at all, or by an external input event per group.
    /// </summary>
    public enum GroupSelectionCriterion
    {
        NoGroup = 0,
        ExternalEvent = 1
    }
}
