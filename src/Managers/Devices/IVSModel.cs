/*
 * Holds a device family and model name; PackTrack support is false here unless a derived model
 * overrides it.
 */
namespace Managers.Devices
{
    using global::Common.Interfaces.Device;

    internal class IVSModel : IIVSModel
    {
        public string FamilyName { get; internal set; }

        public virtual bool HasPackTrackFunctionality
        {
            get
            {
                return false;
            }
        }

        public string ModelName { get; internal set; }
    }
}
