namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Output format conditions of a postal codes decoder.
    /// </summary>
    public interface IOutputFormatConditionPostalCodesDecoderType : IToolOutputFormatCondition
    {
    }
}
