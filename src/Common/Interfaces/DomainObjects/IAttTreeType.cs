namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Task tree of the acquisition groups.
    /// </summary>
    public interface IAttTreeType : IAttTreeItemContainer
    {
    }
}
