/*
 * Reads a hardware description and answers queries about what the hardware allows: serial channels
 * and their baud rates, input, output, LED and button instances, the sensor, lens type, gain
 * values, internal lighting modes and LED groups. Every getter reads the `_params` dictionary that
 * the base parser fills from the XML. Several getters accept two stored shapes, a single
 * `IParam<string>` or a collection, and return a collection either way. `Parse(MemoryStream)`
 * loads the XML and hands its root to the base parser. `PostParse` then rebuilds
 * `HardwareDependentElementsIdentifiers` from the collection getters, so that set reflects the
 * last parse.
 */
using Common.Helpers;
using Common.Interfaces;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;
using DomainObjects.HardwareInfo;
using DomainObjects.PluginObjects.Channels;
using System;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Linq;
using ApplicationDiagnostics;
using System.IO;
using BaseInterfaces;
using BaseInterfaces.Enums;

namespace DomainObjects.PluginObjects
{
    /// <summary>
    /// class to represent hardware info in xml
    /// see dtd for further informations
    /// </summary>
    public class HardwareInfo : DomainObjectBase, IHardwareInfo
    {
        #region Constants

        /// <summary>
        /// Shared by `GetElementName` and the schema-only constructor, so both use the same element
        /// name.
        /// </summary>
        const string ELEMENT_NAME = "hardwareInfo";

        #endregion

        #region Constructor
        /// <summary>
        /// Default hardware info constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="doc"></param>
        /// <param name="schema"></param>
        public HardwareInfo(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
            // Created before any parse so that `RefreshHardwareDependentElements` can call `Clear`
            // without a null check.
            HardwareDependentElementsIdentifiers = new HashSet<IHardwareDependentElementIdentifier>();
        }

