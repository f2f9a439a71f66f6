namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Output channel reference item of the job model.
    /// </summary>
    public interface IOutputChannelReferenceItem
    {
    }
}
