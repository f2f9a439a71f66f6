namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Success conditions of a 1D decoder.
    /// </summary>
    public interface ISuccessConditions1DDecoderType : IToolSuccessCondition
    {
    }
}
