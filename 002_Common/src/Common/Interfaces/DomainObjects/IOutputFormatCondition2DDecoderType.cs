namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Output format condition2 d decoder of the job model.
    /// </summary>
    public interface IOutputFormatCondition2DDecoderType
    {
    }
}
