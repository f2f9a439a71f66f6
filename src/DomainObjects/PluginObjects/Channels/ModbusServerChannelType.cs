/*
 * Holds one channel with remote input and remote output lists in the base _params table. Both
 * lists are numbered from zero and their items marked as inner, once when the object is built and
 * again in the PostParse hook. Selecting an output item hands it the channel's five context
 * references, and setting the key through IKeyItem stores TranslationId plus the key as the
 * channel name. Unlike the client type, it has no server address or enable flags.
 */
using System.Collections.ObjectModel;
using System.Xml.Schema;
using BaseInterfaces;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;

namespace DomainObjects.PluginObjects.Channels
{
    public class ModbusServerChannelType : DomainObjectBase, IModbusServerChannelType
    {
        private object _selectedItem;

        public ModbusServerChannelType(string name, IExtendedXmlDocument doc, XmlSchema schema) : base(name, doc, schema)
        {
            EnumerateRemoteInputsAndOutputs();
        }

        public ObservableCollection<IInputType> InputsContext { get; set; }
        public IChannelType ChannelsContext { get; set; }
        public IGeneralOpModeSettingsType GeneralSettings { get; set; }
        public ObservableCollection<IResultAnalysisType> ResultAnalysisContext { get; set; }
        public IFieldbusType FieldbusesContext { get; set; }
        /// <summary>
        /// Readable by all, written only through the explicit IKeyItem.Key setter.
        /// </summary>
        public int Key { get; private set; }

        public ISerializableObservableCollection<IOutputType> RemoteInputs
        {
            get { return _params["remoteinput"] as SerializableObservableCollection<IOutputType>; }
            set { _params["remoteinput"] = value; }
        }

        public ISerializableObservableCollection<IInputType> RemoteOutputs
        {
            get { return _params["remoteoutput"] as SerializableObservableCollection<IInputType>; }
            set { _params["remoteoutput"] = value; }
        }

        public object SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;

                // Non-output selections are stored without copying contexts; the change is raised
                // either way.
                if (value is IOutputType)
                {
                    (value as IOutputType).GeneralSettings = GeneralSettings;
                    (value as IOutputType).InputsContext = InputsContext;
                    (value as IOutputType).ResultAnalysisContext = ResultAnalysisContext;
                    (value as IOutputType).ChannelsContext = ChannelsContext;
                    (value as IOutputType).FieldbusContext = FieldbusesContext;
                }

                RaisePropertyChanged("SelectedItem");
            }
        }

        public string ItemName => TranslationId;

        int IKeyItem.Key
        {
            get { return Key; }
            set
            {
                Key = value;
                SetXmlName();
                RaisePropertyChanged("Key");
            }
        }

        /// <summary>
        /// Renumbers the lists as they stand when the base class calls this hook, so keys match
        /// positions again.
        /// </summary>
        protected override void PostParse()
        {
            EnumerateRemoteInputsAndOutputs();
        }

        private void EnumerateRemoteInputsAndOutputs()
        {
            // Inputs and outputs are counted apart: two of each yield keys 0 and 1 in both lists.
            var i = 0;
            foreach (var output in RemoteInputs)
            {
                output.IsInnerOutput = true;
                output.Key = i++;
            }

            i = 0;
            foreach (var input in RemoteOutputs)
            {
                input.IsInnerInput = true;
                ((IKeyItem)input).Key = i++;
            }
        }

        /// <summary>
        /// With Key 3 the "channelname" value becomes TranslationId followed by 3.
        /// </summary>
        private void SetXmlName()
        {
            (_params["channelname"] as Param<string>).Value = TranslationId + Key;
        }

        protected override string GetXsdTypeName()
        {
            return "modbusServerChannelType";
        }

        protected override string GetElementName()
        {
            return "modbusserverchannel";
        }
    }
}
