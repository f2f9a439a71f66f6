namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Setup parameter2 d decoder of the job model.
    /// </summary>
    public interface ISetupParameter2DDecoderType
    {
    }
}
