/*
 * Image acquisition recipe: a domain object with a settable numeric ID, a cropping region, and LED
 * group, chain set, lighting mode and orientation parameters.
 */
using Common.Interfaces.DomainObjects;

namespace BaseInterfaces
{
    public interface IImageAcquisitionRecipeBase : IDomainObjectBase, IParamId
    {
        ICroppingRegionBase CroppingRegion { get; }
        IParam<int> LedGroup { get; }
        IParamSet LedChains { get; }
        IParam<int> InternalLightingMode { get; }
        IParam<int> CroppingRegionOrientation { get; set; }
    }
}
