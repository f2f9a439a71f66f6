namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Hid channel of the job model.
    /// </summary>
    public interface IHidChannelType
    {
    }
}
