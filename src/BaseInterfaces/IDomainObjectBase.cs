/*
 * Common contract for domain objects such as jobs, environments, hardware info and recipes,
 * joining keyed parameter access, enumeration, change notification, cloning and equality.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using Common.Enums;
using Common.Helpers;
using Common.Interfaces.DomainObjects;

namespace BaseInterfaces
{
    /// <summary>
    /// Adds read-only visibility, decimal occurrence limits, a translation key, a default
    /// visibility and step button numbers to the combined interfaces.
    /// </summary>
    public interface IDomainObjectBase : IParamTool<string, object>, System.Collections.IEnumerable, INotifyPropertyChanged, ICloneable, IEquatable<IDomainObjectBase>, IAtomicChangeNotificatorObject, IParamChangedNotificatorObject, IUserVisibilityItem
    {
        VisibilityState VisibilityState { get; }
        decimal MinOccurs { get; }
        decimal MaxOccurs { get; }
        string TranslationId { get; }
        VisibilityState DefaultVisibility { get; }
        List<int> StepButtonNumber { get; }
    }
}
