namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Success conditions vericode decoder of the job model.
    /// </summary>
    public interface ISuccessConditionsVericodeDecoderType
    {
    }
}
