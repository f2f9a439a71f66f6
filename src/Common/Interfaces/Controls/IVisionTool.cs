/*
 * Describes a selectable, copyable, disposable tool that forms a tree through Parent and Children.
 * It holds an image processing tool type with its regions, commands and display flags, and it can
 * create a new instance for a given type.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Common.Helpers.SelectableCollection;
using Common.Interfaces.DomainObjects;

namespace Common.Interfaces.Controls
{
    public interface IVisionTool : ISelectable, ICopyPasteBase, System.IDisposable
    {
        IRoi CroppingRegionRoi { get; set; }
        IImageProcessingToolType ImageProcessingTool { get; set; }
        IVisionTool Parent { get; set; }
        ObservableCollection<IVisionTool> Children { get; set; }
        bool IsEditable { get; set; }
        bool IsHelperTool { get; set; }
        IVisionTool CreateNewInstance(IImageProcessingToolType ipt);

        ICommand IptCommand { get; set; }
        object IptCommandParameter { get; set; }
        ICommand IptSecondButtonCommand { get; set; }
        bool IsMonitorView { get; set; }
        IRoiObject SearchRoi { get; set; }
        IRoiType IptRoi { get; }
        void OnChangedLocationTool(int offset, bool isLeft, double left, double top);
    }
}
