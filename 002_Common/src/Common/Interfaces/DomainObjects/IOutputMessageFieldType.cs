namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Output message field of the job model.
    /// </summary>
    public interface IOutputMessageFieldType
    {
    }
}
