/*
 * Baud rates whose underlying integers equal the rate, so casting to int gives the numeric speed;
 * members run from fastest down.
 */
namespace Common.Enums
{
    public enum SerialBaudRate
    {
        BaudRate_921600 = 921600,
        BaudRate_460800 = 460800,
        BaudRate_230400 = 230400,
        BaudRate_115200 = 115200,
        BaudRate_57600 = 57600,
        BaudRate_38400 = 38400,
        BaudRate_19200 = 19200,
        BaudRate_9600 = 9600,
        BaudRate_4800 = 4800,
        BaudRate_2400 = 2400,
        BaudRate_1200 = 1200,
    }
}
