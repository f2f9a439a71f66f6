namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Output format condition1 d decoder of the job model.
    /// </summary>
    public interface IOutputFormatCondition1DDecoderType
    {
    }
}
