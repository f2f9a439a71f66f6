namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Toolresult postal codes decoder of the job model.
    /// </summary>
    public interface IToolresultPostalCodesDecoderType
    {
    }
}
