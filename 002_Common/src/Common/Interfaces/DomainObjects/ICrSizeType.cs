namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Cr size of the job model.
    /// </summary>
    public interface ICrSizeType
    {
    }
}
