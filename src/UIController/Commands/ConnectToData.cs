/*
 * Holds the serial port name and line settings read from ConnectToSerialDeviceOnPPPCommand's
 * parameter; maxbaudarate becomes the connection's MaxBaudRate, while probing tries every baud
 * rate value.
 */
using Common.Enums;

namespace UIController.Commands
{
    public class ConnectToData
    {

        public string portName;
        public SerialBaudRate maxbaudarate;
        public SerialDataBits databits;
        public SerialStopBits stopbits;
        public SerialParity parity;

        public ConnectToData(string portName, SerialBaudRate maxbaudarate, SerialDataBits databits, SerialStopBits stopbits, SerialParity parity)
        {
            this.portName = portName;
            this.maxbaudarate = maxbaudarate;
            this.databits = databits;
            this.stopbits = stopbits;
            this.parity = parity;
        }
    }

}
