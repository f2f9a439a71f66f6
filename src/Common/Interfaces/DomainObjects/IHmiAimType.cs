namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// HMI aim settings.
    /// </summary>
    public interface IHmiAimType
    {
    }
}
