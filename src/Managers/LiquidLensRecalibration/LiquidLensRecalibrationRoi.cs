/*
 * Region of interest read from the device's recalibration interface, as integer top, left, width
 * and height.
 */
namespace Managers.LiquidLensRecalibration
{
    public class LiquidLensRecalibrationRoi
    {
        public int Top { get; set; }
        public int Left { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
    }
}
