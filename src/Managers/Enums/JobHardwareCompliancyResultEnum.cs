/*
 * Result of checking a job against the device hardware; the default zero value is Compliant.
 */
namespace Managers.Enums
{
    public enum JobHardwareCompliancyResultEnum
    {
        Compliant = 0,
        HardwareDependentElementsMustBeAddedToJob,
        HardwareDependentElementsMustBeRemovedFromJob,
        Failed
    }
}
