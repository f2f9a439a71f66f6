/*
 * Sets up the shared dependency container and the static defaults that the schema-driven domain
 * objects rely on, then hands those objects out to upper layers. The constructor stores the given
 * XmlSchema and writes the diagnostics object and languages manager into static holders. It then
 * fills the static collection-type list, compiles the schema into a schema set and registers every
 * interface-to-class mapping through ContainerAccessor.Current. The public Get methods either
 * resolve an interface through that container, passing the schema along, or construct a table
 * class directly with new and the same schema. Because the defaults are static and the container
 * is reached through a shared accessor, the Get methods depend on the registrations made during
 * construction. A second manager overwrites the static values set by the first.
 */
using DomainObjects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Schema;
using DomainObjects.Base;
using DomainObjects.Helpers;
using DomainObjects.HardwareInfo;
using Common.Interfaces.DomainObjects;
using Common.Helpers;
using DomainObjects.HelpersExPlugin;
using BaseInterfaces;
using DomainObjects.StatisticsDiagnostics;
using DomainObjects.PluginObjects;
using DomainObjects.PluginObjects.OutputDataformat;
using Common.Helpers.ContainerAccessor;
using DomainObjects.PluginObjects.Channels;
using DomainObjects.PluginObjects.Events;
using DomainObjects.PluginObjects.PassthroughChannels;
using DomainObjects.PluginObjects.ResultAnalys;
using DomainObjects.PluginObjects.ResultAnalys.Events;
using DomainObjects.PluginObjects.ToolSuccessConditions;
using DomainObjects.PluginObjects.ToolsOutputFormatConditions;
using DomainObjects.PluginObjects.ToolsSetupParameters;
using DomainObjects.ToolResults;
using ApplicationDiagnostics;
using Managers;

namespace Managers
{
    /// <summary>
    /// This is the manager that will handle the domain classes
    /// Under the hood, It will read and create the domain classes
    /// (which are the classes that access the jobs)
    /// </summary>
    public class DomainObjectsManager : IDomainObjectsManager
    {
        #region Fields

        /// <summary>
        /// Schema set built from the constructor's schema, with the validation handler attached
        /// first, and compiled once during construction. It stays with the manager for its whole
        /// lifetime.
        /// </summary>
        private XmlSchemaSet _globalSchemaSet;

        /// <summary>
        /// The single schema handed to every domain object this manager creates or resolves, and to
        /// the enumeration lookup, so all of them read their structure from the same definition.
        /// </summary>
        private XmlSchema _schema;

        #endregion

        /// <summary>
        /// Builds the shared state in a fixed order: static defaults first, then the compiled
        /// schema set, then the container registrations. The diagnostics, languages manager and
        /// collection-type list are static, so creating another manager replaces them for every
        /// caller, and its registrations are repeated through ContainerAccessor.Current.
        /// </summary>
        public DomainObjectsManager(Diagnostics diagnostics, LanguagesManager languagesManager, XmlSchema schema)
        {
            // Stored before anything else so the Get methods, GetEnumeration and the table
            // constructors all use the schema passed here. A null schema makes the Add call below
            // throw ArgumentNullException.
            _schema = schema;
            // ExtendedXmlElement.Diagnostic is set through the type name, so the diagnostics
            // object becomes the one seen by every user of that static member, not only by objects
            // made by this manager.
            ExtendedXmlElement.Diagnostic = diagnostics;
            DefaultInstances.LanguagesManager = languagesManager;
            // CollectionTypes gets a fresh list rather than being appended to, so a second
            // construction starts from an empty list and ends with the same 13 entries instead of
            // 26 duplicates.
            DefaultInstances.CollectionTypes = new List<Type>();
            // Thirteen interface types are listed: result analysis, ten channel kinds (UdpClient,
            // TcpClient, TcpServer, Serial, FtpClient, EthernetIp, ModbusServer, ModbusClient,
            // ProfinetIO, HmsFieldbus), output and cropping region. Each of the thirteen is also
            // mapped to a concrete class in RegisterDomainObjectsAndManagers.
            DefaultInstances.CollectionTypes.Add(typeof(IResultAnalysisType));
            DefaultInstances.CollectionTypes.Add(typeof(IUdpClientChannelType));
            DefaultInstances.CollectionTypes.Add(typeof(ITcpClientChannelType));
            DefaultInstances.CollectionTypes.Add(typeof(ITcpServerChannelType));
            DefaultInstances.CollectionTypes.Add(typeof(ISerialChannelType));
            DefaultInstances.CollectionTypes.Add(typeof(IFtpClientChannelType));
            DefaultInstances.CollectionTypes.Add(typeof(IEthernetIpChannelType));
            DefaultInstances.CollectionTypes.Add(typeof(IModbusServerChannelType));
            DefaultInstances.CollectionTypes.Add(typeof(IModbusClientChannelType));
            DefaultInstances.CollectionTypes.Add(typeof(IProfinetIOChannelType));
            DefaultInstances.CollectionTypes.Add(typeof(IHmsFieldbusChannelType));
            DefaultInstances.CollectionTypes.Add(typeof(IOutputType));
            DefaultInstances.CollectionTypes.Add(typeof(ICroppingRegionType));

            // The handler is attached before Add and Compile so that any validation event raised
            // while the schema is added or compiled is delivered to validationCallbackOne.
            _globalSchemaSet = new XmlSchemaSet();
            _globalSchemaSet.ValidationEventHandler += new ValidationEventHandler(validationCallbackOne);
            _globalSchemaSet.Add(schema);
            // Compile is called once, after the single Add; the set is not recompiled anywhere
            // else in this class.
            _globalSchemaSet.Compile();

            // Registrations run last, after the static defaults are set, so the container mappings
            // exist before any Get method on this instance resolves a type. Domain objects are
            // registered first and hardware info objects second; the two lists share no interface.
            RegisterDomainObjectsAndManagers();
            RegisterHardwareInfoObjects();
        }

