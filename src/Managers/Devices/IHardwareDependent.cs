/*
 * Pairs a device's hardware description with an XmlSchema, both read from the same object.
 */
using System.Xml.Schema;
using BaseInterfaces;

namespace Managers.Devices
{
    internal interface IHardwareDependent
    {
        IHardwareInfoBase HardwareInformation { get; }
        XmlSchema HardwareInformationSchema { get; }
    }
}
