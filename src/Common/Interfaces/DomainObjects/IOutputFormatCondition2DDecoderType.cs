namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Output format conditions of a 2D decoder.
    /// </summary>
    public interface IOutputFormatCondition2DDecoderType : IToolOutputFormatCondition
    {
    }
}
