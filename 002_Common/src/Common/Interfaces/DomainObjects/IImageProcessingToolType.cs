using System.Collections.Generic;
using BaseInterfaces.Enums;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Image processing tool (decoder or filter) with its setup and success conditions.
    /// </summary>
    public interface IImageProcessingToolType : IDomainObject
    {
        UserClassTypesEnum CurrentUserType { get; set; }
        bool IsFilter { get; }
        int ParamId { get; }
        IAbstractTreeItem SelectedParent { get; }
        ISetupParametersType SetupParameters { get; }
        ISuccessConditionsType SuccessConditions { get; }
        void RefreshParentsContext(IEnumerable<IAbstractTreeItem> iarTreeItems = null, IEnumerable<IAbstractTreeItem> toolTreeItems = null);
        void ResizeToFit(IAbstractTreeItem newParent);
    }
}
