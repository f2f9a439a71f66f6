/*
 * Holds an illuminator name that only this assembly can set.
 */
namespace Managers.Devices
{
    using global::BaseInterfaces;

    internal class IVSIlluminator : IIVSIlluminator
    {
        public string Name { get; internal set; }
    }
}
