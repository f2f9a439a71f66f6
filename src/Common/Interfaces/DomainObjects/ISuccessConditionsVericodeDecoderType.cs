namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Success conditions of a Vericode decoder.
    /// </summary>
    public interface ISuccessConditionsVericodeDecoderType : IToolSuccessCondition
    {
    }
}
