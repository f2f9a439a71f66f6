namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Setup parameter postal codes decoder of the job model.
    /// </summary>
    public interface ISetupParameterPostalCodesDecoderType
    {
    }
}
