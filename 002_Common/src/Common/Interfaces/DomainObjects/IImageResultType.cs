namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Image result of the job model.
    /// </summary>
    public interface IImageResultType
    {
    }
}
