namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Output message of the job model.
    /// </summary>
    public interface IOutputMessageType
    {
    }
}
