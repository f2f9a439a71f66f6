namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// A view that shows the result of an image processing tool.
    /// </summary>
    public interface IToolResultViewBase
    {
    }
}