        /// <summary>
        /// For use with no existing document: `GetDocumentInstance` resolves a new one from the
        /// container.
        /// </summary>
        public HardwareInfo(XmlSchema schema)
            : base(ELEMENT_NAME, GetDocumentInstance(schema), schema)
        {
            HardwareDependentElementsIdentifiers = new HashSet<IHardwareDependentElementIdentifier>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Holds one identifier per declared channel, input, output, LED and button, pairing its id
        /// string with the domain type it maps to. Its contents are replaced on each `PostParse`.
        /// </summary>
        public ISet<IHardwareDependentElementIdentifier> HardwareDependentElementsIdentifiers { get; set; }

        /// <summary>
        /// DEPRECATED : see next serialChannel gettor
        /// Get the serial channels, in Param format (strings)
        /// </summary>
        public ISerializableObservableCollection<IParam<string>> SerialChannelsParam
        {
            get
            {
                // Returns null when the hardware declares no serial channel.
                if (!ContainsKey("serialchannel"))
                    return null;

                // A lone `serialchannel` param is wrapped in a new one-item collection. Items
                // added to that collection are not written back to `_params`.
                if (_params["serialchannel"] is IParam<string>)
                    return new SerializableObservableCollection<IParam<string>> { (IParam<string>) _params["serialchannel"] };

                if (_params["serialchannel"] is SerializableObservableCollection<IParam<string>>)
                    return (SerializableObservableCollection<IParam<string>>)_params["serialchannel"];

                // Also returns null when the entry holds `ISerialChannelInfoType` items;
                // `SerialChannels` reads that shape instead.
                return null;
            }
        }

        public ISerializableObservableCollection<ISerialChannelInfoType> SerialChannels
        {
            get
            {
                if (!ContainsKey("serialchannel"))
                    return null;

                // The `as` cast returns null for the plain string shapes, so at most one of
                // `SerialChannels` and `SerialChannelsParam` is non-null for a given entry.
                return _params["serialchannel"] as SerializableObservableCollection<ISerialChannelInfoType>;
            }
        }

        /// <summary>
        /// Returns a new list copied from the baud rates of the first channel whose `PhysicalId`
        /// equals `physicalId`. It returns null when there is no structured channel list or no
        /// channel matches.
        /// </summary>
        public IList<int> AllowedBaudRateValues(string physicalId)
        {
            if (SerialChannels != null &&
                this.SerialChannels.Any(channel => channel.PhysicalId.Equals(physicalId)))
            {
                return new List<int>(this.SerialChannels.First(channel => channel.PhysicalId.Equals(physicalId)).BaudRates.ParamSetValue);
            }
            return null;
        }

        /// <summary>
        /// Get hw allowed inputs
        /// </summary>
        public ISerializableObservableCollection<IParam<string>> Inputs
        {
            // A missing key gives null. A lone param is wrapped in a new one-item collection.
            // Anything else goes through an `as` cast, so an unexpected type gives null instead of
            // an exception.
            get
            {
                //JT479 : We must avoid cast from any to IParam else exception is thrown
                return this.ContainsKey("inputinstance")
                    ? (!(_params["inputinstance"] is IParam<string>) ? (_params["inputinstance"]) as SerializableObservableCollection<IParam<string>> : new SerializableObservableCollection<IParam<string>> { ((_params["inputinstance"])) as IParam<string> })
                    : null;                
            }
        }

        /// <summary>
        /// Get hw allowed outputs
        /// </summary>
        public ISerializableObservableCollection<IParam<string>> Outputs
        {
            // Same shape handling as `Inputs`, applied to the `outputinstance` entry.
            get
            {
                //JT479 : We must avoid cast from any to IParam else exception is thrown
                return this.ContainsKey("outputinstance")
                    ? (!(_params["outputinstance"] is IParam<string>) ? (_params["outputinstance"]) as SerializableObservableCollection<IParam<string>> : new SerializableObservableCollection<IParam<string>> { ((_params["outputinstance"])) as IParam<string> })
                    : null;                
            }
        }

        /// <summary>
        /// Get hw allowed leds
        /// </summary>
        public ISerializableObservableCollection<IParam<string>> Leds
        {
            // Same shape handling as `Inputs`, applied to the `ledinstance` entry.
            get
            {
                //JT479 : We must avoid cast from any to IParam else exception is thrown
                return this.ContainsKey("ledinstance")
                    ? (!(_params["ledinstance"] is IParam<string>) ? (_params["ledinstance"]) as SerializableObservableCollection<IParam<string>> : new SerializableObservableCollection<IParam<string>> { ((_params["ledinstance"])) as IParam<string> })
                    : null;                
            }
        }

        /// <summary>
        /// Get hw allowed buttons
        /// </summary>
        public ISerializableObservableCollection<IParam<string>> Buttons
        {
            // Same shape handling as `Inputs`, applied to the `buttoninstance` entry.
            get
            {
                //JT479 : We must avoid cast from any to IParam else exception is thrown
                return this.ContainsKey("buttoninstance")
                    ? (!(_params["buttoninstance"] is IParam<string>) ? (_params["buttoninstance"]) as SerializableObservableCollection<IParam<string>> : new SerializableObservableCollection<IParam<string>> { ((_params["buttoninstance"])) as IParam<string>})
                    : null;            
            }
        }

        public IAcquisitionSensorBase AcquisitionSensor
        {
            // Returns null if the `sensorinfo` entry is absent or is not an acquisition sensor.
            get { return this["sensorinfo"] as IAcquisitionSensorBase; }
        }

        public EnumLensType LensType
        {
            // When the key is absent this falls back to `EnumLensType.Fixed`. When it is present,
            // the stored int is cast straight to the enum without checking its range.
            get
            {
                // JT#8833* avoid binding on non related ContainsKey() method which is Auto Generated, so we check client side
                if (this.Keys.Contains("lensetype"))
                    return (EnumLensType)(_params["lensetype"] as IParam<int>).Value;
                else
                    return EnumLensType.Fixed;
            }
        }

        /// <summary>
        /// Allows to get all the allowed values of gain increasing for the current configuration
        /// </summary>
        public IList<int> AllowedGainIncreasingValues
        {
            get
            {
                // Requires the `allowedgainincreasingvalues` entry to exist, since there is no key
                // check. It returns a copy of the set values, so changes to the list do not affect
                // `_params`.
                return new List<int>((_params["allowedgainincreasingvalues"] as IParamSet).ParamSetValue);
            }
        }
        /// <summary>
        /// Allows to get all the allowed internal lighting modes for the current configuration
        /// </summary>
        public IList<IInternalLightingMode> InternalLightingModes
        {
            get
            {
                // Lighting modes come from one of two forms: a flat `allowedinternallightingmode`
                // value set, or a nested `internallightingmodes` object. The flat form wins when
                // both exist.
                if (_params.Keys.Contains("allowedinternallightingmode"))
                {
                    IParamSet input = _params["allowedinternallightingmode"] as IParamSet;
                    List<IInternalLightingMode> retval = new List<IInternalLightingMode>();
                    foreach (int value in input.ItemsSource.Keys)
                    {
                        // Each key of the flat set becomes a placeholder mode whose exposure range
                        // spans the full int range, because the flat form carries no exposure
                        // bounds of its own.
                        retval.Add(new InternalLightingModeDummy()
                        {
                            ValueAttribute = value,
                            MaximumExposureTime = Int32.MaxValue,
                            MinimumExposureTime = Int32.MinValue
                        });
                    }
                    return retval;
                }
                else
                {
                    // The nested fallback requires `internallightingmodes` to exist and to contain
                    // an `internallightingmode` collection. The result is a new list copied from
                    // that collection.
                    DomainObjectBase input = _params["internallightingmodes"] as DomainObjectBase;
                    SerializableObservableCollection<IInternalLightingModeType> list = input["internallightingmode"] as SerializableObservableCollection<IInternalLightingModeType>;
                    return new List<IInternalLightingMode>(list);
                }
            }
        }

        /// <summary>
        /// Allows to get the allowed LED groups with their LED chains for the current configuration
        /// </summary>
        public IDictionary<int, IList<int>> GroupAndChains
        {
            get
            {
                // Like `InternalLightingModes`, this reads either a flat `allowedledgroups` set or
                // a nested `ledgroups` object, and checks the flat form first.
                if (this._params.ContainsKey("allowedledgroups"))
                {
                    IParamSet input = _params["allowedledgroups"] as IParamSet;
                    Dictionary<int, IList<int>> retval = new Dictionary<int, IList<int>>();
                    foreach (int value in input.ItemsSource.Keys)
                    {
                        // In the flat form each group maps to null, so callers must handle a group
                        // that has no chain list.
                        retval.Add(value, null); // no chain for this LED group
                    }
                    return retval;
                }
                else
                {
                    Dictionary<int, IList<int>> retval = new Dictionary<int, IList<int>>();

                    DomainObjectBase led_groups = _params["ledgroups"] as DomainObjectBase;
                    SerializableObservableCollection<ILedGroupType> list = led_groups["ledgroup"] as SerializableObservableCollection<ILedGroupType>;
                    foreach (ILedGroupType item in list)
                    {
                        // `Dictionary.Add` throws `ArgumentException` if two LED groups share the
                        // same `ValueAttribute`.
                        retval.Add(item.ValueAttribute, item.LedChains);
                    }
                    return retval;
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Get xsd type 
        /// </summary>
        /// <returns>xsd type name</returns>
        protected override string GetXsdTypeName()
        {
            return "hardwareInfoType";
        }

        /// <summary>
        /// Get element name
        /// </summary>
        /// <returns>element name in xml document</returns>
        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }

        /// <summary>
        /// Runs after the base parse, so the identifier set matches the freshly parsed collections.
        /// </summary>
        protected override void PostParse()
        {
            RefreshHardwareDependentElements();
        }

        private void RefreshHardwareDependentElements()
        {
            // Clearing first stops identifiers from an earlier parse from staying in the set after
            // a reparse.
            HardwareDependentElementsIdentifiers.Clear();

            // Both serial blocks run. The plain string form maps to `SerialChannelType`, and the
            // structured form maps to `SerialChannelInfoType`.
            if (SerialChannelsParam != null)
                foreach (IParam<string> serialChannel in SerialChannelsParam)
                    HardwareDependentElementsIdentifiers.Add(new HardwareDependentElementIdentifier(serialChannel.Value, typeof(SerialChannelType)));

            if (SerialChannels != null)
                foreach (ISerialChannelInfoType serialChannel in SerialChannels)
                    HardwareDependentElementsIdentifiers.Add(new HardwareDependentElementIdentifier(serialChannel.PhysicalId, typeof(SerialChannelInfoType)));

            if (Inputs != null)
                foreach (IParam<string> input in Inputs)
                    HardwareDependentElementsIdentifiers.Add(new HardwareDependentElementIdentifier(input.Value, typeof(InputType)));

            if (Outputs != null)
                foreach (IParam<string> output in Outputs)
                    HardwareDependentElementsIdentifiers.Add(new HardwareDependentElementIdentifier(output.Value, typeof(Output)));

            // LEDs are recorded with the same `Output` type as outputs, and buttons with the same
            // `InputType` as inputs.
            if (Leds != null)
                foreach (IParam<string> led in Leds)
                    HardwareDependentElementsIdentifiers.Add(new HardwareDependentElementIdentifier(led.Value, typeof(Output)));

            if (Buttons != null)
                foreach (IParam<string> button in Buttons)
                    HardwareDependentElementsIdentifiers.Add(new HardwareDependentElementIdentifier(button.Value, typeof(InputType)));
        }


        public bool Parse(MemoryStream stream)
        {
            // Rewinds the stream so that loading starts at the beginning even if the caller has
            // just written to it.
            stream.Position = 0;
            // Uses a fresh document built on this object's schema. `PreserveWhitespace` keeps
            // whitespace nodes as they appear in the source.
            ExtendedXmlDocument doc = new ExtendedXmlDocument(base._baseSchema);
            doc.PreserveWhitespace = true;

            try
            {
                doc.Load(stream);
            }
            catch (Exception e)
            {
                // A load failure is logged and reported as `false`, and the exception is not
                // rethrown.
                log(logLevels.Error, "{0}", e);
                return false;
            }               

            try
            {
                // The root element is handed to the base parser together with this object. Any
                // parse exception is logged and turned into `false`.
                base.Parse(doc.DocumentElement, this);
            }
            catch (Exception e)
            {
                log(logLevels.Error, "Cannot parse hardware info. EXCEPTION:\n" + e.ToString());

                return false;
            }
            return true;

        }

        /// <summary>
        /// Static because the constructor initializer calls it before the instance exists. It marks
        /// the resolved document with `IsRuleDocument = true` before returning it.
        /// </summary>
        private static IExtendedXmlDocument GetDocumentInstance(XmlSchema schema)
        {
            IExtendedXmlDocument document = Common.Helpers.ContainerAccessor.ContainerAccessor.Current.ResolveExternalType<IExtendedXmlDocument>(schema);
            document.IsRuleDocument = true;
            return document;
        }

        #endregion


    }
}
