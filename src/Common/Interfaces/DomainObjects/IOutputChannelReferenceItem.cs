namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Channel reference item shown in the output lists.
    /// </summary>
    public interface IOutputChannelReferenceItem
    {
        IOutputChannelReferenceType ChannelReference { get; }
        bool IsChecked { get; set; }
        object Item { get; }
    }
}
