namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Success conditions2 d decoder of the job model.
    /// </summary>
    public interface ISuccessConditions2DDecoderType
    {
    }
}
