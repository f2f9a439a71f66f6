namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Item whose visibility a cross-condition rule may have changed; user-class rules leave such an
    /// item to the rule.
    /// </summary>
    public interface ICcrVisibilityItem
    {
        bool IsChangedByCcr { get; set; }
    }
}
