namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Image processing tool of the job model.
    /// </summary>
    public interface IImageProcessingToolType
    {
    }
}
