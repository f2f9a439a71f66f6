/*
 * Serial link to an online device, exposing the underlying SerialPort, a start flag, focus line
 * settings, a baud rate ceiling and the device's identity strings.
 */
using System.IO.Ports;
using Common.Enums;
using Common.Interfaces.Device;

namespace BaseInterfaces
{
    public interface ISerialPortConnection
    {
        bool IsStarted { get; set; }
        IIVSDevice OnlineDevice { get; }
        SerialPort Port { get; }
        bool IsFocusLineNeeded { get; set; }
        int FocusLine { get; set; }
        SerialBaudRate MaxBaudRate { get; set; }
        string FamilyName { get; }
        string ModelName { get; }
        string SerialNumber { get; }
        string DeviceName { get; }
    }
}
