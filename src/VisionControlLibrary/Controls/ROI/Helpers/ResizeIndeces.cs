namespace VisionControlLibrary.Controls.ROI.Helpers
{
    /// <summary>
    /// Resize thumbs and points of a rectangle, clockwise from the top-left corner; the values
    /// are the thumb indices of ResizingAdorner.
    /// </summary>
    public enum ResizeIndeces
    {
        TopLeft,
        Top,
        TopRight,
        Right,
        BottomRight,
        Bottom,
        BottomLeft,
        Left
    }
}
