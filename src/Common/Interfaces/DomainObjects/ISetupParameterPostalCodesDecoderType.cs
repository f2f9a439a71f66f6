namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Setup parameters of a postal codes decoder.
    /// </summary>
    public interface ISetupParameterPostalCodesDecoderType : ISetupParameter
    {
    }
}
