namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Output channel reference of the job model.
    /// </summary>
    public interface IOutputChannelReferenceType
    {
    }
}
