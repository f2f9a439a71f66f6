using System;
using System.Collections.Generic;
using BaseInterfaces;
using BaseInterfaces.Enums;
using Common.Helpers;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Task of a job: acquisitions, tools, channels, operating mode and outputs.
    /// </summary>
    public interface ITaskType : ITaskBase, IDomainObject, IDisposable
    {
        IAttType Att { get; }
        IChannelType Channels { get; }
        ISerializableObservableCollection<IChannelsPassThroughType> ChannelsPassthrough { get; }
        ICustomType CustomType { get; }
        IFieldbusType Fieldbuses { get; }
        IImagesDispatcherType ImagesDispatcher { get; }
        ISerializableObservableCollection<IInputType> Inputs { get; }
        bool IsCustomParametersPresent { get; }
        IOperatingModeType OperatingMode { get; }
        IOutputDataFormatType OutputDataFormat { get; }
        IEnumerable<IOutputType> OutputsCollection { get; }
        ISerializableObservableCollection<IProtocolIndexType> ProtocolIndexChannels { get; }
        ISerializableObservableCollection<IResultAnalysisType> ResultAnalysis { get; }
        ISensorType Sensors { get; }
        event EventHandler MainChannelChanged;
        event EventHandler TaskItemsWereTransformed;
        bool AddImageProcessingTool(IImageProcessingToolTreeItemType iptTreeItem, IAbstractTreeItem parent, IImageProcessingToolTreeItemType currentIptTreeItem = null, bool notifyObjectChanged = true);
        void ChangeResultExpressionType(Type type);
        void DefaultMasterMultidataStartOptions();
        void DefaultSlaveMultidataStartOptions();
        IInternalTriggerItemContext GetInternalTriggerItemContextInstance();
        Dictionary<int, string> GetOutputInternalTriggerEnumSource();
        void RemoveImageProcessingTool(IImageProcessingToolTreeItemType iptTreeItem, bool notifyObjectChanged = true);
        void RemoveItem(object item);
        void RemoveLabel(IResultAnalysisType resultAnalysis, ILabel label);
        void SetHardcodedCollectionsDueToDeviceVisibility(string modelName);
        void SetHardcodedCollectionsVisibility(UserClassTypesEnum userClass);
    }
}
