/*
 * Declares an image processing tool with a key, a filter flag, setup parameters, success
 * conditions, current results, and the tree parent it is selected under.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BaseInterfaces.Enums;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Image processing tool (decoder or filter) with its setup and success conditions.
    /// </summary>
    public interface IImageProcessingToolType : IDomainObject
    {
        ObservableCollection<object> CurrentResults { get; }
        UserClassTypesEnum CurrentUserType { get; set; }
        bool IsFilter { get; }
        int Key { get; set; }
        int ParamId { get; }
        IAbstractTreeItem SelectedParent { get; }
        ISetupParametersType SetupParameters { get; }
        ISuccessConditionsType SuccessConditions { get; }
        /// <summary>
        /// Both collections are optional and default to null, so a caller may pass only one kind of
        /// tree item, or neither.
        /// </summary>
        void RefreshParentsContext(IEnumerable<IAbstractTreeItem> iarTreeItems = null, IEnumerable<IAbstractTreeItem> toolTreeItems = null);
        /// <summary>
        /// Takes the parent as a tree item, like RefreshParentsContext does.
        /// </summary>
        void ResizeToFit(IAbstractTreeItem newParent);
    }
}
