/*
 * Holds one channel's settings in the base class's _params table and exposes its remote input and
 * remote output lists. The constructor and the PostParse hook both renumber these lists and flag
 * their items as inner, so each item's key is its zero-based position. Selecting an output item
 * copies the channel's five context references onto it before the change is announced. Setting the
 * key through IKeyItem rewrites the stored channel name as TranslationId followed by the key.
 */
using System.Collections.ObjectModel;
using System.Xml.Schema;
using BaseInterfaces;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;

namespace DomainObjects.PluginObjects.Channels
{
    public class EthernetIpChannelType : DomainObjectBase, IEthernetIpChannelType
    {
        private object _selectedItem;

        public EthernetIpChannelType(string name, IExtendedXmlDocument doc, XmlSchema schema) : base(name, doc, schema)
        {
            EnumerateRemoteInputsAndOutputs();
        }

        /// <summary>
        /// Public read-only; the only writer is the explicit IKeyItem.Key setter, which also
        /// renames the channel.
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

                // Only output items receive the contexts; any other value is just stored, and the
                // change is raised in both cases.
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

        public ObservableCollection<IInputType> InputsContext { get; set; }
        public IChannelType ChannelsContext { get; set; }
        public IGeneralOpModeSettingsType GeneralSettings { get; set; }
        public ObservableCollection<IResultAnalysisType> ResultAnalysisContext { get; set; }
        public IFieldbusType FieldbusesContext { get; set; }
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

        protected override void PostParse()
        {
            EnumerateRemoteInputsAndOutputs();
        }

        private void EnumerateRemoteInputsAndOutputs()
        {
            // Each list is numbered from 0 on its own: three remote inputs and two remote outputs
            // get keys 0, 1, 2 and 0, 1.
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
        /// Needs a "channelname" entry of type Param&lt;string&gt;; with Key 2 the stored name
        /// becomes TranslationId followed by 2.
        /// </summary>
        private void SetXmlName()
        {
            (_params["channelname"] as Param<string>).Value = TranslationId + Key;
        }

        protected override string GetXsdTypeName()
        {
            return "ethernetIpChannelType";
        }

        protected override string GetElementName()
        {
            return "ethernetipchannel";
        }
    }
}
