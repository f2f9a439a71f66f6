namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Values of the match-code data's "matchcodeacquisition" parameter: 1 acquires the match code
    /// per reading, from an input event.
    /// </summary>
    public enum Locate
    {
        PerReading = 1
    }
}
