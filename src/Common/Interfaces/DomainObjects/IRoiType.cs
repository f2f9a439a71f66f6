/*
 * Describes a tool's region of interest through its key, location, size and minimum dimensions,
 * with calls that correct its location from a correcting region and raise an atomic event.
 */
using BaseInterfaces;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Region of interest of a tool.
    /// </summary>
    public interface IRoiType : IDomainObject, IRoiBase
    {
        bool IsEnabledParamChangedNotification { get; set; }
        int Key { get; }
        ILocationType Location { get; }
        double MinHeight { get; }
        double MinWidth { get; }
        ISizeType Size { get; }
        void ConvertRoiSize();
        void CorrectLocation(ICrRoiType crRoi);
        ILocationType GetNewLocation(int x, int y);
        void InvokeAtomicEvent();
        void SetCorrectingRoi(ICrRoiType roi);
    }
}
