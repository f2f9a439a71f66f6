namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Output format condition postal codes decoder of the job model.
    /// </summary>
    public interface IOutputFormatConditionPostalCodesDecoderType
    {
    }
}