        /// <summary>
        /// Method to register the Hardware info domain objects
        /// </summary>
        private void RegisterHardwareInfoObjects()
        {
            // Maps the seven hardware description interfaces (sensor info, hardware info, serial
            // channel info, LED groups and internal lighting modes) to their classes. The
            // IHardwareInfo mapping here is the one GetHardwareInfoInstance resolves.
            ContainerAccessor.Current.RegisterType(typeof(ISensorInfoType), typeof(DomainObjects.PluginObjects.SensorInfo), true);
            ContainerAccessor.Current.RegisterType(typeof(IHardwareInfo), typeof(DomainObjects.PluginObjects.HardwareInfo), true);

            ContainerAccessor.Current.RegisterType(typeof(ISerialChannelInfoType), typeof(DomainObjects.HardwareInfo.SerialChannelInfoType), true);

            // LED groups and internal lighting modes are registered both as single item types and
            // as their plural collection types, each to its own class.
            ContainerAccessor.Current.RegisterType(typeof(ILedGroupType), typeof(DomainObjects.HardwareInfo.LedGroupType), true);
            ContainerAccessor.Current.RegisterType(typeof(ILedGroupsType), typeof(DomainObjects.HardwareInfo.LedGroupsType), true);
            ContainerAccessor.Current.RegisterType(typeof(IInternalLightingModeType), typeof(DomainObjects.HardwareInfo.InternalLightingModeType), true);
            ContainerAccessor.Current.RegisterType(typeof(IInternalLightingModesType), typeof(DomainObjects.HardwareInfo.InternalLightingModesType), true);
        }

        #region IDomainObjectsManager Members

        /// <summary>
        /// This method creates an instance to handle internal data structures
        /// </summary>
        private T RetrieveInstance<T>()
        {
            // Every container-based Get method goes through here, passing the manager's schema to
            // ResolveExternalType together with the requested type. It depends on a mapping for T
            // having been registered by the constructor's registration methods.
            return ContainerAccessor.Current.ResolveExternalType<T>(_schema);
        }

        /// <summary>
        /// This method will create an instance of the IAttResults schema type.
        /// </summary>
        /// <returns>It will return a IAttResults type, casted to a IAttResultsBase (handy to
        /// upstream layers)</returns>
        public IAttResultBase GetAttResultsInstance()
        {
            // Resolves through the IAttResultBase mapping, which points at AttResult in
            // RegisterDomainObjectsAndManagers.
            return RetrieveInstance<IAttResultBase>();
        }

        /// <summary>
        /// This method will create an instance of the Environment schema type.
        /// </summary>
        /// <returns>It will return a IEnvironment type, casted to a IEnvironmentBase (handy to
        /// upstream layers)</returns>
        public IEnvironmentBase GetEnvironmentInstance()
        {
            // Resolves through the IEnvironmentBase mapping to
            // PluginCurrentModelEnvironmentSettings; IEnvironmentType is mapped to the same class.
            return RetrieveInstance<IEnvironmentBase>();
        }

        /// <summary>
        /// This method will create an instance of the HardwareInfo schema type.
        /// </summary>
        /// <returns>It will return a IHardwareInfo type, casted to a IHardwareInfoBase 
        /// (handy to upstream layers)</returns>
        public IHardwareInfoBase GetHardwareInfoInstance()
        {
            // IHardwareInfoBase itself has no registration here, so the lookup uses IHardwareInfo,
            // mapped to HardwareInfo in RegisterHardwareInfoObjects. Returning the result as
            // IHardwareInfoBase compiles only because IHardwareInfo converts implicitly to that
            // interface.
            return RetrieveInstance<IHardwareInfo>();
        }

        /// <summary>
        /// This method will create an instance of the IJob schema type.
        /// </summary>
        /// <returns>It will return a IJob type, casted to a IJobBase (handy to
        /// upstream layers)</returns>
        public IJobBase GetJobInstance()
        {
            // Uses the IJobBase registration. Both IJobBase and IJobType point at Job, so a lookup
            // by either interface targets the same class.
            return RetrieveInstance<IJobBase>();
        }

        /// <summary>
        /// This method returns an instance of the DiagnosticsTable
        /// </summary>
        /// <returns>Return the diagnostics table created</returns>
        public IDiagnosticsTableBase GetDiagnosticsTableInstance()
        {
            // Unlike the container-based Get methods, the table is built directly with new and the
            // manager's schema, so each call returns a separate DiagnosticsTable even though
            // IDiagnosticsType is also mapped to that class.
            return new DiagnosticsTable(_schema);
        }

        /// <summary>
        /// Method to obtain all the diagnostics definined
        /// </summary>
        public IList<IDiagnostic> GetTheoricalDiagnostics()
        {
            // A temporary DiagnosticFieldType is built on a new ExtendedXmlDocument under the
            // element name "element" only to read the schema-defined choices of its eventtype
            // parameter. Nothing is kept between calls, so each call repeats the work.
            DiagnosticFieldType parent = new DiagnosticFieldType("element", new ExtendedXmlDocument(_schema), _schema);
            // The as cast yields null if the indexer returns null or something that is not an
            // IParam<int>, and the next line then throws NullReferenceException when it reads
            // ItemsSource.
            IParam<int> param = parent["eventtype"] as IParam<int>;

            // Each ItemsSource entry becomes one Diagnostic built from its Key and Value, in the
            // order ItemsSource yields them; two entries give a list of two Diagnostic objects.
            // ToList materialises the result, so callers get a new list not tied to the temporary
            // object.
            return param.ItemsSource.Select(itemSource => new Common.Helpers.Diagnostic(itemSource.Key, itemSource.Value)).Cast<IDiagnostic>().ToList();
        }

