namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Setup parameters of a 2D decoder.
    /// </summary>
    public interface ISetupParameter2DDecoderType : ISetupParameter
    {
    }
}
