/*
 * Lens kinds; IHardwareInfoBase.LensType reports one of these three values.
 */
namespace BaseInterfaces.Enums
{
    public enum EnumLensType
    {
        AutomatedAdjust,
        ManualAdjust,
        Fixed,
    }
}
