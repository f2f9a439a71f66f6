/*
 * Plain settable holder for exposure limits and a value attribute, with no XML params behind it.
 */
namespace DomainObjects.HardwareInfo
{
  using BaseInterfaces;
  using Common.Interfaces.DomainObjects;

  internal class InternalLightingModeDummy : IInternalLightingMode, IValueAttributeOwner
  {
    public int MaximumExposureTime { get; set; }

    public int MinimumExposureTime { get; set; }

    public int ValueAttribute { get; set; }
  }
}
