/*
 * Builds the property-editing view for whichever domain object is currently selected.
 * GetDomainObjectPropertyView tests the data context against a fixed sequence of interface types.
 * On the first match it copies collections from the job's first task onto the object as context,
 * asks the main window for the concrete view type registered for a view interface, and passes that
 * type to instancePropertyView, which constructs it by reflection. Fieldbus and result-analysis
 * objects are handed to two private helpers that follow the same pattern. Because one object can
 * implement several of these interfaces, the order of the checks decides which view it gets.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

using BaseInterfaces;

using Common.Interfaces.DomainObjects;
using Common.Interfaces.Plugin;

using UIController.Controls;
using UIController.WindowsInterfaces;


namespace UIController.Helpers
{
    /// <summary>
    /// Stateless dispatcher: every call works only on its arguments and the objects reachable from
    /// them, so nothing carries over between calls.
    /// </summary>
    public static class GetPropertyViewHelper
    {
        #region Methods

        /// <summary>
        /// Returns a view for the selected object, null for several matched cases with no view, or
        /// the empty view when nothing matches. Each branch that reads CurrentJob.Tasks.First()
        /// requires the job to have at least one task, since First throws on an empty sequence.
        /// stepNumber defaults to 1 and only affects the internal trigger branch.
        /// </summary>
        public static IPropertiesViewBase GetDomainObjectPropertyView(IMainWindow mainWindow, IJobType CurrentJob, IEnvironmentBase environment, IHardwareInfo hardwareInfo, IKernelCommands kernelCommands, Object propertyViewDataContext, int stepNumber = 1)
        {
            #region Image Processing Tools

            // The tree item wraps an image processing tool. The type of the tool's
            // SetupParameters.Item chooses one of five views, and the view is bound to the tool,
            // not to the tree item.
            if (propertyViewDataContext is IImageProcessingToolTreeItemType)
            {
                var realViewContext = (propertyViewDataContext as IImageProcessingToolTreeItemType).ImageProcessingTool;

                if (realViewContext.SetupParameters.Item is ISetupParameter1DDecoderType)
                {
                    // Every tool branch calls RefreshParentsContext with two nulls before building
                    // the view, so a new tool type added here should repeat this call.
                    realViewContext.RefreshParentsContext(null, null);

                    return instancePropertyView(mainWindow.GetDomainObjectPropertyViewType(typeof(IOneDDecoderToolProperties)), CurrentJob, environment, hardwareInfo, kernelCommands, realViewContext);
                }
                else if (realViewContext.SetupParameters.Item is ISetupParameter2DDecoderType)
                {
                    realViewContext.RefreshParentsContext(null, null);

                    return instancePropertyView(mainWindow.GetDomainObjectPropertyViewType(typeof(ITwoDDecoderToolProperties)), CurrentJob, environment, hardwareInfo, kernelCommands, realViewContext);
                }
                else if (realViewContext.SetupParameters.Item is ISetupParameterFilterType)
                {
                    realViewContext.RefreshParentsContext(null, null);

                    return instancePropertyView(mainWindow.GetDomainObjectPropertyViewType(typeof(IFilterToolProperties)), CurrentJob, environment, hardwareInfo, kernelCommands, realViewContext);
                }
                else if (realViewContext.SetupParameters.Item is ISetupParameterPostalCodesDecoderType)
                {
                    realViewContext.RefreshParentsContext(null, null);

                    return instancePropertyView(mainWindow.GetDomainObjectPropertyViewType(typeof(IPostalCodesDecoderToolProperties)), CurrentJob, environment, hardwareInfo, kernelCommands, realViewContext);
                }
                else if (realViewContext.SetupParameters.Item is ISetupParameterVericodeDecoderType)
                {
                    realViewContext.RefreshParentsContext(null, null);

                    return instancePropertyView(mainWindow.GetDomainObjectPropertyViewType(typeof(IVericodeDecoderToolProperties)), CurrentJob, environment, hardwareInfo, kernelCommands, realViewContext);
                }

                // A tool tree item whose setup item matches none of the five types ends here with
                // null. The empty view is not used and no later check runs.
                return null;
            }

            #endregion

            #region IAR
            // The view receives the acquisition recipe unwrapped from the tree item, not the tree
            // item itself.
            if (propertyViewDataContext is IIarTreeItemType)
            {
                return instancePropertyView(mainWindow.GetDomainObjectPropertyViewType(typeof(IImageAcquisitionRecipeProperties)), CurrentJob, environment, hardwareInfo, kernelCommands, (propertyViewDataContext as IIarTreeItemType).ImageAcquisitionRecipe);
            }
            #endregion

            #region Trigger
            // The trigger object gets a fresh ObservableCollection copy of the first task's
            // inputs, plus that task's channels and fieldbuses. The view itself is bound to the
            // task's OperatingMode, not to the trigger.
            if (propertyViewDataContext is ITriggerType)
            {
                (propertyViewDataContext as ITriggerType).InputsContext = new ObservableCollection<IInputType>(CurrentJob.Tasks.First().Inputs);
                (propertyViewDataContext as ITriggerType).ChannelsContext = CurrentJob.Tasks.First().Channels;
                (propertyViewDataContext as ITriggerType).FieldbusesContext = CurrentJob.Tasks.First().Fieldbuses;

                // The data context here is CurrentJob.Tasks.First().OperatingMode. The phase-on
                // and phase-off branches below use the same context, so all three views edit the
                // same object.
                return instancePropertyView(mainWindow.GetDomainObjectPropertyViewType(typeof(IAcquisitionTriggerProperties)), CurrentJob, environment, hardwareInfo, kernelCommands, CurrentJob.Tasks.First().OperatingMode);
            }
            #endregion

            #region PhaseOn
            // Same wiring as the trigger branch, with a different view interface.
            if (propertyViewDataContext is IPhaseOnType)
            {
                (propertyViewDataContext as IPhaseOnType).InputsContext = new ObservableCollection<IInputType>(CurrentJob.Tasks.First().Inputs);
                (propertyViewDataContext as IPhaseOnType).ChannelsContext = CurrentJob.Tasks.First().Channels;
                (propertyViewDataContext as IPhaseOnType).FieldbusesContext = CurrentJob.Tasks.First().Fieldbuses;

                return instancePropertyView(mainWindow.GetDomainObjectPropertyViewType(typeof(IReadingPhaseOnProperties)), CurrentJob, environment, hardwareInfo, kernelCommands, CurrentJob.Tasks.First().OperatingMode);
            }
            #endregion

            #region AttGroups
            // Unlike the other branches, the inputs are assigned as the task's own collection
            // instead of a new copy. The view is bound to the groups object itself.
            if (propertyViewDataContext is IAttGroupsType)
            {
                (propertyViewDataContext as IAttGroupsType).ChannelsContext = CurrentJob.Tasks.First().Channels;
                (propertyViewDataContext as IAttGroupsType).FieldbusesContext = CurrentJob.Tasks.First().Fieldbuses;
                (propertyViewDataContext as IAttGroupsType).InputsContext = CurrentJob.Tasks.First().Inputs;

                return instancePropertyView(mainWindow.GetDomainObjectPropertyViewType(typeof(IAttGroupPropertyView)), CurrentJob, environment, hardwareInfo, kernelCommands, propertyViewDataContext as IAttGroupsType);
            }
            #endregion

            #region PhaseOff
            // Same wiring as the trigger and phase-on branches.
            if (propertyViewDataContext is IPhaseOffType)
            {
                (propertyViewDataContext as IPhaseOffType).InputsContext = new ObservableCollection<IInputType>(CurrentJob.Tasks.First().Inputs);
                (propertyViewDataContext as IPhaseOffType).ChannelsContext = CurrentJob.Tasks.First().Channels;
                (propertyViewDataContext as IPhaseOffType).FieldbusesContext = CurrentJob.Tasks.First().Fieldbuses;

                return instancePropertyView(mainWindow.GetDomainObjectPropertyViewType(typeof(IReadingPhaseOffProperties)), CurrentJob, environment, hardwareInfo, kernelCommands, CurrentJob.Tasks.First().OperatingMode);
            }
            #endregion

            #region ResultAnalysis (ONLY IS IT AND IT DOES NOT INCLUDE TO THE PARCELS' CHILDREN)
            // Result analysis items are dispatched by their collection data type in
            // GetResultAnalysisPropertiesView.
            if (propertyViewDataContext is IResultAnalysisType)
            {
                return GetResultAnalysisPropertiesView(mainWindow, CurrentJob, environment, hardwareInfo, kernelCommands, propertyViewDataContext as IResultAnalysisType);
            }
            #endregion

            #region Operating Mode
            if (propertyViewDataContext is IGeneralOpModeSettingsType)
            {
                // General operating mode settings need no extra context and are passed through as
                // the data context.
                return instancePropertyView(mainWindow.GetDomainObjectPropertyViewType(typeof(IOperatingModeProperties)), CurrentJob, environment, hardwareInfo, kernelCommands, propertyViewDataContext);
            }
            #endregion

            #region Channel Extension
            // Only five channel types are mapped. Any other IChannel returns null, and because
            // this branch always returns, later checks are never reached for channels.
            if (propertyViewDataContext is IChannel)
            {
                #region FTP
                if (propertyViewDataContext is IFtpClientChannelType)
                {
                    // The view types in this section use the interface names exactly as they are
                    // spelled.
                    return instancePropertyView(mainWindow.GetDomainObjectPropertyViewType(typeof(IFtpClientChannelPropertiesView)), CurrentJob, environment, hardwareInfo, kernelCommands, propertyViewDataContext);
                }
                #endregion
                #region SERIAL
                else if (propertyViewDataContext is ISerialChannelType)
                {
                    return instancePropertyView(mainWindow.GetDomainObjectPropertyViewType(typeof(ISerialChannelPropertiesView)), CurrentJob, environment, hardwareInfo, kernelCommands, propertyViewDataContext);
                }
                #endregion
                #region TCP Client
                else if (propertyViewDataContext is ITcpClientChannelType)
                {
                    return instancePropertyView(mainWindow.GetDomainObjectPropertyViewType(typeof(ITcpClientChannelProperiesView)), CurrentJob, environment, hardwareInfo, kernelCommands, propertyViewDataContext);
                }
                #endregion
                #region TCP Server
                else if (propertyViewDataContext is ITcpServerChannelType)
                {
                    return instancePropertyView(mainWindow.GetDomainObjectPropertyViewType(typeof(ITcpServerChannelPropertiesView)), CurrentJob, environment, hardwareInfo, kernelCommands, propertyViewDataContext);
                }
                #endregion
                #region UDP Client
                else if (propertyViewDataContext is IUdpClientChannelType)
                {
                    return instancePropertyView(mainWindow.GetDomainObjectPropertyViewType(typeof(IUdpCkientChannelPropertiesView)), CurrentJob, environment, hardwareInfo, kernelCommands, propertyViewDataContext);
                }
                #endregion

                return null;
            }
            #endregion

            #region Fieldbus
            else if (propertyViewDataContext is IFieldbus)
            {
                // Because the channel branch above always returns, this else-if acts as a plain
                // if. An object that is both IChannel and IFieldbus is treated as a channel.
                return GetFieldbusPropertiesView(mainWindow, CurrentJob, environment, hardwareInfo, kernelCommands, propertyViewDataContext as IFieldbus);
            }
            #endregion

            #region Encoder
            // Encoder and presence sensor objects receive only a copy of the first task's inputs
            // before their view is built.
            if (propertyViewDataContext is IEncoderSensorType)
            {
                (propertyViewDataContext as IEncoderSensorType).InputsContext = new ObservableCollection<IInputType>(CurrentJob.Tasks.First().Inputs);

                return instancePropertyView(mainWindow.GetDomainObjectPropertyViewType(typeof(IEncoderSensorPropertiesView)), CurrentJob, environment, hardwareInfo, kernelCommands, propertyViewDataContext);
            }
            #endregion

            #region PresenceSensor
            if (propertyViewDataContext is IPresenceSensorType)
            {
                (propertyViewDataContext as IPresenceSensorType).InputsContext = new ObservableCollection<IInputType>(CurrentJob.Tasks.First().Inputs);

                return instancePropertyView(mainWindow.GetDomainObjectPropertyViewType(typeof(IPresenceSensorPropertiesView)), CurrentJob, environment, hardwareInfo, kernelCommands, propertyViewDataContext);
            }
            #endregion

            #region Images Saving
            // The images destination receives only the first task's channels as context.
            if (propertyViewDataContext is IImagesDestinationType)
            {
                (propertyViewDataContext as IImagesDestinationType).ChannelsContext = CurrentJob.Tasks.First().Channels;

                return instancePropertyView(mainWindow.GetDomainObjectPropertyViewType(typeof(IImagesSavingPropertiesView)), CurrentJob, environment, hardwareInfo, kernelCommands, propertyViewDataContext);
            }
            #endregion

            #region Images Dispatcher
            if (propertyViewDataContext is IImagesDispatcherType)
            {
                // The images dispatcher is passed through unchanged, with no context wiring.
                return instancePropertyView(mainWindow.GetDomainObjectPropertyViewType(typeof(IImagesDispatcherProperties)), CurrentJob, environment, hardwareInfo, kernelCommands, propertyViewDataContext);
            }
            #endregion

            #region Input
            // IInputType is tested before IOutputType, so an object implementing both gets the
            // input view.
            if (propertyViewDataContext is IInputType)
            {
                return instancePropertyView(mainWindow.GetDomainObjectPropertyViewType(typeof(IInputPropertiesView)), CurrentJob, environment, hardwareInfo, kernelCommands, propertyViewDataContext);
            }
            #endregion

            #region Input General Settings
            if (propertyViewDataContext is IInputGeneralSettingsType)
            {
                return instancePropertyView(mainWindow.GetDomainObjectPropertyViewType(typeof(IInputGeneralSettingsPropertiesView)), CurrentJob, environment, hardwareInfo, kernelCommands, propertyViewDataContext);
            }
            #endregion


            #region Output
            // The output object receives five contexts. ResultAnalysisContext is the task's
            // ResultAnalysis cast with as, so it becomes null when that collection is not an
            // ObservableCollection<IResultAnalysisType>.
            if (propertyViewDataContext is IOutputType)
            {
                (propertyViewDataContext as IOutputType).InputsContext = new ObservableCollection<IInputType>(CurrentJob.Tasks.First().Inputs);
                (propertyViewDataContext as IOutputType).ChannelsContext = CurrentJob.Tasks.First().Channels;
                (propertyViewDataContext as IOutputType).GeneralSettings = CurrentJob.Tasks.First().OperatingMode.GeneralSettings;
                (propertyViewDataContext as IOutputType).ResultAnalysisContext = CurrentJob.Tasks.First().ResultAnalysis as ObservableCollection<IResultAnalysisType>;
                (propertyViewDataContext as IOutputType).FieldbusContext = CurrentJob.Tasks.First().Fieldbuses;

                return instancePropertyView(mainWindow.GetDomainObjectPropertyViewType(typeof(IOutputPropertiesView)), CurrentJob, environment, hardwareInfo, kernelCommands, propertyViewDataContext);
            }
            #endregion

            #region OutputMessage
            if (propertyViewDataContext is IOutputMessageType)
            {
                var outputMessage = propertyViewDataContext as IOutputMessageType;

                var analysis = CurrentJob.Tasks.First().ResultAnalysis;

                // AnalysisContext is set to the first analysis whose event set contains an event
                // with a RefKey equal to the message's ParamId, or null if there is none. For
                // example, with analyses A (RefKeys 1, 2) and B (RefKey 3) and ParamId 3, A is
                // skipped and B is chosen.
                outputMessage.AnalysisContext = analysis.FirstOrDefault((s) => { return s.CollectionType.EventsSet.Any((d) => { return d.RefKey == (propertyViewDataContext as IOutputMessageType).ParamId; }); });
                
                (propertyViewDataContext as IOutputMessageType).IptsContext = CurrentJob.Tasks.First().Att.ImageProcessingTools as ObservableCollection<IImageProcessingToolType>;
                (propertyViewDataContext as IOutputMessageType).ChannelsContext = CurrentJob.Tasks.First().Channels;
                (propertyViewDataContext as IOutputMessageType).FieldbusContext = CurrentJob.Tasks.First().Fieldbuses;
                (propertyViewDataContext as IOutputMessageType).EventsContext = analysis.Any() ? analysis.First().CollectionType.EventsSet : null;

                return instancePropertyView(mainWindow.GetDomainObjectPropertyViewType(typeof(IOutputMessagePropertiesView)), CurrentJob, environment, hardwareInfo, kernelCommands, propertyViewDataContext);
            }
            #endregion

            #region DiagnosticMessage
            if (propertyViewDataContext is IDiagnosticMessageType)
            {
                var diagnosticMessage = propertyViewDataContext as IDiagnosticMessageType;

                var analysis = CurrentJob.Tasks.First().ResultAnalysis;

                // Uses the same RefKey/ParamId lookup as output messages, but diagnostic messages
                // get no EventsContext.
                diagnosticMessage.AnalysisContext = analysis.FirstOrDefault((s) => { return s.CollectionType.EventsSet.Any((d) => { return d.RefKey == (propertyViewDataContext as IDiagnosticMessageType).ParamId; }); });

                (propertyViewDataContext as IDiagnosticMessageType).IptsContext = CurrentJob.Tasks.First().Att.ImageProcessingTools as ObservableCollection<IImageProcessingToolType>;
                (propertyViewDataContext as IDiagnosticMessageType).ChannelsContext = CurrentJob.Tasks.First().Channels;
                (propertyViewDataContext as IDiagnosticMessageType).FieldbusContext = CurrentJob.Tasks.First().Fieldbuses;

                return instancePropertyView(mainWindow.GetDomainObjectPropertyViewType(typeof(IDiagnosticMessagePropertiesView)), CurrentJob, environment, hardwareInfo, kernelCommands, propertyViewDataContext);
            }

            #endregion

            #region ChannelsPassthrough
            if (propertyViewDataContext is IChannelsPassThroughType)
            {
                var passthrough = propertyViewDataContext as IChannelsPassThroughType;

                var analysis = CurrentJob.Tasks.First().ResultAnalysis;

                // Pass-through objects use the same analysis lookup and the same tool, channel and
                // fieldbus contexts as diagnostic messages.
                passthrough.AnalysisContext = analysis.FirstOrDefault((s) => { return s.CollectionType.EventsSet.Any((d) => { return d.RefKey == (propertyViewDataContext as IChannelsPassThroughType).ParamId; }); });

                (propertyViewDataContext as IChannelsPassThroughType).IptsContext = CurrentJob.Tasks.First().Att.ImageProcessingTools as ObservableCollection<IImageProcessingToolType>;
                (propertyViewDataContext as IChannelsPassThroughType).ChannelsContext = CurrentJob.Tasks.First().Channels;
                (propertyViewDataContext as IChannelsPassThroughType).FieldbusContext = CurrentJob.Tasks.First().Fieldbuses;

                return instancePropertyView(mainWindow.GetDomainObjectPropertyViewType(typeof(IChannelsPassthroughPropertiesView)), CurrentJob, environment, hardwareInfo, kernelCommands, propertyViewDataContext);
            }
            #endregion

            #region ProtocolIndex
            // Protocol index objects receive only channels and fieldbuses.
            if (propertyViewDataContext is IProtocolIndexType)
            {
                (propertyViewDataContext as IProtocolIndexType).ChannelsContext = CurrentJob.Tasks.First().Channels;
                (propertyViewDataContext as IProtocolIndexType).FieldbusContext = CurrentJob.Tasks.First().Fieldbuses;

                return instancePropertyView(mainWindow.GetDomainObjectPropertyViewType(typeof(IProtocolIndexPropertiesView)), CurrentJob, environment, hardwareInfo, kernelCommands, propertyViewDataContext);
            }
            #endregion

            #region General Data Format

            // IGeneralDataFormatSettings is tested before IGeneralDataFormatSettingsType and
            // returns null. An object implementing both therefore gets no view, even though the
            // second interface has one.
            if (propertyViewDataContext is IGeneralDataFormatSettings)
            {
                return null;
            }

            if (propertyViewDataContext is IGeneralDataFormatSettingsType)
            {
                return instancePropertyView(mainWindow.GetDomainObjectPropertyViewType(typeof(IGeneralDataFormatPropertiesView)), CurrentJob, environment, hardwareInfo, kernelCommands, propertyViewDataContext);
            }

            if (propertyViewDataContext is IGeneralAttSettingsType)
            {
                // General ATT settings are passed through directly as the data context.
                return instancePropertyView(mainWindow.GetDomainObjectPropertyViewType(typeof(IGeneralAttSettingsPropertiesView)), CurrentJob, environment, hardwareInfo, kernelCommands, propertyViewDataContext);
            }
            #endregion

            #region Internal Trigger Item

            // Internal trigger items get a view only at step 3, bound to the first task's general
            // operating mode settings rather than to the item. At any other step they fall through
            // to the checks below and end with the empty view, unless they are also
            // IMiscellaneaType.
            if ((propertyViewDataContext is IInternalTriggerItemContext) && (stepNumber == 3))
            {
                return instancePropertyView(mainWindow.GetDomainObjectPropertyViewType(typeof(IOperatingModeProperties)), CurrentJob, environment, hardwareInfo, kernelCommands, CurrentJob.Tasks[0].OperatingMode.GeneralSettings);
            }

            #endregion

            #region Miscellanea
            if (propertyViewDataContext is IMiscellaneaType)
            {
                // Miscellanea objects explicitly get no view, which differs from the empty view
                // used for unmatched objects.
                return null;
            }
            #endregion

            #region EmptyPropertyView
            // Fallback for any unmatched object, including null: the empty view is created with a
            // null data context.
            return instancePropertyView(mainWindow.GetDomainObjectPropertyViewType(typeof(IEmptyPropertyView)), CurrentJob, environment, hardwareInfo, kernelCommands, null);
            #endregion
        }

        #region Common Methods

        /// <summary>
        /// Returns null when the main window supplied no type. Otherwise it builds the view through
        /// a constructor taking, in this order, the job, environment, hardware info, kernel
        /// commands and data context, so every registered view type needs such a public
        /// constructor.
        /// </summary>
        private static IPropertiesViewBase instancePropertyView(Type propertiesViewInterfaceImplementingType, IJobType job, IEnvironmentBase environment, IHardwareInfo hardwareInfo, IKernelCommands kernelCommands, Object propertyViewDataContext)
        {
            if (propertiesViewInterfaceImplementingType == null)
            {
                return null;
            }

            try
            {
                // Activator.CreateInstance chooses the constructor from the argument array. The as
                // cast turns a created object that is not an IPropertiesViewBase into null.
                return Activator.CreateInstance(propertiesViewInterfaceImplementingType, new Object[] { job, environment, hardwareInfo, kernelCommands, propertyViewDataContext }) as IPropertiesViewBase;
            }
            catch (Exception exc)
            {
                // Any failure, such as no matching constructor or an exception thrown by the
                // view's constructor, is shown as the full exception text and turned into a null
                // result. Callers cannot tell this apart from a view type that is simply absent.
                MessageBox.Show(exc.ToString());

                return null;
            }
        }

        /// <summary>
        /// Wires contexts and then picks one of five fieldbus views. The parameter is named channel
        /// but holds the fieldbus.
        /// </summary>
        private static IPropertiesViewBase GetFieldbusPropertiesView(IMainWindow mainWindow, IJobType CurrentJob, IEnvironmentBase environment, IHardwareInfo hardwareInfo, IKernelCommands kernelCommands, Common.Interfaces.DomainObjects.IFieldbus channel)
        {
            // All five contexts are set before the type test, so a fieldbus of an unmapped type
            // still has them assigned even though null is returned.
            channel.InputsContext = new ObservableCollection<IInputType>(CurrentJob.Tasks.First().Inputs);
            channel.ChannelsContext = CurrentJob.Tasks.First().Channels;
            channel.FieldbusesContext = CurrentJob.Tasks.First().Fieldbuses;
            channel.GeneralSettings = CurrentJob.Tasks.First().OperatingMode.GeneralSettings;
            // The as cast gives a null ResultAnalysisContext when ResultAnalysis is not an
            // ObservableCollection<IResultAnalysisType>.
            channel.ResultAnalysisContext = CurrentJob.Tasks.First().ResultAnalysis as ObservableCollection<IResultAnalysisType>;

            if (channel is IEthernetIpChannelType)
            {
                return instancePropertyView(mainWindow.GetDomainObjectPropertyViewType(typeof(IEthernetIpChannelPropertiesView)), CurrentJob, environment, hardwareInfo, kernelCommands, channel);
            }
            else if (channel is IModbusClientChannelType)
            {
                return instancePropertyView(mainWindow.GetDomainObjectPropertyViewType(typeof(IModbusClientChannelPropertiesView)), CurrentJob, environment, hardwareInfo, kernelCommands, channel);
            }
            else if (channel is IModbusServerChannelType)
            {
                return instancePropertyView(mainWindow.GetDomainObjectPropertyViewType(typeof(IModbusServerChannelPropertiesView)), CurrentJob, environment, hardwareInfo, kernelCommands, channel);
            }
            else if (channel is IProfinetIOChannelType)
            {
                return instancePropertyView(mainWindow.GetDomainObjectPropertyViewType(typeof(IProfinetIOChannelPropertiesView)), CurrentJob, environment, hardwareInfo, kernelCommands, channel);
            }
            else if (channel is IHmsFieldbusChannelType)
            {
                return instancePropertyView(mainWindow.GetDomainObjectPropertyViewType(typeof(IHmsFieldbusChannelPropertiesView)), CurrentJob, environment, hardwareInfo, kernelCommands, channel);
            }

            // Reached only by fieldbus types outside the five tested above.
            return null;
        }

        /// <summary>
        /// Before building the view, this writes a fixed value into the collection type's "antype"
        /// parameter. The value depends on the data type: collection 0, expression 1, presentation
        /// 2, match code 3. Selecting an item therefore changes that parameter on the item itself.
        /// </summary>
        private static IPropertiesViewBase GetResultAnalysisPropertiesView(IMainWindow mainWindow, IJobType CurrentJob, IEnvironmentBase environment, IHardwareInfo hardwareInfo, IKernelCommands kernelCommands, IResultAnalysisType item)
        {
            #region ResultCollectionDataType
            if (item.CollectionType.Item is IResultCollectionDataType)
            {
                (item.CollectionType["antype"] as IParam<int>).Value = 0;

                // Collection data uses the collection view. The value 0 was written just above.
                return instancePropertyView(mainWindow.GetDomainObjectPropertyViewType(typeof(IResultAnalysisCollectionPropertyView)), CurrentJob, environment, hardwareInfo, kernelCommands, item);
            }
            #endregion
            #region ResultPresentationDataType
            else if (item.CollectionType.Item is IResultPresentationDataType)
            {
                (item.CollectionType["antype"] as IParam<int>).Value = 2;

                // Presentation data writes 2 and uses the presentation view, even though it is
                // tested before expression data.
                return instancePropertyView(mainWindow.GetDomainObjectPropertyViewType(typeof(IResultAnalysisPresentationPropertyView)), CurrentJob, environment, hardwareInfo, kernelCommands, item);
            }
            #endregion
            #region ResultExpressionDataType
            else if (item.CollectionType.Item is IResultExpressionDataType)
            {
                (item.CollectionType["antype"] as IParam<int>).Value = 1;

                // Expression data writes 1 and is shown with the parcel view.
                return instancePropertyView(mainWindow.GetDomainObjectPropertyViewType(typeof(IResultAnalysisParcelPropertyView)), CurrentJob, environment, hardwareInfo, kernelCommands, item);
            }
            #endregion
            #region ResultMatchCodeDataType
            else if (item.CollectionType.Item is IResultMatchCodeDataType)
            {
                (item.CollectionType["antype"] as IParam<int>).Value = 3;

                // Match code is the only analysis type that receives the kernel commands on the
                // item itself. Its match code data also gets a fresh copy of the first task's
                // inputs.
                item.KernelCommands = kernelCommands;

                (item.CollectionType.Item as IResultMatchCodeDataType).MatchCodeData.InputsContext = new ObservableCollection<IInputType>(CurrentJob.Tasks.First().Inputs);

                return instancePropertyView(mainWindow.GetDomainObjectPropertyViewType(typeof(IResultAnalysisMatchCodePropertyView)), CurrentJob, environment, hardwareInfo, kernelCommands, item);
            }
            #endregion

            // An analysis whose collection item matches none of the four types gets no view and
            // keeps its "antype" value unchanged.
            return null;
        }

        #endregion

        #endregion
    }
}
