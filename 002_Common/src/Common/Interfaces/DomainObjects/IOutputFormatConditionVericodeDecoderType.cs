namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Output format condition vericode decoder of the job model.
    /// </summary>
    public interface IOutputFormatConditionVericodeDecoderType
    {
    }
}
