namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Output format conditions of a 1D decoder.
    /// </summary>
    public interface IOutputFormatCondition1DDecoderType : IToolOutputFormatCondition
    {
    }
}
