/*
 * Multi-select parameter whose current and default values are integer arrays.
 */
namespace Common.Interfaces.DomainObjects
{
    public interface IParamSet : IParam
    {
        int MaxSelectCount { get; }
        int[] ParamSetDefault { get; }
        int[] ParamSetValue { get; set; }
    }
}
