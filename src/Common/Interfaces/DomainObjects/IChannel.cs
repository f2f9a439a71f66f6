namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Communication channel (serial, TCP, UDP, FTP, ID-NET, HID) of a task.
    /// </summary>
    public interface IChannel : ISubordinateChild, IKeyItem
    {
    }
}
