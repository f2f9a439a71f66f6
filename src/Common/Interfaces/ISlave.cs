/*
 * Slave type, detection state and detected serial number, plus its expected counterpart Theorical.
 */
using BaseInterfaces;

namespace Common.Interfaces
{
    public interface ISlave
    {
        string SlaveType { get; }
        bool IsDetected { get; }
        string DetectedSerialNumber { get; }
        IExpectedSlave Theorical { get; }
    }
}
