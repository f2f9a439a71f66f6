namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Setup parameter vericode decoder of the job model.
    /// </summary>
    public interface ISetupParameterVericodeDecoderType
    {
    }
}
