namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// LED groups of the hardware.
    /// </summary>
    public interface ILedGroupsType
    {
    }
}
