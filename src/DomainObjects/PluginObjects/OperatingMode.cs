/*
 * Keeps an operating mode's settings in step: general settings, acquisition trigger and
 * reading-phase on/off, each read from the `_params` store. Changes made on the general settings
 * object come back through two handlers. Switching auto triggering On strips every trigger event
 * and source flag. Changing the mode type shows or hides the reading-phase objects and the
 * external trigger, then raises PhaseModeChanged. After parsing, PostParse works out which trigger
 * source (delay, periodic, external or one-shot) was chosen from which event lists came back
 * filled. The constructor and the GeneralSettings setter both hook these handlers, so the settings
 * object in use always has them attached.
 */
using Common.Enums;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Job.Base;
using DomainObjects.Base;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Schema;


namespace DomainObjects.PluginObjects
{
  public class OperatingMode : DomainObjectBase, ITreeItem, IOperatingModeType
  {
    /// <summary>
    /// Returned as ItemName, the label this object shows as a tree node.
    /// </summary>
    private const string NAME = "Operating Mode";
    private bool _isExternalVisible;
    private bool _isOneShotSelected;

    /// <summary>
    /// Raised by onOpModeTypeChanged on every mode type change, with EventArgs.Empty.
    /// </summary>
    public event EventHandler PhaseModeChanged;

    /// <summary>
    /// Moves both handlers from the old settings object to the new one, so events from a replaced
    /// object no longer reach this instance.
    /// </summary>
    public IGeneralOpModeSettingsType GeneralSettings
    {
      get { return (IGeneralOpModeSettingsType)_params["generalopmodesettings"]; }
      set
      {
        var oldSettings = GeneralSettings;
        if (oldSettings != null)
        {
          oldSettings.OpModeTypeChanged -= onOpModeTypeChanged;
          oldSettings.AutoTriggeringStatusChanged -= onAutoTriggeringStatusChanged;
        }
        _params["generalopmodesettings"] = value;
        if (value != null)
        {
          // Removing before adding leaves exactly one subscription when the same settings object
          // is assigned again.
          value.OpModeTypeChanged -= onOpModeTypeChanged;
          value.OpModeTypeChanged += onOpModeTypeChanged;
          value.AutoTriggeringStatusChanged -= onAutoTriggeringStatusChanged;
          value.AutoTriggeringStatusChanged += onAutoTriggeringStatusChanged;
        }
        RaisePropertyChanged("generalopmodesettings");
      }
    }
    public ITriggerType AcquisitionTrigger
    {
      get { return (ITriggerType)_params["acquisitiontrigger"]; }
      set
      {
        _params["acquisitiontrigger"] = value;
        RaisePropertyChanged("AcquisitionTrigger");
      }
    }
    public IPhaseOnType ReadingPhaseOn
    {
      get { return (IPhaseOnType)_params["readingphaseon"]; }
      set
      {
        _params["readingphaseon"] = value;
        RaisePropertyChanged("ReadingPhaseOn");
      }
    }
    public IPhaseOffType ReadingPhaseOffType
    {
      get { return (IPhaseOffType)_params["readingphaseoff"]; }
      set
      {
        _params["readingphaseoff"] = value;
        RaisePropertyChanged("ReadingPhaseOffType");
      }
    }
    /// <summary>
    /// The early return stops repeated assignments from re-running the side effect. When the
    /// trigger becomes visible while External is set and one-shot is off, auto triggering is
    /// switched On.
    /// </summary>
    public bool IsExternalTriggerVisible
    {
      get { return _isExternalVisible; }
      set
      {
        if (_isExternalVisible == value) return;
        _isExternalVisible = value;
        if (value && AcquisitionTrigger.External && !IsOneShotSelected)
          GeneralSettings.AutoTriggeringStatus = (int)enumOnOff.On;

        RaisePropertyChanged("IsExternalTriggerVisible");
        // AreExternalSourcesVisible is derived from this flag, so its change is announced too.
        RaisePropertyChanged("AreExternalSourcesVisible");
      }
    }
    public bool AreExternalSourcesVisible
    {
      get { return IsExternalTriggerVisible || IsOneShotSelected; }
    }
    /// <summary>
    /// There is no equality check here, so every assignment re-runs the side effects. Selecting
    /// one-shot forces the trigger to External. Clearing it switches auto triggering back On.
    /// </summary>
    public bool IsOneShotSelected
    {
      get { return _isOneShotSelected; }
      set
      {
        _isOneShotSelected = value;
        if (value && !AcquisitionTrigger.External)
          AcquisitionTrigger.External = true;
        else if (!value)
          GeneralSettings.AutoTriggeringStatus = (int)enumOnOff.On;

        RaisePropertyChanged("IsOneShotSelected");
        RaisePropertyChanged("AreExternalSourcesVisible");
        RaisePropertyChanged("OperatingModeLabel");
      }
    }
    /// <summary>
    /// When one-shot is off, the label is the opmodetype param's ItemsSource entry at its Value
    /// index. For example, Value 1 gives ItemsSource[1].
    /// </summary>
    public string OperatingModeLabel
    {
      get { return IsOneShotSelected ? "OneShot" : (GeneralSettings["opmodetype"] as Param<int>).ItemsSource[(GeneralSettings["opmodetype"] as Param<int>).Value]; }
    }

