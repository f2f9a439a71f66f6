namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Success conditions1 d decoder of the job model.
    /// </summary>
    public interface ISuccessConditions1DDecoderType
    {
    }
}
