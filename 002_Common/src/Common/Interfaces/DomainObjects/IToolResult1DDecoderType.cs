namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Tool result1 d decoder of the job model.
    /// </summary>
    public interface IToolResult1DDecoderType
    {
    }
}
