using System.Collections.Generic;
using Common.Helpers;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Task-tree node of an image acquisition recipe and its tools.
    /// </summary>
    public interface IIarTreeItemType : IAbstractTreeItem
    {
        IGeneralAttSettingsType GeneralAttSettings { get; }
        IImageAcquisitionRecipeType ImageAcquisitionRecipe { get; set; }
        IEnumerable<IImageProcessingToolTreeItemType> ImageProcessingToolTreeItems { get; }
        ISerializableObservableCollection<IImageProcessingToolType> ImageProcessingTools { get; }
        IImageProcessingToolTreeItemType CreateIptTreeItem(IImageProcessingToolType imageProcessingTool, int crRefKey = -1);
    }
}
