namespace BaseInterfaces
{
    /// <summary>
    /// Interface for a diagnostic alert.
    /// </summary>
    public interface IDiagnostic
    {
        /// <summary>
        /// Translation key plus numeric alarm code.
        /// </summary>
        string TranslationIdDescription { get; }
        int AlarmCode { get; }
    }
}
