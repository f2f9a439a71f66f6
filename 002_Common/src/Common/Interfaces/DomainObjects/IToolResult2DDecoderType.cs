namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Tool result2 d decoder of the job model.
    /// </summary>
    public interface IToolResult2DDecoderType
    {
    }
}
