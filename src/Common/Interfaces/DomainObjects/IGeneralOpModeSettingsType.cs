/*
 * Declares the general settings of an operating mode: integer codes for auto-triggering, cluster
 * mode, group selection and operating-mode type. Three of these have change events;
 * ClusterOperatingMode has none. It also holds the groups collection next to the add and remove
 * tree-item calls.
 */
using System;
using Common.Helpers;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// General settings of the operating mode.
    /// </summary>
    public interface IGeneralOpModeSettingsType : IDomainObject
    {
        ISerializableObservableCollection<IAttGroupsType> AttGroups { get; }
        int AutoTriggeringStatus { get; set; }
        int ClusterOperatingMode { get; set; }
        int GroupSelectionCriteria { get; }
        bool IsJobMultidata { get; }
        int OpModeType { get; set; }
        event EventHandler AutoTriggeringStatusChanged;
        event EventHandler GroupSelectionCriteriaChanged;
        event EventHandler OpModeTypeChanged;
        /// <summary>
        /// attGroup is optional and defaults to null. Removal goes by paramId, not by the item.
        /// </summary>
        void AddAttTreeItem(IAttTreeItemType attTreeItem, IAttGroupsType attGroup = null);
        void RemoveAttTreeItem(int paramId);
        bool SetJobMultidata();
    }
}
