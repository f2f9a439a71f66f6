namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Setup parameters of a Vericode decoder.
    /// </summary>
    public interface ISetupParameterVericodeDecoderType : ISetupParameter
    {
    }
}
