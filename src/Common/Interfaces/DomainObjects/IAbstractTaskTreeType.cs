using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Tree of image acquisition recipes and the image processing tools under them.
    /// </summary>
    public interface IAbstractTaskTreeType
    {
        ObservableCollection<IIarTreeItemType> IarTreeItems { get; }
        IEnumerable<IImageProcessingToolTreeItemType> ImageProcessingToolTreeItems { get; }
        ObservableCollection<IImageProcessingToolType> ImageProcessingTools { get; }
        int GetIarToolsCount(IAbstractTreeItem item);
        int GetIptsCount(IAbstractTreeItem item = null);
        void ManageTreeItemsHierarchy();
    }
}
