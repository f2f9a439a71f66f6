namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Success conditions postal codes decoder of the job model.
    /// </summary>
    public interface ISuccessConditionsPostalCodesDecoderType
    {
    }
}