    #region Implementation of ITreeItem

    public string ItemName { get { return NAME; } }
    /// <summary>
    /// A new collection is built on every read, in a fixed order, so changing it does not change
    /// this object.
    /// </summary>
    public ObservableCollection<object> ChildItems
    {
      get
      {
        return new ObservableCollection<object>
        {
          GeneralSettings,
          AcquisitionTrigger,
          ReadingPhaseOn,
          ReadingPhaseOffType
        };
      }
    }

    #endregion

    /// <summary>
    /// GeneralSettings is read from `_params` straight after the base constructor, so it must
    /// already be there. The setter is bypassed, so the handlers are hooked here instead.
    /// </summary>
    public OperatingMode(string name, IExtendedXmlDocument doc, XmlSchema schema) : base(name, doc, schema)
    {
      GeneralSettings.OpModeTypeChanged -= onOpModeTypeChanged;
      GeneralSettings.OpModeTypeChanged += onOpModeTypeChanged;
      GeneralSettings.AutoTriggeringStatusChanged -= onAutoTriggeringStatusChanged;
      GeneralSettings.AutoTriggeringStatusChanged += onAutoTriggeringStatusChanged;
    }

    /// <summary>
    /// Acts only when the status becomes On. Param-change notifications stay off while events are
    /// removed and flags are reset, then one atomic change event is raised for the whole batch.
    /// </summary>
    private void onAutoTriggeringStatusChanged(object sender, EventArgs e)
    {
      if (GeneralSettings.AutoTriggeringStatus == (int) enumOnOff.On)
      {
        IsEnabledParamChangedNotification = false;

        // Each pass re-reads First() rather than enumerating, because RemoveEvent shrinks the
        // collection being read. Each loop ends when its list is empty.
        while (AcquisitionTrigger.ChannelEvents.Any())
          AcquisitionTrigger.RemoveEvent(AcquisitionTrigger.ChannelEvents.First());
        while (AcquisitionTrigger.InputEvents.Any())
          AcquisitionTrigger.RemoveEvent(AcquisitionTrigger.InputEvents.First());
        while (AcquisitionTrigger.MultiDelayEvents.Any())
          AcquisitionTrigger.RemoveEvent(AcquisitionTrigger.MultiDelayEvents.First());
        while (AcquisitionTrigger.PeriodicEvents.Any())
          AcquisitionTrigger.RemoveEvent(AcquisitionTrigger.PeriodicEvents.First());

        AcquisitionTrigger.RefreshContexts();
        AcquisitionTrigger.Delay    = false;
        AcquisitionTrigger.External = false;
        AcquisitionTrigger.Periodic = false;

        IsEnabledParamChangedNotification = true;
        InvokeAtomicChangeEvent(false, false);
      }
    }

