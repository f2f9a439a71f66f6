/*
 * Acquisitions and tools of a task: recipes are added against hardware information and removed,
 * and tools are added, moved and removed through their tree items under a parent node, beside a
 * current recipe tree item and its tools.
 */
using System;
using BaseInterfaces;
using Common.Helpers;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Acquisitions and tools of a task: recipes, tools and the tree that links them.
    /// </summary>
    public interface IAttType : IAttBase
    {
        IAbstractTaskTreeType AbstractTaskTree { get; }
        ISerializableObservableCollection<IImageProcessingToolType> CurrentIarTools { get; }
        IIarTreeItemType CurrentIarTreeItem { get; set; }
        IImageAcquisitionSettingsType ImageAcquisitionSettings { get; }
        ISerializableObservableCollection<IImageProcessingToolType> ImageProcessingTools { get; }
        bool IsCurrentIarTreeItemEmpty { get; }
        event EventHandler ParentChanged;
        /// <summary>
        /// iar is optional and defaults to null; the method returns a recipe in either case.
        /// </summary>
        IImageAcquisitionRecipeType AddImageAcquisitionRecipe(IHardwareInfoBase hardwareInfo, IImageAcquisitionRecipeType iar = null);
        void AddImageProcessingTool(IImageProcessingToolTreeItemType imageProcessingToolTreeItem, IAbstractTreeItem parent);
        /// <summary>
        /// searchingsymbology is optional, so a tool can also be looked up by its name alone.
        /// </summary>
        IImageProcessingToolType GetImageProcessingTool(string toolName, string searchingsymbology = null);
        void MoveImageProcessingTool(IImageProcessingToolTreeItemType imageProcessingToolTreeItem, IAbstractTreeItem newParent);
        void RemoveImageAcquisitionRecipe(IImageAcquisitionRecipeType recipe);
        void RemoveImageProcessingTool(IImageProcessingToolTreeItemType imageProcessingToolTreeItem);
    }
}
