/*
 * Names the four ROI sides plus None, numbered 0 (Top) to 4 (None).
 */
namespace VisionControlLibrary.Controls.ROI.Helpers
{
    public enum EnumRoiSides
    {
        Top,
        Left,
        Bottom,
        Right,
        None
    }
}
