namespace DomainObjects.PluginObjects
{
    /// <summary>
    /// Filling mode of a message field ("fillingmode"); the first mode fills the field from its
    /// cutting pattern.
    /// </summary>
    public enum FieldFillingMode
    {
        AutoFillFirstTime = 0
    }
}
