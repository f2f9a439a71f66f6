/*
 * Models the profinetiochannel element, a channel holding remote inputs and remote outputs that
 * are numbered from zero and flagged as inner at construction and again after parsing. Assigning a
 * key through IKeyItem renames the channel to its TranslationId followed by that key. Selecting an
 * output item copies the channel's five context references into it so the item shares them.
 */
using System.Collections.ObjectModel;
using System.Xml.Schema;
using Common;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;

namespace DomainObjects.PluginObjects.Channels
{
    public class ProfinetIOChannelType : Base.DomainObjectBase, IProfinetIOChannelType
    {
        private object _selectedItem;

        public ProfinetIOChannelType(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
            EnumerateRemoteInputsAndOutputs();
        }

        public ObservableCollection<IInputType> InputsContext
        {
            get; set;
        }

        public IChannelType ChannelsContext
        {
            get; set;
        }

        public IGeneralOpModeSettingsType GeneralSettings
        {
            get; set;
        }

        public ObservableCollection<IResultAnalysisType> ResultAnalysisContext
        {
            get; set;
        }

        public IFieldbusType FieldbusesContext
        {
            get; set;
        }

        /// <summary>
        /// Publicly read-only; only the explicit IKeyItem setter changes it.
        /// </summary>
        public int Key { get; private set; }

        /// <summary>
        /// The "remoteinput" entries are IOutputType objects, while "remoteoutput" holds IInputType
        /// objects.
        /// </summary>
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
            get
            {
                return _selectedItem;
            }
            set
            {
                _selectedItem = value;
                // Non-output selections are stored without receiving any context.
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

        public string ItemName
        {
            get { return TranslationId; }
        }

        /// <summary>
        /// Setting a key also rewrites "channelname" and then raises Key, so the name never lags
        /// behind the key.
        /// </summary>
        int IKeyItem.Key
        {
            get { return Key; }
            set { Key = value;
                SetXmlName();
                RaisePropertyChanged("Key");
            }
        }

        private void SetXmlName()
        {
            (_params["channelname"] as Param<string>).Value = TranslationId + Key;
        }

        protected override string GetXsdTypeName()
        {
            return "profinetIOChannelType";
        }

        protected override string GetElementName()
        {
            return "profinetiochannel";
        }

        protected override void PostParse()
        {
            // Renumbers after parsing so keys follow the loaded order.
            EnumerateRemoteInputsAndOutputs();
        }

        /// <summary>
        /// Each collection is keyed independently from zero: two remote inputs and one remote
        /// output get 0, 1 and 0.
        /// </summary>
        private void EnumerateRemoteInputsAndOutputs()
        {
            var i = 0;
            foreach (IOutputType output in RemoteInputs)
            {
                output.IsInnerOutput = true;
                output.Key = i++;
            }

            i = 0;
            foreach (IInputType input in RemoteOutputs)
            {
                input.IsInnerInput = true;
                ((IKeyItem)input).Key = i++;
            }
        }
    }
}
