namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Result of a Vericode decoder.
    /// </summary>
    public interface IToolresultVericodeDecoderType : IToolResult
    {
        string FoundCodeContent { get; }
        IFoundPositionType FoundPosition { get; }
    }
}
