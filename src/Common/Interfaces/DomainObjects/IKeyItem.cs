namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Element numbered by a key.
    /// </summary>
    public interface IKeyItem
    {
        int Key { get; set; }
    }
}
