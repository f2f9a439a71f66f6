/*
 * Outcome codes for connecting to data, 0 to 5; Success is 0, and the rest name failure cases.
 */
namespace UIController.Commands
{
    public enum ConnectToDataResult
    {
        Success = 0,
        NoDevice = 1,
        DeviceAlreadyConnected = 2,
        Failure = 3,
        WrongParameters = 4,
        PortAlreadyOpen = 5
    }
}