    /// <summary>
    /// The reading-phase on and off objects are Enabled only in TriggerMode and Not_visible in
    /// every other mode.
    /// </summary>
    private void onOpModeTypeChanged(object sender, EventArgs eventArgs)
    {
      (ReadingPhaseOn as DomainObjectBase).VisibilityState = GeneralSettings.OpModeType == (int)EnumOpModeType.TriggerMode
        ? Common.Enums.VisibilityState.Enabled
        : Common.Enums.VisibilityState.Not_visible;
      (ReadingPhaseOffType as DomainObjectBase).VisibilityState = GeneralSettings.OpModeType == (int)EnumOpModeType.TriggerMode
        ? Common.Enums.VisibilityState.Enabled
        : Common.Enums.VisibilityState.Not_visible;

      // Leaving TriggerMode with Delay selected turns Delay off and auto triggering On.
      if (GeneralSettings.OpModeType != (int)EnumOpModeType.TriggerMode && AcquisitionTrigger.Delay)
      {
        AcquisitionTrigger.Delay = false;
        GeneralSettings.AutoTriggeringStatus = (int)enumOnOff.On;
      }
      // The external trigger is visible in every mode except PhaseMode.
      IsExternalTriggerVisible = GeneralSettings.OpModeType != (int)EnumOpModeType.PhaseMode;
      if (PhaseModeChanged != null)
        PhaseModeChanged(this, EventArgs.Empty);

      RaisePropertyChanged("OperatingModeLabel");
    }

    /// <summary>
    /// Runs after the XML is read. With auto triggering Off, it picks the trigger source from the
    /// event lists it finds. Any other status clears all four event lists. Example: status Off,
    /// TriggerMode, two multi-delay events and one periodic event gives Delay true and empties the
    /// periodic list.
    /// </summary>
    protected override void PostParse()
    {
      switch (GeneralSettings.AutoTriggeringStatus)
      {
        case (int) enumOnOff.Off :
          switch (GeneralSettings.OpModeType)
          {
            // In PhaseMode, periodic events select Periodic. With none, the mode falls back to
            // one-shot with an External trigger and both lists emptied.
            case (int) EnumOpModeType.PhaseMode :
              if (AcquisitionTrigger.PeriodicEvents.Any())
              {
                AcquisitionTrigger.Periodic = true;
                AcquisitionTrigger.MultiDelayEvents.Clear();
              }
              else
              {
                IsOneShotSelected = true;
                AcquisitionTrigger.External = true;
                AcquisitionTrigger.MultiDelayEvents.Clear();
                AcquisitionTrigger.PeriodicEvents.Clear();
              }
              break;
            default :
              // Outside PhaseMode, multi-delay events take priority over periodic ones, and
              // External is the fallback when both lists are empty.
              if (AcquisitionTrigger.MultiDelayEvents.Any())
              {
                AcquisitionTrigger.Delay = true;
                AcquisitionTrigger.PeriodicEvents.Clear();
              }
              else if (AcquisitionTrigger.PeriodicEvents.Any())
              {
                AcquisitionTrigger.Periodic = true;
              }
              else
              {
                AcquisitionTrigger.External = true;
                AcquisitionTrigger.MultiDelayEvents.Clear();
                AcquisitionTrigger.PeriodicEvents.Clear();
              }
              break;
          }
          break;

        default:
          AcquisitionTrigger.MultiDelayEvents.Clear();
          AcquisitionTrigger.PeriodicEvents.Clear();
          ((ICollection<IChannelEvtType>)AcquisitionTrigger.ChannelEvents).Clear();
          ((ICollection<IInputEvtType>)AcquisitionTrigger.InputEvents).Clear();
          break;
      }
      // The key read depends on the schema flag: "delayvalueoninternaltrigger" on the new schema,
      // otherwise "internaltriggerdelay". A value of 0 leaves the inner delay unchecked, and 1 or
      // more checks it.
      AcquisitionTrigger.IsInnerDelayChecked = AcquisitionTrigger.IsNewTriggerHndSchema
        ? (AcquisitionTrigger["delayvalueoninternaltrigger"] as IParam<int>).Value > 0
        : (AcquisitionTrigger["internaltriggerdelay"] as IParam<int>).Value > 0;
      // Applies the same visibility rule as onOpModeTypeChanged, so it matches the mode type just
      // parsed.
      IsExternalTriggerVisible = GeneralSettings.OpModeType != (int)EnumOpModeType.PhaseMode;
    }

    /// <summary>
    /// Names of the XSD type and the XML element used when parsing and serializing.
    /// </summary>
    protected override string GetXsdTypeName()
    {
      return "operatingModeType";
    }

    protected override string GetElementName()
    {
      return "operatingmode";
    }
  }
}
