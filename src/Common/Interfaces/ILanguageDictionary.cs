namespace Common.Interfaces
{
    /// <summary>
    /// A set of translated texts for one culture: each entry is found by its uid and holds one or
    /// more named values (for example "Text").
    /// </summary>
    public interface ILanguageDictionary
    {
        /// <summary>
        /// Gets the value named <paramref name="property"/> of the entry <paramref name="uid"/>.
        /// Returns false when the dictionary holds no such entry or value.
        /// </summary>
        bool TryGetValue(string uid, string property, out string value);
    }
}
