namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Setup parameter1 d decoder of the job model.
    /// </summary>
    public interface ISetupParameter1DDecoderType
    {
    }
}
