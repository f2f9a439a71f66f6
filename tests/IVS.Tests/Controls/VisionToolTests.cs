/*
 * Tests VisionTool with small test classes. A dragged search region shifts the regions of every
 * tool below it by the drag's offset. Setting Parent keeps the Children lists of the old and new
 * parents consistent, and Dispose also updates them. A SelectableCollection of tools ends with a
 * single selected tool whether the tools or the collection change the selection. Region implements
 * IRoiObject as a plain class that moves itself before it raises ChangedLocation, the way a drag
 * reports a move.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Media;
using Common.Helpers.SelectableCollection;
using Common.Interfaces;
using Common.Interfaces.Controls;
using Common.Interfaces.DomainObjects;
using VisionControlLibrary.Controls.VisionTool;
using Xunit;

namespace IVS.Tests.Controls
{
    /// <summary>
    /// The tools the image view draws: the tool tree kept on both sides, and a region
    /// moved by the user carrying the regions of the tools under it along.
    /// </summary>
    public class VisionToolTests
    {
        [Fact]
        public void MovedRegion_MovesTheRegionsOfChildrenAndGrandchildren_ByTheSameAmount()
        {
            var parent = new VisionTool(null) { SearchRoi = new Region(100, 50) };
            var child = new VisionTool(null) { SearchRoi = new Region(120, 60), Parent = parent };
            var grandchild = new VisionTool(null) { SearchRoi = new Region(130, 70), Parent = child };

            // The user dragged the parent 5 to the right (old centre minus new centre is -5) and
            // then 3 up.
            ((Region)parent.SearchRoi).RaiseChangedLocation(-5, true);
            ((Region)parent.SearchRoi).RaiseChangedLocation(3, false);

            // Left: the parent goes from 100 - (-5) = 105, the child from 120 + 5 = 125 and the
            // grandchild from 130 + 5 = 135. Top: the parent goes from 50 - 3 = 47, the child from
            // 60 - 3 = 57 and the grandchild from 70 - 3 = 67. The same offset reaches the
            // grandchild, not only the direct child.
            Assert.Equal(125, child.SearchRoi.Left);
            Assert.Equal(57, child.SearchRoi.Top);
            Assert.Equal(135, grandchild.SearchRoi.Left);
            Assert.Equal(67, grandchild.SearchRoi.Top);
            Assert.False(child.SearchRoi.IsRoiInCodeChanged);
        }

        /// <summary>
        /// Reassigning Parent must take the tool out of the old parent's Children as it adds it to
        /// the new one, and Dispose must take it out of its parent's Children.
        /// </summary>
        [Fact]
        public void Parent_MovesTheToolBetweenTheChildrenOfItsParents()
        {
            var first = new VisionTool(null);
            var second = new VisionTool(null);
            var tool = new VisionTool(null) { Parent = first };

            tool.Parent = second;

            Assert.Empty(first.Children);
            Assert.Same(tool, Assert.Single(second.Children));

            tool.Dispose();
            Assert.Empty(second.Children);
        }

        [Fact]
        public void Selection_OnTheToolsAndThroughTheCollection_KeepsTheCollectionInStep()
        {
            var selectedAtStart = new VisionTool(null) { IsSelected = true };
            var first = new VisionTool(null);
            var second = new VisionTool(null);
            var third = new VisionTool(null);
            var tools = new SelectableCollection<IVisionTool> { selectedAtStart, first, second, third };

            // Deselecting the tool that was selected when it was added clears the collection's
            // selection, and choosing first through the collection then selects that tool.
            // Deselecting first on the tool and then setting the same SelectedItem again must
            // select it again rather than being skipped as unchanged.
            selectedAtStart.IsSelected = false;
            tools.SelectedItem = first;
            first.IsSelected = false;
            tools.SelectedItem = first;

            Assert.True(first.IsSelected);
            Assert.Same(first, tools.SelectedItem);

            // Assigning a list of two tools keeps only the last one, second, and deselects first,
            // so the selection stays single.
            tools.SelectedItems = new ObservableCollection<IVisionTool> { first, second };

            Assert.Same(second, Assert.Single(tools.SelectedItems));
            Assert.False(first.IsSelected);

            // Adding to the live SelectedItems list works the same way: third replaces second on
            // both the collection and the tools.
            tools.SelectedItems.Add(third);

            Assert.Same(third, Assert.Single(tools.SelectedItems));
            Assert.True(third.IsSelected);
            Assert.False(second.IsSelected);
        }

        [Fact]
        public void Tools_LeavingTheCollection_LeaveNoSelectionBehind()
        {
            var first = new VisionTool(null);
            var second = new VisionTool(null);
            var tools = new SelectableCollection<IVisionTool> { first, second };

            second.IsSelected = true;
            // A tool removed from the collection no longer affects it: selecting first afterwards
            // neither joins the selection nor deselects second.
            tools.Remove(first);
            first.IsSelected = true;

            Assert.True(second.IsSelected);
            Assert.Same(second, Assert.Single(tools.SelectedItems));

            // Clearing the items also empties the selection.
            tools.Clear();

            Assert.Empty(tools.SelectedItems);
        }

        /// <summary>
        /// A region at a place, reporting the moves a drag would report.
        /// </summary>
        private class Region : IRoiObject
        {
            public Region(double left, double top)
            {
                Left = left;
                Top = top;
            }

            public event Action<int, bool, double, double> ChangedLocation;
            public event EventHandler<SelectionChangedEventArgs> SelectionChanged;
            public event PropertyChangedEventHandler PropertyChanged;

            public bool IsRoiInCodeChanged { get; set; }
            public double Angle { get; set; }
            public PointCollection PointCollection { get; set; }
            public double Left { get; set; }
            public double Top { get; set; }
            public bool AllowResize { get; set; }
            public bool AllowMove { get; set; }
            public bool AllowRotation { get; set; }
            public bool IsExternal { get; set; }
            public IRoiObject IntExtRoiObject { get; set; }
            public double Width { get; set; }
            public double Height { get; set; }
            public int AdornersType { get; set; }
            public IToolResultView ToolElement { get; set; }
            public IRoiType ExtendedRoi { get; set; }
            public bool IsSelected { get; set; }

            /// <summary>
            /// Moves the region first, then raises ChangedLocation with the offset and the new Left
            /// and Top. The offset is the old position minus the new one, so -5 on the left axis
            /// moves the region right by 5. The event is raised without a null check, so a handler
            /// must be attached before this is called.
            /// </summary>
            public void RaiseChangedLocation(int offset, bool isLeft)
            {
                if (isLeft)
                {
                    Left -= offset;
                }
                else
                {
                    Top -= offset;
                }
                ChangedLocation(offset, isLeft, Left, Top);
            }

            public void NotifyRoiChanged()
            {
            }

            public void Dispose()
            {
            }
        }
    }
}
