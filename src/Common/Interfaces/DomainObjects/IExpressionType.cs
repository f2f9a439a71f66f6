/*
 * Declares an expression made of labels, result elements and a result tree, each held in a
 * collection without a setter and changed through the add, insert, remove and clear methods.
 */
using Common.Helpers;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Expression of a result analysis over labels of tool results.
    /// </summary>
    public interface IExpressionType
    {
        ISerializableObservableCollection<ILabel> Labels { get; }
        ISerializableObservableCollection<IResultElementType> ResultElementTypes { get; }
        ISerializableObservableCollection<IResultTreeType> ResultTree { get; }
        void AddResultElement(IResultElementType resultElement);
        void CreateTreeStructure();
        /// <summary>
        /// The index places the element inside the label. ReInsertElementToLabel takes one label to
        /// remove from and one to insert into, with the same index parameter.
        /// </summary>
        void InsertElementToLabel(ILabel label, IResultElementType resultElement, int index);
        void ReInsertElementToLabel(ILabel labelToDelete, ILabel labelToInsert, IResultElementType resultElement, int index);
        void RemoveLabel(ILabel label);
        void RemoveResultElement(IResultElementType resultElement);
        void ClearResultElements();
    }
}
