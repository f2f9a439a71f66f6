/*
 * Tests that check the ROI geometry helpers against worked coordinates. Results that go through a
 * rotation are rounded first, so that cosine and sine error near 90 degrees does not break exact
 * equality.
 */
using System.Windows;
using VisionControlLibrary.Controls.ROI.Helpers;
using VisionControlLibrary.Controls.ROI.Helpers.Cursor;
using VisionControlLibrary.Controls.ROI.Helpers.Utils;
using VisionControlLibrary.Controls.ROI.ShapeChange;
using Xunit;

namespace IVS.Tests.Controls
{
    /// <summary>
    /// Geometry the ROI adorners rest on when a region of interest is moved, resized or turned
    /// over an image: rotated corners, angle normalization, cursor turning and the bounds.
    /// </summary>
    public class RoiGeometryTests
    {
        [Fact]
        public void GetRotatedPoint_TurnsTheCornerClockwiseAboutTheCentre()
        {
            // 100x50 at the origin turned by 90 degrees: top-left (-50,-25) from the centre becomes
            // (25,-50), plus the centre (50,25).
            Assert.Equal(new Point(75, -25), round(SharedUtils.GetRotatedPoint(ResizeIndeces.TopLeft, 90, 50, 100, 0, 0)));
            // Bottom-right (50,25) from the centre turns to (-25,50), plus the centre (50,25).
            Assert.Equal(new Point(25, 75), round(SharedUtils.GetRotatedPoint(ResizeIndeces.BottomRight, 90, 50, 100, 0, 0)));
            // Unturned, the top-right corner is the offset (10,20) moved right by the width 100.
            Assert.Equal(new Point(110, 20), round(SharedUtils.GetRotatedPoint(ResizeIndeces.TopRight, 0, 50, 100, 10, 20)));
        }

        [Fact]
        public void GetNormalizedAngle_BringsAnyAngleIntoZeroTo360()
        {
            // The result is the angle plus or minus whole turns: -30+360 and 725-720.
            Assert.Equal(330, SharedUtils.GetNormalizedAngle(-30));
            Assert.Equal(5, SharedUtils.GetNormalizedAngle(725));
            // A full turn maps to 0, so 360 itself is outside the range.
            Assert.Equal(0, SharedUtils.GetNormalizedAngle(360));
        }

        [Fact]
        public void CursorTypes_TurnByOneStepPer45Degrees_AndWrapAfterNorthWest()
        {
            // Two steps clockwise from east is south.
            Assert.Equal(CursorType.S, ((int)CursorType.E + 2).GetNormalizedCursorType());
            Assert.Equal(CursorType.N, ((int)CursorType.NW + 1).GetNormalizedCursorType());
            Assert.Equal(CursorType.SE, 11.GetNormalizedCursorType());
        }

        [Fact]
        public void MoveElement_ClampsTheRotatedOutlineIntoTheBounds_OnlyWhenTheyAreRespected()
        {
            var bounds = new ElementBounds { RespectBoundingRect = true, BoundingRect = new Rect(0, 0, 150, 100) };

            // Asked for (200,-10), a 100x50 box in a 150x100 bound stops at Left 150-100=50 and
            // Top 0.
            Assert.Equal(new Point(50, 0), MoveElement.GetClampedPosition(new Point(0, 0), new Size(100, 50), 0, 200, -10, bounds));
            // Turned by 90 degrees the outline spans x 25..75 from Left, so Left stops at 75.
            Assert.Equal(new Point(75, 25), round(MoveElement.GetClampedPosition(new Point(0, 0), new Size(100, 50), 90, 200, 0, bounds)));

            bounds.RespectBoundingRect = false;
            // With the bounds ignored, the asked position is returned unchanged.
            Assert.Equal(new Point(200, -10), MoveElement.GetClampedPosition(new Point(0, 0), new Size(100, 50), 0, 200, -10, bounds));
        }

        [Fact]
        public void ElementBounds_Contains_TestsEveryRotatedCorner()
        {
            var bounds = new ElementBounds { RespectBoundingRect = true, BoundingRect = new Rect(0, 0, 100, 100) };

            // The box touches all four edges, so touching counts as inside.
            Assert.True(bounds.Contains(0, 0, 100, 50, 0));
            // Turned about its centre (50,25), the outline spans y -25..75, so its top leaves the
            // bound.
            Assert.False(bounds.Contains(0, 0, 100, 50, 90));
            // Moved down 25, the same outline spans y 0..100 and fits.
            Assert.True(bounds.Contains(0, 25, 100, 50, 90));
        }

        private static Point round(Point point)
        {
            return new Point(System.Math.Round(point.X, 6), System.Math.Round(point.Y, 6));
        }
    }
}
