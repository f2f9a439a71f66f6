/*
 * Declares a job task: its acquisitions, tools, channels, fieldbuses, inputs, outputs, operating
 * mode and result analyses, plus the Add and Remove calls that change them. Several Get methods
 * return message-field sources as IMessageField sequences. Two events report a main channel change
 * and a transformation of task items. The task is IDisposable, so its owner disposes of it when
 * done.
 */
using System;
using System.Collections;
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
        ISerializableObservableCollection<IOutputType> Leds { get; }
        IOperatingModeType OperatingMode { get; }
        IOutputDataFormatType OutputDataFormat { get; }
        /// <summary>
        /// Only an IEnumerable, unlike the serializable collections, so callers can read outputs
        /// but cannot add to them through it.
        /// </summary>
        IEnumerable<IOutputType> OutputsCollection { get; }
        ISerializableObservableCollection<IProtocolIndexType> ProtocolIndexChannels { get; }
        ISerializableObservableCollection<IResultAnalysisType> ResultAnalysis { get; }
        ISensorType Sensors { get; }
        event EventHandler MainChannelChanged;
        event EventHandler TaskItemsWereTransformed;
        IAttGroupsType AddAttGroup();
        IChannel AddChannel(string channelName);
        IFieldbus AddFieldbus(string fieldbusName);
        /// <summary>
        /// The recipe argument defaults to null, so callers may leave it out.
        /// </summary>
        void AddImageAcquisitionRecipe(IAcquisitionSensorBase acquisitionSensor, IHardwareInfoBase hardwareInfo, IImageAcquisitionRecipeType iar = null);
        bool AddImageDestination();
        /// <summary>
        /// With the optional arguments, callers can leave out the current tool item and turn off
        /// the object-changed notification, which is on by default.
        /// </summary>
        bool AddImageProcessingTool(IImageProcessingToolTreeItemType iptTreeItem, IAbstractTreeItem parent, IImageProcessingToolTreeItemType currentIptTreeItem = null, bool notifyObjectChanged = true);
        void AddLabel(IResultAnalysisType resultAnalysis);
        IDiagnosticMessageType AddNewMessage();
        bool AddPassthroughChannel();
        bool AddProtocolIndex();
        /// <summary>
        /// The analysis kind is passed as a System.Type, in the same way as
        /// IResultAnalysisType.ChangeCollectionType.
        /// </summary>
        IResultAnalysisType AddResultAnalysis(Type type);
        void ChangeResultExpressionType(Type type);
        void DefaultMasterMultidataStartOptions();
        void DefaultSlaveMultidataStartOptions();
        void ExpandCurrentIar();
        IImageProcessingToolType GetAtolearningArea();
        IEnumerable<IMessageField> GetDiagnosticMessageFieldsSource();
        IInternalTriggerItemContext GetInternalTriggerItemContextInstance();
        /// <summary>
        /// Takes and returns untyped values, so callers must cast the result.
        /// </summary>
        object GetList(IList lastCurrentItem);
        IEnumerable<IMessageField> GetMessageFieldsSource();
        object GetObjectByParamId(object obj);
        Dictionary<int, string> GetOutputInternalTriggerEnumSource();
        IEnumerable<IMessageField> GetPassthroughMessageFieldsSource(bool isAddress);
        void RemoveImageAcquisitionRecipe(IImageAcquisitionRecipeType currentIar, IIarTreeItemType selectedIarTreeItem);
        /// <summary>
        /// As with AddImageProcessingTool, the notification stays on unless false is passed.
        /// </summary>
        void RemoveImageProcessingTool(IImageProcessingToolTreeItemType iptTreeItem, bool notifyObjectChanged = true);
        void RemoveItem(object item);
        void RemoveLabel(IResultAnalysisType resultAnalysis, ILabel label);
        /// <summary>
        /// Unlike AddResultAnalysis, this takes an object, not an IResultAnalysisType.
        /// </summary>
        void RemoveResultAnalysis(object resultAnalysis);
        /// <summary>
        /// Sets the visibility of the hardcoded collections from a device model name here, or from
        /// a user class in the next call.
        /// </summary>
        void SetHardcodedCollectionsDueToDeviceVisibility(string modelName);
        void SetHardcodedCollectionsVisibility(UserClassTypesEnum userClass);
        void SetOneShotMode(int mode);
    }
}
