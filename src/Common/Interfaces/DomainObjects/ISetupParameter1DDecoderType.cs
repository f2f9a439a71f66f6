namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Setup parameters of a 1D decoder.
    /// </summary>
    public interface ISetupParameter1DDecoderType : ISetupParameter
    {
    }
}
