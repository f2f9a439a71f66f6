/*
 * Declares a task-tree node for an image acquisition recipe. It holds the recipe, its general
 * settings, the processing tools as a read-only collection and the tree items for those tools,
 * along with the current WPF image and current tool results.
 */
using System.Collections.Generic;
using System.Windows.Media;
using Common.Helpers;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Task-tree node of an image acquisition recipe and its tools.
    /// </summary>
    public interface IIarTreeItemType : IAbstractTreeItem
    {
        ImageSource CurrentImage { get; set; }
        ICollection<IToolResultViewBase> CurrentResults { get; set; }
        IGeneralAttSettingsType GeneralAttSettings { get; }
        IImageAcquisitionRecipeType ImageAcquisitionRecipe { get; set; }
        IEnumerable<IImageProcessingToolTreeItemType> ImageProcessingToolTreeItems { get; }
        ISerializableObservableCollection<IImageProcessingToolType> ImageProcessingTools { get; }
        /// <summary>
        /// Returns a tool tree item for the given tool. crRefKey is optional and defaults to -1.
        /// </summary>
        IImageProcessingToolTreeItemType CreateIptTreeItem(IImageProcessingToolType imageProcessingTool, int crRefKey = -1);
        IEnumerable<IImageProcessingToolTreeItemType> GetAllChildItems();
    }
}
