/*
 * Folds any integer onto one of eight cursor types by remainder, so 10 becomes the CursorType with
 * value 2; CursorType.Last is returned if conversion throws.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace VisionControlLibrary.Controls.ROI.Helpers.Cursor
{
    public static class CustomCursor
    {
        public static CursorType GetNormalizedCursorType(this int cursorValue)
        {
            try
            {
                return (CursorType)(cursorValue % 8);
            }
            catch (Exception)
            {
                return CursorType.Last; //error
            }
        }
    }
}
