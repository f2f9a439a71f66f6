/*
 * Turns a compass-direction cursor type into one of the standard WPF resize cursors.
 */
using System.Windows.Input;

// ReSharper disable once CheckNamespace
namespace VisionControlLibrary.Controls.ROI.Helpers.Cursor
{
    public static class CursorConverter
    {
        /// <summary>
        /// Opposite directions share one double-headed cursor: N and S give SizeNS, E and W give
        /// SizeWE, NE and SW give SizeNESW, and NW and SE give SizeNWSE.
        /// </summary>
        public static System.Windows.Input.Cursor  Convert(CursorType cursorType)
        {
            switch (cursorType)
            {
                case CursorType.E:
                    return System.Windows.Input.Cursors.SizeWE;
                // Last marks "no direction" and gets the plain arrow, the same as any value not
                // listed.
                case CursorType.Last:
                    return System.Windows.Input.Cursors.Arrow;
                case CursorType.N:
                    return System.Windows.Input.Cursors.SizeNS;
                case CursorType.NE:
                    return System.Windows.Input.Cursors.SizeNESW;
                case CursorType.NW:
                    return System.Windows.Input.Cursors.SizeNWSE;
                case CursorType.S:
                    return System.Windows.Input.Cursors.SizeNS;
                case CursorType.SE:
                    return System.Windows.Input.Cursors.SizeNWSE;
                case CursorType.SW:
                    return System.Windows.Input.Cursors.SizeNESW;
                case CursorType.W:
                    return System.Windows.Input.Cursors.SizeWE;
                default:
                    return System.Windows.Input.Cursors.Arrow;
            }
        }
    }
}
