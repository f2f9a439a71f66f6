namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Raised by an output when an item of its rising-edge events set is unchecked.
    /// </summary>
    public delegate void ReRisingEdgeEventsSetItemUnchecked(string value, IOutputType output);
}
