namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Image and tool result of the job model.
    /// </summary>
    public interface IImageAndToolResult
    {
    }
}
