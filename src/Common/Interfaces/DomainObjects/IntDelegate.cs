namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Passes the sender and the new int value.
    /// </summary>
    public delegate void IntDelegate(object sender, int value);
}
