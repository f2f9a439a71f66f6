/*
 * Outcome of AcquirePPI, returned alongside a nullable ppi through an out parameter.
 */
namespace Managers.Enums
{
    public enum PpiAutolearnResultEnum
    {
        Ok,
        TextChartNotFound,
        Failure
    }
}
