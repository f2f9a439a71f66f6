/*
 * Named illuminator, as listed in IIVSDevice.AvailableUserIlluminators.
 */
namespace BaseInterfaces
{
    public interface IIVSIlluminator
    {
        string Name { get; }
    }
}
