namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Output format conditions of a Vericode decoder.
    /// </summary>
    public interface IOutputFormatConditionVericodeDecoderType : IToolOutputFormatCondition
    {
    }
}
