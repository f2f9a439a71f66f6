namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Global info field of the job model.
    /// </summary>
    public interface IGlobalInfoFieldType
    {
    }
}
