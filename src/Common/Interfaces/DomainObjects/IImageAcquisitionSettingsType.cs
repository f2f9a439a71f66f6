/*
 * Declares the recipes of a task as a collection without a setter, changed through add and remove
 * methods that each take one recipe.
 */
using Common.Helpers;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Image acquisition recipes of a task.
    /// </summary>
    public interface IImageAcquisitionSettingsType
    {
        ISerializableObservableCollection<IImageAcquisitionRecipeType> ImageAcquisitionRecipes { get; }
        void AddImageAcquisitinRecipe(IImageAcquisitionRecipeType recipe);
        void RemoveImageAcquisitinRecipe(IImageAcquisitionRecipeType recipe);
    }
}
