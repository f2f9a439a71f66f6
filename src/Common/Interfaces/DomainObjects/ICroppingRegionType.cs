using BaseInterfaces;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Cropping region of an image acquisition recipe.
    /// </summary>
    public interface ICroppingRegionType : ICroppingRegionBase, IDomainObject
    {
        double CodeResolution { get; }
        ICrRoiType CroppingRegionRoi { get; }
        IParam<int> ExposureTime { get; }
        IParam<int> GainIncreasing { get; }
        int LineSpeed { get; }
    }
}
