namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Trigger item shown in the output internal-trigger lists.
    /// </summary>
    public interface IInternalTriggerItemContext : IKeyItem, IParamId
    {
        object AnalysisType { get; set; }
        string TranslationId { get; }
        void SetName(string translationId);
    }
}
