namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Success conditions of a 2D decoder.
    /// </summary>
    public interface ISuccessConditions2DDecoderType : IToolSuccessCondition
    {
    }
}
