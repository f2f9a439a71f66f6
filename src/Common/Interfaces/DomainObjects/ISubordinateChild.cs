namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Operating-mode element whose events a paramount element owns.
    /// </summary>
    public interface ISubordinateChild : IDomainObject
    {
        string ItemName { get; }
        int ParamId { get; }
    }
}
