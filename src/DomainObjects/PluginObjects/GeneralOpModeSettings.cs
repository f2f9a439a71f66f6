/*
 * Wraps general operating-mode settings whose values are Param<int> entries in _params, and turns
 * changes to those params into .NET events and property-change notifications. The constructor
 * subscribes to the opmodetype, groupselectioncriteria and clusteroperatingmode value changes and
 * to the attgroups collection, so even direct param writes notify listeners. The group selection
 * criterion drives the attribute groups. A value of 0 merges every group's tree items into the
 * first group, while 1 spreads them over up to ten groups through the task two XML levels up.
 * Adding or removing groups renumbers their keys.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Xml.Schema;
using Common.Enums;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Job.Base;
using DomainObjects.Base;

namespace DomainObjects.PluginObjects
{
  public class GeneralOpModeSettings : DomainObjectBase, ITreeItem, IGeneralOpModeSettingsType
  {
    private VisibilityState _internalGroupSelectionCriteriaVisibilityState;

    public GeneralOpModeSettings(string name, IExtendedXmlDocument doc, XmlSchema schema)
        : base(name, doc, schema)
    {
      (_params["opmodetype"] as Param<int>).ValueChanged += GeneralOpModeSettingsValueChanged;
      (_params["groupselectioncriteria"] as Param<int>).ValueChanged += GroupSelectionCriteriaValueChanged;
      (_params["clusteroperatingmode"] as Param<int>).ValueChanged += (sender, args) => RaisePropertyChanged("ClusterOperatingModeLabel");
      // Every group added or removed, including those removed during merging, triggers
      // EnumerateItems.
      AttGroups.CollectionChanged += GroupsCollectionChanged;
    }

    public ISerializableObservableCollection<IAttGroupsType> AttGroups
    {
      get { return _params["attgroups"] as SerializableObservableCollection<IAttGroupsType>; }
      set { _params["attgroups"] = value; }
    }

    public int GroupSelectionCriteria
    {
      get { return (_params["groupselectioncriteria"] as Param<int>).Value; }
      set { (_params["groupselectioncriteria"] as Param<int>).Value = value; }
    }

    public event EventHandler GroupSelectionCriteriaChanged;

    public event EventHandler OpModeTypeChanged;

    public event EventHandler AutoTriggeringStatusChanged;

    public string ItemName
    {
      get { return "General Settings"; }
    }

    public int ImageAcquisitionBufferSize
    {
      get { return (_params["imageacquisitionbuffersize"] as Param<int>).Value; }
      set { (_params["imageacquisitionbuffersize"] as Param<int>).Value = value; }
    }

    public int OpModeType
    {
      get { return (_params["opmodetype"] as Param<int>).Value; }
      set
      {
        (_params["opmodetype"] as Param<int>).Value = value;
        RaisePropertyChanged("OpModeType");
      }
    }

    public bool IsContinuous
    {
      // An opmodetype value of 0 is read as continuous mode.
      get { return (_params["opmodetype"] as Param<int>).Value == 0; }
    }

    public int AutoTriggeringStatus
    {
      get { return (_params["autotriggeringstatus"] as Param<int>).Value; }
      set
      {
        // The early return means assigning the current value raises neither
        // AutoTriggeringStatusChanged nor a property change.
        if ((_params["autotriggeringstatus"] as Param<int>).Value == value) return;
        (_params["autotriggeringstatus"] as Param<int>).Value = value;
        if (AutoTriggeringStatusChanged != null)
          AutoTriggeringStatusChanged(this, EventArgs.Empty);
        RaisePropertyChanged("AutoTriggeringStatus");
      }
    }

    public int ClusterOperatingMode
    {
      get { return (_params["clusteroperatingmode"] as Param<int>).Value; }
      set
      {
        (_params["clusteroperatingmode"] as Param<int>).Value = value;
        // The constructor's ValueChanged handler on this param also raises the label notification.
        RaisePropertyChanged("ClusterOperatingModeLabel");
      }
    }

    public bool IsJobMultidata
    {
      // A clusteroperatingmode value of 0 counts as multidata, which is the value SetJobMultidata
      // writes.
      get { return (_params["clusteroperatingmode"] as Param<int>).Value == 0; }
    }

    public string ClusterOperatingModeLabel
    {
      // The current value is used as an index into ItemsSource, so it must be within range; for
      // example, a value of 1 returns the second label.
      get { return (_params["clusteroperatingmode"] as Param<int>).ItemsSource[(_params["clusteroperatingmode"] as Param<int>).Value]; }
    }

    private void GroupsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      // Replace, Move and Reset actions do not renumber.
      if (e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Remove) EnumerateItems();
    }

    private void EnumerateItems()
    {
      var key = 0;
      // A lone group gets key 0; otherwise keys start at 1 in collection order, so three groups
      // get 1, 2 and 3.
      if (AttGroups.Count == 1) AttGroups[0].Key = key;
      else
        foreach (var attGroup in AttGroups) attGroup.Key = ++key;
    }

    private void GroupSelectionCriteriaValueChanged(object sender, EventArgs e)
    {
      (AttGroups as SerializableObservableCollection<IAttGroupsType>).HardcodedVisibilityState = (GroupSelectionCriteria == 0 ) ? VisibilityState.Not_visible : VisibilityState.Enabled;
      InternalGroupSelectionCriteriaVisibilityState = (GroupSelectionCriteria == 0) ? VisibilityState.Enabled : VisibilityState.Not_visible;
      // The cast yields null when the node two levels up is not a Task, and task is used in branch
      // 1 and at the end.
      var task = SelectSingleNode("../..") as Task;
      if (GroupSelectionCriteria == 0 && AttGroups.Count > 1)
      {
        var firstGroup = AttGroups.First();
        // Each other group's items are moved one at a time into the first group before that group
        // is removed, until only the first group remains.
        while (AttGroups.Count > 1)
        {
          var group = AttGroups.First(s => !ReferenceEquals(s, firstGroup));
          while (group.TreeItemsList.Any())
          {
            var attItem = group.TreeItemsList.First();
            group.RemoveAttTreeItem(attItem);
            firstGroup.TreeItemsList.Add(attItem);
          }
          AttGroups.Remove(group);
        }
      }
      else if (GroupSelectionCriteria == 1)
      {
        // When the first group has no input events and the task has inputs, the task's first input
        // is attached to it.
        if (!AttGroups.First().InputEvents.Any() && task.Inputs.Count > 0)
        {
          ((IParamountChild)AttGroups.First()).AddEvent(task.Inputs.First());
        }

        // The loop ends only when there are ten groups or the first group holds at most one tree
        // item, so AddAttGroup must change one of those counts.
        while (AttGroups.Count < 10 && AttGroups.First().TreeItemsList.Count > 1)
        {
          task.AddAttGroup();
        }
      }

      // This runs for every criterion value, including values other than 0 and 1, after any merge
      // or split.
      task.ArrangeTreeItemsInGroup(AttGroups.First());
      if (GroupSelectionCriteriaChanged != null) GroupSelectionCriteriaChanged(this, EventArgs.Empty);
      InvokeAtomicChangeEvent();
    }

    /// <summary>
    /// Gets or sets the internal group selection criteria visibility state.
    /// </summary>
    /// <value>
    /// The internal group selection criteria visibility state.
    /// </value>
    public VisibilityState InternalGroupSelectionCriteriaVisibilityState
    {
      get
      {
        return _internalGroupSelectionCriteriaVisibilityState;
      }
      set
      {
        _internalGroupSelectionCriteriaVisibilityState = value;
        RaisePropertyChanged("InternalGroupSelectionCriteriaVisibilityState");
      }
    }

    private void GeneralOpModeSettingsValueChanged(object sender, EventArgs e)
    {
      if (OpModeTypeChanged != null) OpModeTypeChanged(this, EventArgs.Empty);
      // IsContinuous is derived from opmodetype, so it is notified together with OpModeType.
      RaisePropertyChanged("IsContinuous");
      RaisePropertyChanged("OpModeType");
      RaisePropertyChanged("OperatingModeLabel");
    }

    public void AddAttTreeItem(IAttTreeItemType attTreeItem, IAttGroupsType attGroup = null)
    {
      // With no group given, the item goes to the first group; First() throws when AttGroups is
      // empty.
      attGroup = attGroup ?? AttGroups.First();
      attGroup.TreeItemsList.Add(attTreeItem);
    }

    public void RemoveAttTreeItem(int paramId)
    {
      // Tree items are matched by their RefKey through IReferencable; only the first match in the
      // first matching group is removed.
      var group = AttGroups.FirstOrDefault(s => s.TreeItemsList.Any(d => (d as IReferencable).RefKey == paramId));
      if (group!= null)
      {
        var item = group.TreeItemsList.First(d => (d as IReferencable).RefKey == paramId);
        group.TreeItemsList.Remove(item);
        // Removing an emptied group fires the collection handler, which renumbers the remaining
        // groups.
        if (!group.TreeItemsList.Any())
          AttGroups.Remove(group);
      }
    }

    /// <summary>
    /// The loaded criterion's group visibility is reapplied without running the merge or split
    /// logic.
    /// </summary>
    protected override void PostParse()
    {
      (AttGroups as SerializableObservableCollection<IAttGroupsType>).HardcodedVisibilityState = (GroupSelectionCriteria == 0) ? VisibilityState.Not_visible : VisibilityState.Enabled;
      // Raised only when a subscriber is attached.
      if (OpModeTypeChanged != null) OpModeTypeChanged(this, EventArgs.Empty);
    }

    protected override string GetXsdTypeName()
    {
      return "generalOpModeSettingsType";
    }

    protected override string GetElementName()
    {
      return "generalopmodesettings";
    }

    public bool SetJobMultidata()
    {
      (_params["clusteroperatingmode"] as Param<int>).Value = 0;
      return true;
    }

    public void SetStartAcquisitionVisibility(bool b )
    {
      (_params["groupselectioncriteria"] as Param).HardcodedVisibilityState = b ? VisibilityState.Enabled : VisibilityState.Not_visible;
    }
  }
}
