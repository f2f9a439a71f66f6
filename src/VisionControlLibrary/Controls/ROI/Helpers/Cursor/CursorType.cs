namespace VisionControlLibrary.Controls.ROI.Helpers.Cursor
{
    /// <summary>
    /// Resize cursor directions, clockwise in 45 degree steps from north, so that adding one
    /// turns a cursor by 45 degrees; Last stands for no direction.
    /// </summary>
    public enum CursorType
    {
        N,
        NE,
        E,
        SE,
        S,
        SW,
        W,
        NW,
        Last
    }
}
