namespace Common.Interfaces.Job.Base
{
    /// <summary>
    /// Element that holds one item chosen among several kinds.
    /// </summary>
    public interface IChoiceItem
    {
        object Item { get; set; }
        void SetItemsXpath();
    }
}
