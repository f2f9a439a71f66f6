namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// HMI autolearn settings.
    /// </summary>
    public interface IHmiAutolearnType
    {
    }
}
