/*
 * Describes a channel with the same shape as the other channel types that keep remote lists. It
 * stores remote input and remote output lists in the base _params table, passes the channel's
 * contexts to a selected output item, and sets the stored channel name from its key. On top of
 * that it adds a server address parameter and three enable flags. The lists are renumbered from
 * zero and flagged as inner in the constructor and again in the PostParse hook.
 */
using System.Collections.ObjectModel;
using System.Xml.Schema;
using BaseInterfaces;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;

namespace DomainObjects.PluginObjects.Channels
{
    public class ModbusClientChannelType : DomainObjectBase, IModbusClientChannelType
    {
        private bool _isConnectionRetireTimeEnabled;
        private bool _isRemoteUnitIdEnabled;
        private bool _isServerPortEnabled;
        private object _selectedItem;

        public ModbusClientChannelType(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
            EnumerateRemoteInputsAndOutputs();
        }

        public ObservableCollection<IInputType> InputsContext { get; set; }
        public IChannelType ChannelsContext { get; set; }
        public IGeneralOpModeSettingsType GeneralSettings { get; set; }
        public ObservableCollection<IResultAnalysisType> ResultAnalysisContext { get; set; }
        public IFieldbusType FieldbusesContext { get; set; }
        /// <summary>
        /// Public read-only; only the explicit IKeyItem.Key setter writes it, and that setter also
        /// stores TranslationId plus the key as the channel name.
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

                // An output item receives the five context references the channel holds at this
                // moment; other selections are stored unchanged.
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

        public bool IsConnectionRetireTimeEnabled
        {
            get { return _isConnectionRetireTimeEnabled; }
            set
            {
                _isConnectionRetireTimeEnabled = value;
                RaisePropertyChanged("IsConnectionRetireTimeEnabled");
            }
        }

        /// <summary>
        /// Unlike IsConnectionRetireTimeEnabled, this flag and IsServerPortEnabled raise no
        /// property change, so bound views are not told when they are set.
        /// </summary>
        public bool IsRemoteUnitIdEnabled
        {
            get { return _isRemoteUnitIdEnabled; }
            set { _isRemoteUnitIdEnabled = value; }
        }

        public bool IsServerPortEnabled
        {
            get { return _isServerPortEnabled; }
            set { _isServerPortEnabled = value; }
        }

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
        /// Null when the "serveraddress" entry is not a Param&lt;string&gt;.
        /// </summary>
        public Param<string> ServerAddress => _params["serveraddress"] as Param<string>;

        protected override void PostParse()
        {
            EnumerateRemoteInputsAndOutputs();
        }

        private void EnumerateRemoteInputsAndOutputs()
        {
            // Two separate counters start from 0: remote inputs A and B get keys 0 and 1, and
            // remote output C gets key 0.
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
        /// Requires a "channelname" entry of type Param&lt;string&gt;; Key 4 gives TranslationId
        /// followed by 4.
        /// </summary>
        private void SetXmlName()
        {
            (_params["channelname"] as Param<string>).Value = TranslationId + Key;
        }

        protected override string GetXsdTypeName()
        {
            return "modbusClientChannelType";
        }

        protected override string GetElementName()
        {
            return "modbusclientchannel";
        }
    }
}
