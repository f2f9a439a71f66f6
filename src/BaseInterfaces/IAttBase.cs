/*
 * Holds image acquisition recipes, names a default one, and tests whether a recipe belongs.
 */
using System.Collections.Generic;

namespace BaseInterfaces
{
    public interface IAttBase
    {
        IImageAcquisitionRecipeBase DefaultIar { get; }
        bool Contains(IImageAcquisitionRecipeBase recipe);
        IEnumerable<IImageAcquisitionRecipeBase> Iars { get; }
    }
}
