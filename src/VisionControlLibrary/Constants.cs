/*
 * Compile-time limits shared across the control library: minimum ROI size, a size step, three
 * rotate-thumb top offsets, the zoom range 1 to 10, and 120 for one mouse-wheel notch.
 */
namespace VisionControlLibrary
{
    public static class Constants
    {
        public const double RoiMinWidth = 50;
        public const double RoiMinHeight = 50;
        public const int MinSizeStep = 2;
        public const double RotateThumbDistanceFromTop0 = 30;
        public const double RotateThumbDistanceFromTop1 = 15;
        public const double RotateThumbDistanceFromTop2 = 7;

        public const double ZoomMaxValue = 10;
        public const double ZoomMinValue = 1;
        public const double MouseWheelDelta = 120;
    }
}
