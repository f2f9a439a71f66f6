/*
 * A hardware-dependent channel that adds one integer baud-rate parameter to IChannel.
 */
using BaseInterfaces;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Serial channel.
    /// </summary>
    public interface ISerialChannelType : IChannel, IHardwareDependentElement
    {
        IParam<int> BaudRate { get; }
    }
}
