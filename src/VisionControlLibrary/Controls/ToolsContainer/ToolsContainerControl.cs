using System.Windows.Controls;

namespace VisionControlLibrary.Controls.ToolsContainer
{
    /// <summary>
    /// Lists the vision tools (IVisionTool items) drawn over the image; each item container
    /// shows the tool's ROI, whose first Button is the part that takes the mouse.
    /// </summary>
    public class ToolsContainerControl : ItemsControl
    {
    }
}
