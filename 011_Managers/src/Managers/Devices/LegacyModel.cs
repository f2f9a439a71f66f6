namespace Managers.Devices
{
    using Common.Constants;
    using Common.Enums;
    using Common.Exceptions;
    using Common.Interfaces.Device;
    using Common.Interfaces.DomainObjects;
    using Managers.Devices.ViewModel;

    /// <summary>
    /// Implements ILegacyModel with no members of its own.
    /// </summary>
    internal class LegacyModel : ILegacyModel
    {
    }
}
