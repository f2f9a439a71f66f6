/*
 * Empty ILegacyModel implementation; it declares no members of its own.
 */
namespace Managers.Devices
{
    using Common.Enums;
    using Common.Interfaces.Device;
    using Common.Interfaces.DomainObjects;

    internal class LegacyModel : ILegacyModel
    {
    }
}
