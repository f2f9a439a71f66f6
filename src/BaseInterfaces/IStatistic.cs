namespace BaseInterfaces
{
    /// <summary>
    /// Interface for a statistic.
    /// </summary>
    public interface IStatistic
    {
        /// <summary>
        /// Statistic, identified by a numeric key.
        /// </summary>
        string TranslationId { get; }
        int Key { get; }
    }
}
