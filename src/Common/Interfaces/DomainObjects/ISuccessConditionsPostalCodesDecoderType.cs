namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Success conditions of a postal codes decoder.
    /// </summary>
    public interface ISuccessConditionsPostalCodesDecoderType : IToolSuccessCondition
    {
    }
}