        /// <summary>
        /// This method gets an instance of the statistics table
        /// </summary>
        public IStatisticsTableBase GetStatisticsTableInstance()
        {
            // Built with new and the schema in the same way as GetDiagnosticsTableInstance,
            // bypassing the IStatisticsType to StatisticsTable mapping, so every call yields a
            // separate table.
            return new StatisticsTable(_schema);
        }

        /// <summary>
        /// Method to obtain all the statistics definined
        /// </summary>
        public IList<IStatistic> GetTheoricalStatistics()
        {
            // Same pattern as GetTheoricalDiagnostics: a temporary StatisticsDiagnostics object
            // over a new ExtendedXmlDocument exists only so its sentstatistics entry can be read
            // from the schema.
            DomainObjects.PluginObjects.StatisticsDiagnostics statisticsDiagnostics = new DomainObjects.PluginObjects.StatisticsDiagnostics("element", new ExtendedXmlDocument(_schema), _schema);
            // Read as a ParamSet; if the indexer returns null or another type, as gives null and
            // the ItemsSource access below throws NullReferenceException.
            ParamSet sentStatistics = statisticsDiagnostics["sentstatistics"] as ParamSet;

            // One Statistic per ItemsSource entry, built from its Key and Value in the same order,
            // then collected into a new list for the caller.
            return sentStatistics.ItemsSource.Select(itemSource => new Common.Helpers.Statistic(itemSource.Key, itemSource.Value)).Cast<IStatistic>().ToList();
        }

        /// <summary>
        /// This method returns a dictionary with the names of the enumeration
        /// names and the values for the enumeration
        /// </summary>
        /// <param name="enumerationName">The name of the enumeration</param>
        /// <returns>The names and its corresponding values for the enumeration
        /// </returns>
        public IDictionary<int, string> GetEnumeration(string enumerationName)
        {
            // Delegates to the static ExtendedXmlElement.GetEnumeration with this manager's
            // schema, so the lookup is always made against the schema given to the constructor
            // rather than one chosen by the caller.
            return ExtendedXmlElement.GetEnumeration(enumerationName, _schema);
        }

        /// <summary>
        /// This method is used by upper layers to register his own instances
        /// in the container.
        /// One scenario, could be for application wide instances.
        /// </summary>
        /// <param name="instance">The instance</param>
        public void RegisterInstance<T>(T instance)
        {
            // Registers into ContainerAccessor.Current, the same accessor used by RetrieveInstance
            // and by both registration methods, so instances added by upper layers share one
            // container with the domain object mappings.
            ContainerAccessor.Current.RegisterInstance<T>(instance);
        }

        #endregion

        private void validationCallbackOne(object sender, ValidationEventArgs args)
        {
        }        

