namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Id net channel of the job model.
    /// </summary>
    public interface IIdNetChannelType
    {
    }
}
