namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Toolresult vericode decoder of the job model.
    /// </summary>
    public interface IToolresultVericodeDecoderType
    {
    }
}