        /// <summary>
        /// Registers the domain classes in the container
        /// </summary>
        private void RegisterDomainObjectsAndManagers()
        {
            // Each line maps an interface to the class registered for it, and every registration
            // in this method and in RegisterHardwareInfoObjects passes true as the third argument.
            // A new domain type needs its mapping added here or in RegisterHardwareInfoObjects
            // before RetrieveInstance or other container lookups can use it.
            ContainerAccessor.Current.RegisterType(typeof(IInternalTriggerItemContext), typeof(DomainObjects.Helpers.InternalTriggerItemContext), true);
            ContainerAccessor.Current.RegisterType(typeof(IImageAcquisitionSequence), typeof(ImageAcquisitionSequence), true);
            ContainerAccessor.Current.RegisterType(typeof(IImageAcquisitionSequenceItem), typeof(ImageAcquisitionSequenceItem), true);
            ContainerAccessor.Current.RegisterType(typeof(IParamSet), typeof(DomainObjects.Base.ParamSet), true);
            ContainerAccessor.Current.RegisterType(typeof(IInternalLightingType), typeof(InternalLighting), true);
            // Two location and size families are kept apart: ILocationType and ISizeType map to
            // ExtendedLocation and ExtendedSize, while the Cr-prefixed interfaces map to Location,
            // Size and CroppingRegionRoi.
            ContainerAccessor.Current.RegisterType(typeof(ILocationType), typeof(DomainObjects.ExtendedLocation), true);
            ContainerAccessor.Current.RegisterType(typeof(ISizeType), typeof(DomainObjects.ExtendedSize), true);
            ContainerAccessor.Current.RegisterType(typeof(ICrLocationType), typeof(DomainObjects.Location), true);
            ContainerAccessor.Current.RegisterType(typeof(ICrSizeType), typeof(DomainObjects.PluginObjects.Size), true);
            ContainerAccessor.Current.RegisterType(typeof(ICrRoiType), typeof(DomainObjects.PluginObjects.CroppingRegionRoi), true);
            ContainerAccessor.Current.RegisterType(typeof(IImageAcquisitionSettingsType), typeof(ImageAcquisitionSettings), true);
            ContainerAccessor.Current.RegisterType(typeof(IGeneralAttSettingsType), typeof(DomainObjects.PluginObjects.ATT.GeneralAttSettings), true);
            ContainerAccessor.Current.RegisterType(typeof(IGeneralOpModeSettingsType), typeof(GeneralOpModeSettings), true);
            // Trigger and reading phase interfaces are mapped next: the acquisition trigger, the
            // phase off and phase on types, and the task type.
            ContainerAccessor.Current.RegisterType(typeof(ITriggerType), typeof(AcquisitionTrigger), true);
            ContainerAccessor.Current.RegisterType(typeof(IPhaseOffType), typeof(ReadingPhaseOffType), true);
            ContainerAccessor.Current.RegisterType(typeof(IPhaseOnType), typeof(ReadingPhaseOn), true);
            ContainerAccessor.Current.RegisterType(typeof(ITaskType), typeof(Task), true);
            ContainerAccessor.Current.RegisterType(typeof(IJobBase), typeof(Job), true);
            ContainerAccessor.Current.RegisterType(typeof(IJobType), typeof(Job), true);
            ContainerAccessor.Current.RegisterType(typeof(IAttType), typeof(DomainObjects.PluginObjects.Att), true);
            // The Att tree family is mapped as tree, tree item and tree item selection, followed
            // by the abstract task tree and the recipe, sequence item and tool tree item types.
            ContainerAccessor.Current.RegisterType(typeof(IAttTreeType), typeof(AttTree), true);
            ContainerAccessor.Current.RegisterType(typeof(IAttTreeItemType), typeof(AttTreeItem), true);
            ContainerAccessor.Current.RegisterType(typeof(IAttTreeItemSelectionType), typeof(AttTreeItemSelection), true);
            ContainerAccessor.Current.RegisterType(typeof(IAbstractTaskTreeType), typeof(DomainObjects.PluginObjects.ATT.AbstractTaskTree), true);
            ContainerAccessor.Current.RegisterType(typeof(IImageAcquisitionRecipeType), typeof(ImageAcquisitionRecipe), true);
            ContainerAccessor.Current.RegisterType(typeof(IImageAcquisitionSequenceItem), typeof(ImageAcquisitionSequenceItem), true);
            ContainerAccessor.Current.RegisterType(typeof(IIarTreeItemType), typeof(DomainObjects.PluginObjects.ATT.IarTreeItem), true);
            ContainerAccessor.Current.RegisterType(typeof(IImageProcessingToolTreeItemType), typeof(DomainObjects.PluginObjects.ATT.ImageProcessingToolTreeItem), true);
            ContainerAccessor.Current.RegisterType(typeof(IImageProcessingToolType), typeof(DomainObjects.PluginObjects.ImageProcessingTool), true);
            ContainerAccessor.Current.RegisterType(typeof(IEthernetSettingsType), typeof(DomainObjects.EthernetSettingsType), true);
            ContainerAccessor.Current.RegisterType(typeof(IOutputMessageFieldType), typeof(MessageField), true);
            ContainerAccessor.Current.RegisterType(typeof(IOutputMessageFieldElementType), typeof(FieldType), true);
            ContainerAccessor.Current.RegisterType(typeof(IResultElementType), typeof(ResultElement), true);
            ContainerAccessor.Current.RegisterType(typeof(IInputType), typeof(DomainObjects.PluginObjects.InputType), true);
            ContainerAccessor.Current.RegisterType(typeof(IOperatingModeType), typeof(OperatingMode), true);
            ContainerAccessor.Current.RegisterType(typeof(IAttType), typeof(DomainObjects.PluginObjects.Att), true);
            ContainerAccessor.Current.RegisterType(typeof(IMiscellaneaType), typeof(Miscellanea), true);
            ContainerAccessor.Current.RegisterType(typeof(IResultAnalysisType), typeof(ResultAnalysis), true);
            ContainerAccessor.Current.RegisterType(typeof(IChannelType), typeof(ChannelType), true);
            ContainerAccessor.Current.RegisterType(typeof(IOutputDataFormatType), typeof(OutputDataFormat), true);
            ContainerAccessor.Current.RegisterType(typeof(IRoiType), typeof(ExtendedRoi), true); 
            ContainerAccessor.Current.RegisterType(typeof(ISetupParametersType), typeof(DomainObjects.PluginObjects.ToolsSetupParameters.SetupParameters), true);
            ContainerAccessor.Current.RegisterType(typeof(IOutputChannelReferenceType), typeof(OutputChannelReference), true);
            // The five tool kinds (1D decoder, 2D decoder, filter, postal codes decoder, vericode
            // decoder) each get three mappings in the blocks that follow: setup parameters, then
            // output format conditions, then success conditions, always in that tool order.
            ContainerAccessor.Current.RegisterType(typeof(ISetupParameter1DDecoderType), typeof(SetupParameter1DDecoderType), true);
            ContainerAccessor.Current.RegisterType(typeof(ISetupParameter2DDecoderType), typeof(SetupParameter2DDecoderType), true);
            ContainerAccessor.Current.RegisterType(typeof(ISetupParameterFilterType), typeof(SetupParameterFilterType), true);
            ContainerAccessor.Current.RegisterType(typeof(ISetupParameterPostalCodesDecoderType), typeof(SetupParameterPostalCodesDecoderType), true);
            ContainerAccessor.Current.RegisterType(typeof(ISetupParameterVericodeDecoderType), typeof(SetupParameterVericodeDecoderType), true);
            ContainerAccessor.Current.RegisterType(typeof(IOutputFormatCondition1DDecoderType), typeof(OutputFormatConditions1DDecoderType), true);
            ContainerAccessor.Current.RegisterType(typeof(IOutputFormatCondition2DDecoderType), typeof(OutputFormatConditions2DDecoderType), true);
            ContainerAccessor.Current.RegisterType(typeof(IOutputFormatConditionFilterType), typeof(OutputFormatConditionsFilterType), true);
            ContainerAccessor.Current.RegisterType(typeof(IOutputFormatConditionPostalCodesDecoderType), typeof(OutputFormatConditionsPostalCodesDecoderType), true);
            ContainerAccessor.Current.RegisterType(typeof(IOutputFormatConditionVericodeDecoderType), typeof(OutputFormatConditionsVericodeDecoderType), true);
            ContainerAccessor.Current.RegisterType(typeof(ISuccessConditions1DDecoderType), typeof(SuccessConditions1DDecoder), true);
            ContainerAccessor.Current.RegisterType(typeof(ISuccessConditions2DDecoderType), typeof(SuccessConditions2DDecoder), true);
            ContainerAccessor.Current.RegisterType(typeof(ISuccessConditionsFilterType), typeof(SuccessConditionsFilter), true);
            ContainerAccessor.Current.RegisterType(typeof(ISuccessConditionsPostalCodesDecoderType), typeof(SuccessConditionsPostalCodesDecoder), true);
            ContainerAccessor.Current.RegisterType(typeof(ISuccessConditionsVericodeDecoderType), typeof(SuccessConditionsVericodeDecoder), true);
            ContainerAccessor.Current.RegisterType(typeof(ICroppingRegionType), typeof(CroppingRegion), true);
            // Event kinds for input, input level, periodic, multi delay, channel and timeout
            // events, each mapped to its own class.
            ContainerAccessor.Current.RegisterType(typeof(IInputEvtType), typeof(InputEventType), true);
            ContainerAccessor.Current.RegisterType(typeof(IInputLevelType), typeof(InputLevelType), true);
            ContainerAccessor.Current.RegisterType(typeof(IPeriodicEvtType), typeof(PeriodicEventType), true);
            ContainerAccessor.Current.RegisterType(typeof(IMultiDelayEvtType), typeof(MultiDelayEventType), true);
            ContainerAccessor.Current.RegisterType(typeof(IChannelEvtType), typeof(ChannelEventType), true);
            ContainerAccessor.Current.RegisterType(typeof(ITimeoutEvtType), typeof(TimeoutEventType), true);
            ContainerAccessor.Current.RegisterType(typeof(IDeviceReferenceItem), typeof(DeviceReferenceItem), true);
            ContainerAccessor.Current.RegisterType(typeof(IOutputMessageType), typeof(OutputMessage), true);
            ContainerAccessor.Current.RegisterType(typeof(IOutputType), typeof(Output), true);
            // Local and enhanced local outputs, then for rising and falling edges an event type
            // and an output internal trigger type each.
            ContainerAccessor.Current.RegisterType(typeof(ILocalOutputType), typeof(LocalOutputType), true);
            ContainerAccessor.Current.RegisterType(typeof(ILocalEnhancedOutputType), typeof(LocalEnhancedOutputType), true);
            ContainerAccessor.Current.RegisterType(typeof(IRisingEdgeEventType), typeof(RisingEdgeEventType), true);
            ContainerAccessor.Current.RegisterType(typeof(IOutputRisingEdgeInternalTriggerType), typeof(OutputRisingEdgeInternalTrigger), true);
            ContainerAccessor.Current.RegisterType(typeof(IFallingEdgeEventType), typeof(FallingEdgeEventType), true);
            ContainerAccessor.Current.RegisterType(typeof(IOutputFallingEdgeInternalTriggerType), typeof(OutputFallingEdgeInternalTrigger), true);
            // Closed IParam mappings for int, bool, string and double. GetTheoricalDiagnostics
            // casts to IParam<int>, one of these four.
            ContainerAccessor.Current.RegisterType(typeof(IParam<int>), typeof(Param<int>), true);
            ContainerAccessor.Current.RegisterType(typeof(IParam<bool>), typeof(Param<bool>), true);
            ContainerAccessor.Current.RegisterType(typeof(IParam<string>), typeof(Param<string>), true);
            ContainerAccessor.Current.RegisterType(typeof(IParam<double>), typeof(Param<double>), true);
            ContainerAccessor.Current.RegisterType(typeof(IAnalysisType), typeof(AnalysisType), true);
            ContainerAccessor.Current.RegisterType(typeof(IExpressionType), typeof(ExpressionType), true);
            ContainerAccessor.Current.RegisterType(typeof(ISuccessConditionsType), typeof(DomainObjects.PluginObjects.ToolSuccessConditions.SuccessConditions), true);
            ContainerAccessor.Current.RegisterType(typeof(IOutputFormatConditionsType), typeof(DomainObjects.PluginObjects.ToolsOutputFormatConditions.OutputFormatConditions), true);
            ContainerAccessor.Current.RegisterType(typeof(ISetupParametersType), typeof(DomainObjects.PluginObjects.ToolsSetupParameters.SetupParameters), true);
            ContainerAccessor.Current.RegisterType(typeof(ISuccessEvtType), typeof(SuccessEvent), true);
            ContainerAccessor.Current.RegisterType(typeof(IFailureEvtType), typeof(FailureEvent), true);
            ContainerAccessor.Current.RegisterType(typeof(IGenericCuttingType), typeof(DomainObjects.PluginObjects.OutputDataformat.GenericCuttingType), true);
            ContainerAccessor.Current.RegisterType(typeof(IGlobalInfoFieldType), typeof(DomainObjects.PluginObjects.OutputDataformat.GlobalInfoFieldType), true);
            ContainerAccessor.Current.RegisterType(typeof(ICollectionIdToolFieldType), typeof(DomainObjects.PluginObjects.OutputDataformat.CollectionIdToolFieldType), true);
            ContainerAccessor.Current.RegisterType(typeof(IExpressionIdToolFieldType), typeof(DomainObjects.PluginObjects.OutputDataformat.ExpressionIdToolFieldType), true);
            ContainerAccessor.Current.RegisterType(typeof(ICollectionQIndexToolFieldType), typeof(DomainObjects.PluginObjects.OutputDataformat.CollectionQIndexToolFieldType), true);
            ContainerAccessor.Current.RegisterType(typeof(IExpressionQIndexToolFieldType), typeof(DomainObjects.PluginObjects.OutputDataformat.ExpressionQIndexToolFieldType), true);
            ContainerAccessor.Current.RegisterType(typeof(ICustomFieldType), typeof(DomainObjects.PluginObjects.OutputDataformat.CustomFieldType), true);
            ContainerAccessor.Current.RegisterType(typeof(IPatternCuttingType), typeof(DomainObjects.PluginObjects.OutputDataformat.PatternCuttingType), true);
            ContainerAccessor.Current.RegisterType(typeof(IPhaseInfoFieldType), typeof(DomainObjects.PluginObjects.OutputDataformat.PhaseInfoFieldType), true);
            ContainerAccessor.Current.RegisterType(typeof(ISimpleCuttingType), typeof(DomainObjects.PluginObjects.OutputDataformat.SimpleCuttingType), true);
            ContainerAccessor.Current.RegisterType(typeof(ICodeCuttingType), typeof(DomainObjects.PluginObjects.OutputDataformat.CodeCutting), true);
            // Besides the four closed forms above, the open generic IParam<> is mapped to the open
            // generic Param<>.
            ContainerAccessor.Current.RegisterType(typeof(IParam<>), typeof(Param<>), true);
            ContainerAccessor.Current.RegisterType(typeof(IResultTreeItemType), typeof(ResultTreeItem), true);
            ContainerAccessor.Current.RegisterType(typeof(ILabel), typeof(DomainObjects.PluginObjects.ResultAnalys.Label), true);
            ContainerAccessor.Current.RegisterType(typeof(IClusterType), typeof(Cluster), true);
            ContainerAccessor.Current.RegisterType(typeof(IClusterArrayType), typeof(DomainObjects.PluginObjects.ClusterArray), true);
            ContainerAccessor.Current.RegisterType(typeof(IMultidataParamsType), typeof(MultidataParams), true); 
            ContainerAccessor.Current.RegisterType(typeof(INetworkDeviceType), typeof(NetworkDevice), true);
            ContainerAccessor.Current.RegisterType(typeof(IMultipleReadEvtType), typeof(MultipleReadEvent), true);
            ContainerAccessor.Current.RegisterType(typeof(INoReadEvtType), typeof(NoReadEvent), true); 
            ContainerAccessor.Current.RegisterType(typeof(IGoodReadEvtType), typeof(GoodReadEvent), true);
            ContainerAccessor.Current.RegisterType(typeof(IAnalysisEvtReferenceType), typeof(AnalysisEventReference), true);
            ContainerAccessor.Current.RegisterType(typeof(IEnvironmentBase), typeof(PluginCurrentModelEnvironmentSettings), true);           
            ContainerAccessor.Current.RegisterType(typeof(IEnvironmentType), typeof(PluginCurrentModelEnvironmentSettings), true);            
            // Concrete classes for the ten channel interfaces that the constructor also puts into
            // DefaultInstances.CollectionTypes, plus IFieldbusType. The IdNet and HID channel
            // types are mapped further down and are not in that list.
            ContainerAccessor.Current.RegisterType(typeof(IEthernetIpChannelType), typeof(DomainObjects.PluginObjects.Channels.EthernetIpChannelType), true);
            ContainerAccessor.Current.RegisterType(typeof(IModbusClientChannelType), typeof(DomainObjects.PluginObjects.Channels.ModbusClientChannelType), true);
            ContainerAccessor.Current.RegisterType(typeof(IModbusServerChannelType), typeof(DomainObjects.PluginObjects.Channels.ModbusServerChannelType), true);
            ContainerAccessor.Current.RegisterType(typeof(ISerialChannelType), typeof(DomainObjects.PluginObjects.Channels.SerialChannelType), true);
            ContainerAccessor.Current.RegisterType(typeof(ITcpClientChannelType), typeof(DomainObjects.PluginObjects.Channels.TcpClientChannelType), true);
            ContainerAccessor.Current.RegisterType(typeof(ITcpServerChannelType), typeof(DomainObjects.PluginObjects.Channels.TcpServerChannelType), true);
            ContainerAccessor.Current.RegisterType(typeof(IUdpClientChannelType), typeof(DomainObjects.PluginObjects.Channels.UdpClientChannelType), true);
            ContainerAccessor.Current.RegisterType(typeof(IFtpClientChannelType), typeof(DomainObjects.PluginObjects.Channels.FtpClientChannelType), true);
            ContainerAccessor.Current.RegisterType(typeof(IHmsFieldbusChannelType), typeof(DomainObjects.PluginObjects.Channels.HmsFieldbusChannelType), true);
            ContainerAccessor.Current.RegisterType(typeof(IProfinetIOChannelType), typeof(DomainObjects.PluginObjects.Channels.ProfinetIOChannelType), true);
            ContainerAccessor.Current.RegisterType(typeof(IFieldbusType), typeof(DomainObjects.PluginObjects.Channels.FieldbusType), true);
            ContainerAccessor.Current.RegisterType(typeof(ISensorType), typeof(DomainObjects.PluginObjects.SensorType), true);
            ContainerAccessor.Current.RegisterType(typeof(IEncoderSensorType), typeof(DomainObjects.PluginObjects.EncoderSensorType), true);
            ContainerAccessor.Current.RegisterType(typeof(IResultTreeType), typeof(ResultTreeType), true);
            ContainerAccessor.Current.RegisterType(typeof(IOutputEventItem), typeof(OutputEventItem), true);
            ContainerAccessor.Current.RegisterType(typeof(IAttResultBase), typeof(AttResult), true);
            // Tool result classes per tool kind: the filter, postal codes, vericode, 1D and 2D
            // variants each have their own class, next to the generic IToolResultType.
            ContainerAccessor.Current.RegisterType(typeof(IToolResultFilterType), typeof(FilterToolResult), true);
            ContainerAccessor.Current.RegisterType(typeof(IImageResultType), typeof(ImageResult), true);
            ContainerAccessor.Current.RegisterType(typeof(IImageSizeType), typeof(ImageSize), true);
            ContainerAccessor.Current.RegisterType(typeof(IToolresultPostalCodesDecoderType), typeof(ToolResultPostalCodesDecoder), true);
            ContainerAccessor.Current.RegisterType(typeof(IToolresultVericodeDecoderType), typeof(ToolResultVericodeDecoder), true);
            ContainerAccessor.Current.RegisterType(typeof(IToolResultType), typeof(DomainObjects.ToolResults.ToolResult), true);
            ContainerAccessor.Current.RegisterType(typeof(IToolResult1DDecoderType), typeof(ToolResult1DDecoder), true);
            ContainerAccessor.Current.RegisterType(typeof(IToolResult2DDecoderType), typeof(ToolResult2DDecoder), true);
            ContainerAccessor.Current.RegisterType(typeof(IFoundPositionType), typeof(FoundPosition), true);          
            ContainerAccessor.Current.RegisterType(typeof(IResultLocationType), typeof(DomainObjects.ResultLocation), true);
            ContainerAccessor.Current.RegisterType(typeof(IImagesDispatcherType), typeof(ImagesDispatcher), true);
            ContainerAccessor.Current.RegisterType(typeof(IImagesDestinationType), typeof(ImagesDestination), true);
            ContainerAccessor.Current.RegisterType(typeof(ICodeFilterType), typeof(CodeFilter), true);
            ContainerAccessor.Current.RegisterType(typeof(IIdToolReference), typeof(DomainObjects.PluginObjects.ResultAnalys.IdToolElement), true);
            ContainerAccessor.Current.RegisterType(typeof(IResultPresentationDataType), typeof(ResultPresentationDataType), true);
            ContainerAccessor.Current.RegisterType(typeof(IResultCollectionDataType), typeof(DomainObjects.PluginObjects.ResultAnalys.ResultCollectionDataType), true);
            ContainerAccessor.Current.RegisterType(typeof(IResultExpressionDataType), typeof(DomainObjects.PluginObjects.ResultAnalys.ResultExpressionDataType), true);
            // IDiagnosticFieldType maps to the DiagnosticFieldType class that
            // GetTheoricalDiagnostics instantiates directly instead of resolving.
            ContainerAccessor.Current.RegisterType(typeof(IDiagnosticFieldType), typeof(DomainObjects.PluginObjects.OutputDataformat.DiagnosticFieldType), true);
            ContainerAccessor.Current.RegisterType(typeof(ICustomFieldType), typeof(DomainObjects.PluginObjects.OutputDataformat.CustomFieldType), true);
            ContainerAccessor.Current.RegisterType(typeof(IPhaseInfoFieldType), typeof(DomainObjects.PluginObjects.OutputDataformat.PhaseInfoFieldType), true);
            // IExtendedXmlDocument maps to ExtendedXmlDocument, the document class that both
            // GetTheorical methods construct with the schema.
            ContainerAccessor.Current.RegisterType(typeof(IExtendedXmlDocument), typeof(ExtendedXmlDocument), true);
            ContainerAccessor.Current.RegisterType(typeof(IAutolearnSetupParameters), typeof(DomainObjects.AutoLearnSetupParameters), true);
            ContainerAccessor.Current.RegisterType(typeof(IPhaseOffInternalTriggerType), typeof(InternalTrigger), true);
            ContainerAccessor.Current.RegisterType(typeof(IAttGroupsSelectionType), typeof(AttGroupsSelection), true);
            ContainerAccessor.Current.RegisterType(typeof(IAttGroupsType), typeof(AttGroups), true);
            // Maps IStatisticsDiagnosticsType to the same StatisticsDiagnostics class that
            // GetTheoricalStatistics creates with new; the statistics and diagnostics table,
            // value, timestamp and entry types follow.
            ContainerAccessor.Current.RegisterType(typeof(IStatisticsDiagnosticsType), typeof(DomainObjects.PluginObjects.StatisticsDiagnostics), true);
            ContainerAccessor.Current.RegisterType(typeof(IStatisticsType), typeof(DomainObjects.StatisticsDiagnostics.StatisticsTable), true);
            ContainerAccessor.Current.RegisterType(typeof(IDiagnosticsType), typeof(DomainObjects.StatisticsDiagnostics.DiagnosticsTable), true);
            ContainerAccessor.Current.RegisterType(typeof(IAbsoluteValueType), typeof(DomainObjects.StatisticsDiagnostics.AbsoluteValue), true);
            ContainerAccessor.Current.RegisterType(typeof(ITimeStampType), typeof(TimeStamp), true);
            ContainerAccessor.Current.RegisterType(typeof(IStatisticEntryType), typeof(DomainObjects.StatisticsDiagnostics.StatisticEntry), true);
            ContainerAccessor.Current.RegisterType(typeof(IDiagnosticEntryType), typeof(DomainObjects.StatisticsDiagnostics.DiagnosticEntry), true);
            ContainerAccessor.Current.RegisterType(typeof(IWebsentinelClientType), typeof(WebsentinelClient), true);
            ContainerAccessor.Current.RegisterType(typeof(IPackTrackType), typeof(PackTrackInstance), true);
            ContainerAccessor.Current.RegisterType(typeof(IPresenceSensorType), typeof(PresenceSensor), true);
            ContainerAccessor.Current.RegisterType(typeof(IInputRefType), typeof(InputRef), true);
            // Four Hmi setting types (Aim, Autolearn, Config, TestMode) are mapped here;
            // HmiMiscellaneous is registered a few lines below, after the match code types.
            ContainerAccessor.Current.RegisterType(typeof(IHmiAimType), typeof(HmiAim), true);
            ContainerAccessor.Current.RegisterType(typeof(IHmiAutolearnType), typeof(HmiAutolearn), true);
            ContainerAccessor.Current.RegisterType(typeof(IHmiConfigType), typeof(HmiConfig), true);
            ContainerAccessor.Current.RegisterType(typeof(IHmiTestModeType), typeof(HmiTestMode), true);
            // Match code and no match code events, followed by the result match code and match
            // code data types.
            ContainerAccessor.Current.RegisterType(typeof(IMatchCodeEvtType), typeof(DomainObjects.PluginObjects.ResultAnalys.Events.MatchCodeEvent), true);
            ContainerAccessor.Current.RegisterType(typeof(INoMatchCodeEvtType), typeof(DomainObjects.PluginObjects.ResultAnalys.Events.NoMatchCodeEvent), true);
            ContainerAccessor.Current.RegisterType(typeof(IResultMatchCodeDataType), typeof(DomainObjects.PluginObjects.ResultAnalys.ResultMatchCode), true);
            ContainerAccessor.Current.RegisterType(typeof(IMatchCodeDataType), typeof(DomainObjects.PluginObjects.ResultAnalys.MatchCodeData), true);
            ContainerAccessor.Current.RegisterType(typeof(IHmiMiscellaneousType), typeof(HmiMiscellaneous), true);
            // Statistic value types, including the slave and aggregate variants, followed by the
            // diagnostic message, field, field element and info types.
            ContainerAccessor.Current.RegisterType(typeof(ISlaveStatisticValuesType), typeof(DomainObjects.StatisticsDiagnostics.SlaveStatisticValues), true);
            ContainerAccessor.Current.RegisterType(typeof(IAggregateStatisticEntryType), typeof(DomainObjects.StatisticsDiagnostics.AggregateStatisticEntry), true);
            ContainerAccessor.Current.RegisterType(typeof(IStatisticValuesType), typeof(DomainObjects.StatisticsDiagnostics.StatisticValues), true);
            ContainerAccessor.Current.RegisterType(typeof(IDiagnosticMessageType), typeof(DiagnosticMessage), true);
            ContainerAccessor.Current.RegisterType(typeof(IDiagnosticMessageFieldType), typeof(DiagnosticMessageField), true);
            ContainerAccessor.Current.RegisterType(typeof(IDiagnosticMessageFieldElementType), typeof(DiagnosticMessageFieldElement), true);
            ContainerAccessor.Current.RegisterType(typeof(IDiagnosticInfoType), typeof(DiagnosticInfo), true);
            ContainerAccessor.Current.RegisterType(typeof(ISlaveDiagnosticInfoType), typeof(SlaveDiagnosticInfo), true);
            ContainerAccessor.Current.RegisterType(typeof(IPartialReadEvtType), typeof(PartialReadEvent), true);
            // Passthrough channel types: the channels container, address field, message field
            // element, message field and data field.
            ContainerAccessor.Current.RegisterType(typeof(IChannelsPassThroughType), typeof(ChannelsPassThroughType), true); 
            ContainerAccessor.Current.RegisterType(typeof(IPassthroughAddressFieldType), typeof(PassthroughAddressFieldType), true);
            ContainerAccessor.Current.RegisterType(typeof(IPassThroughMessageFieldElementType), typeof(PassThroughMessageFieldElementType), true);
            ContainerAccessor.Current.RegisterType(typeof(IPassThroughMessageFieldType), typeof(PassThroughMessageFieldType), true);
            ContainerAccessor.Current.RegisterType(typeof(IPassthroughDataFieldType), typeof(PassthroughDataFieldType), true);
            ContainerAccessor.Current.RegisterType(typeof(IIdNetChannelType), typeof(DomainObjects.PluginObjects.Channels.IdNetChannelType), true);
            ContainerAccessor.Current.RegisterType(typeof(ICustomType), typeof(DomainObjects.PluginObjects.CustomType), true);
            ContainerAccessor.Current.RegisterType(typeof(IProtocolIndexType), typeof(DomainObjects.PluginObjects.ProtocolIndexType), true);
            // This interface is named with its full DomainObjectsInterfaces.Interfaces.Job
            // namespace, which none of the using directives at the top of the file imports.
            ContainerAccessor.Current.RegisterType(typeof(DomainObjectsInterfaces.Interfaces.Job.IProtocolIndexFieldType), typeof(DomainObjects.PluginObjects.OutputDataformat.ProtocolIndexFieldType), true);
            ContainerAccessor.Current.RegisterType(typeof(IProtocolIndexReferenceType), typeof(DomainObjects.PluginObjects.OutputDataformat.ProtocolIndexReferenceType), true);
            ContainerAccessor.Current.RegisterType(typeof(IHidChannelType), typeof(DomainObjects.PluginObjects.Channels.HidChannelType), true);
            // General data format settings, then the custom Aim identifier types for 1D, 2D and
            // postal codes, with the input general settings registered last.
            ContainerAccessor.Current.RegisterType(typeof(IGeneralDataFormatSettingsType), typeof(GeneralDataFormatSettingsType), true);
            ContainerAccessor.Current.RegisterType(typeof(ICustomAimIdentifiersType), typeof(DomainObjects.PluginObjects.OutputDataformat.CustomAimIdentifiersType), true);
            ContainerAccessor.Current.RegisterType(typeof(ICustomAim1DType), typeof(DomainObjects.PluginObjects.OutputDataformat.CustomAim1DType), true);
            ContainerAccessor.Current.RegisterType(typeof(ICustomAim2DType), typeof(DomainObjects.PluginObjects.OutputDataformat.CustomAim2DType), true);
            ContainerAccessor.Current.RegisterType(typeof(ICustomAimPostalType), typeof(DomainObjects.PluginObjects.OutputDataformat.CustomAimPostalType), true);
            ContainerAccessor.Current.RegisterType(typeof(IInputGeneralSettingsType), typeof(InputGeneralSettingsType), true);
        }

    }
}
