namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Image processing tool tree item of the job model.
    /// </summary>
    public interface IImageProcessingToolTreeItemType
    {
    }
}
