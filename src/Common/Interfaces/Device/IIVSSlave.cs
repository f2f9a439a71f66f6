/*
 * Slave device view inside a cluster: joins slave detection data with model info and mirrors
 * several IIVSDevice members, linking to both its own online device and the master's.
 */
using System.Collections.ObjectModel;
using BaseInterfaces.Enums;
using BaseInterfaces;
using BaseInterfaces.CrossConditionRules;

namespace Common.Interfaces.Device
{
    public interface IIVSSlave : ISlave,IIVSModel, IModel
    {
        ReadOnlyCollection<IJobListItem> JobsList { get; }
        IJobListItem CurrentJobListItem { get; }
        IIVSDevice OnlineDevice { get; }
        IIVSDevice MasterOnlineDevice { get; }
        ConfigurationModes? LastDeviceConfigurationMode { get; }
        bool JobChangedAfterLastSessionStart { get; }
        IHardwareInfoBase HardwareInformation { get; }
        IEnvironmentBase CurrentEnvironment { get; }
        #region NEW PROPERTIES
        /// <summary>
        /// Untyped settable slot; readers must cast to whatever type was stored.
        /// </summary>
        object Info { get; set; }
        #endregion NEW PROPERTIES
    }
}
