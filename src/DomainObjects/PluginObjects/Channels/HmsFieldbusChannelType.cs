/*
 * Models a fieldbus channel whose input and output exchange area sizes are kept within limits
 * picked by the fieldbus type, an integer used as the key into the per-type tables below. Handlers
 * attached in the constructor react to parameter changes: a new fieldbus type or cclinkversion
 * resets the bounds and clamps both sizes, a change to one size shrinks the other so their sum
 * fits the type's combined limit, and cclinklogicalstationcount and cclinknodeaddress cap each
 * other at a sum of 65. Remote inputs and outputs are numbered and flagged as inner at
 * construction and again after parsing. Selecting an output item passes the channel's context
 * references down to it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Schema;
using Common.Helpers;
using Common.Interfaces.DomainObjects;

namespace DomainObjects.PluginObjects.Channels
{
    public class HmsFieldbusChannelType : Base.DomainObjectBase, IHmsFieldbusChannelType
    {
        /// <summary>
        /// Replaces the table maxima when the fieldbus type is 3 and cclinkversion is 1.
        /// </summary>
        private const int _ccLinkEqualsOneMaxInputExchange = 30;
        private const int _ccLinkEqualsOneMaxOutputExchange = 32;
        /// <summary>
        /// Limit on cclinklogicalstationcount plus cclinknodeaddress, enforced by lowering each
        /// one's MaxValue as the other grows.
        /// </summary>
        private const int _stationCountPlusNodeAddressMaxValue = 65;

        /// <summary>
        /// Largest allowed sum of input and output sizes per fieldbus type; every table has keys 0
        /// to 8 only, and any other type makes the indexer throw KeyNotFoundException.
        /// </summary>
        private Dictionary<int, int> _maxInputPlusOutputExchange = new Dictionary<int, int>
            {
                {0, 152},
                {1, 152},
                {2, 152},
                {3, 254},
                {4, 152},
                {5, 64},
                {6, 152},
                {7, 152},
                {8, 494},
            };

        /// <summary>
        /// Lower bound of the input size per type, applied as MinValue by
        /// SetBoundsOfExchangeValues.
        /// </summary>
        private Dictionary<int, int> _minInputExchange = new Dictionary<int, int>
            {
                {0, 8},
                {1, 8},
                {2, 8},
                {3, 2},
                {4, 8},
                {5, 8},
                {6, 8},
                {7, 8},
                {8, 8},
            };

        /// <summary>
        /// Upper bound of the input size per type; type 5 allows 56 each way but only 64 combined,
        /// so input and output cannot both sit at their maxima, while for type 8 the combined 494
        /// is exactly 247 plus 247.
        /// </summary>
        private Dictionary<int, int> _maxInputExchange = new Dictionary<int, int>
            {
                {0, 144},
                {1, 144},
                {2, 144},
                {3, 126},
                {4, 144},
                {5, 56},
                {6, 144},
                {7, 144},
                {8, 247},
            };

        private Dictionary<int, int> _minOutputExchange = new Dictionary<int, int>
            {
                {0, 8},
                {1, 8},
                {2, 8},
                {3, 2},
                {4, 8},
                {5, 8},
                {6, 8},
                {7, 8},
                {8, 8},
            };

        private Dictionary<int, int> _maxOutputExchange = new Dictionary<int, int>
            {
                {0, 144},
                {1, 144},
                {2, 144},
                {3, 128},
                {4, 144},
                {5, 56},
                {6, 144},
                {7, 144},
                {8, 247},
            };

        /// <summary>
        /// Raised after OutputExchangeAreaSizeChanged has cut the input size to fit the combined
        /// limit.
        /// </summary>
        public event EventHandler InputExchangeAreaSizeModified;

        /// <summary>
        /// Raised after InputExchangeAreaSizeChanged has cut the output size to fit the combined
        /// limit.
        /// </summary>
        public event EventHandler OutputExchangeAreaSizeModified;

        private object _selectedItem;

        public HmsFieldbusChannelType(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
            // Keys are assigned before any handler is attached.
            EnumerateRemoteInputsAndOutputs();

            if (Keys.Contains("inputexchangeareasize"))
            {
                (_params["inputexchangeareasize"] as Param<int>).ValueChanged += InputExchangeAreaSizeChanged;
            }

            if (Keys.Contains("outputexchangeareasize"))
            {
                (_params["outputexchangeareasize"] as Param<int>).ValueChanged += OutputExchangeAreaSizeChanged;
            }

            // FieldbusTypeChanged takes the place of ParamChanged for this parameter and calls
            // InvokeAtomicChangeEvent itself once clamping is done.
            if (Keys.Contains("fieldbustype"))
            {
                (_params["fieldbustype"] as Param<int>).ValueChanged -= ParamChanged;
                (_params["fieldbustype"] as Param<int>).ValueChanged += FieldbusTypeChanged;
            }

            // A version change reuses the type handler because it can switch the type 3 maxima.
            if (Keys.Contains("cclinkversion"))
            {
                (_params["cclinkversion"] as Param<int>).ValueChanged += FieldbusTypeChanged;
            }

            if (Keys.Contains("cclinklogicalstationcount"))
            {
                (_params["cclinklogicalstationcount"] as Param<int>).ValueChanged += RecalculateStationCountPlusNodeAddressMaxValue;
            }

            if (Keys.Contains("cclinknodeaddress"))
            {
                (_params["cclinknodeaddress"] as Param<int>).ValueChanged += RecalculateStationCountPlusNodeAddressMaxValue;
            }

            // Initial bounds come from the values already loaded; the recalculation ignores its
            // null arguments.
            SetBoundsOfExchangeValues();
            RecalculateStationCountPlusNodeAddressMaxValue(null, null);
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

        public int Key { get; private set; }

        /// <summary>
        /// Explicit interface setter: a new key also renames the channel through SetXmlName before
        /// Key is raised.
        /// </summary>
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

        public int FieldbusType
        {
            // Key into all the per-type tables.
            get { return (_params["fieldbustype"] as IParam<int>).Value; }
        }

        /// <summary>
        /// The "remoteinput" entries are IOutputType objects, while "remoteoutput" below holds
        /// IInputType objects.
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
                // An IOutputType selection receives this channel's five context references before
                // the change is raised; any other value is only stored.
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
        /// Each of the pair may reach 65 minus the other's current value: with node address 10 the
        /// station count may go up to 55, and a station count of 4 lets node address reach 61.
        /// </summary>
        private void RecalculateStationCountPlusNodeAddressMaxValue(object sender, EventArgs e)
        {
            (_params["cclinklogicalstationcount"] as Param<int>).MaxValue = _stationCountPlusNodeAddressMaxValue - (_params["cclinknodeaddress"] as IParam<int>).Value;
            (_params["cclinknodeaddress"] as Param<int>).MaxValue = _stationCountPlusNodeAddressMaxValue - (_params["cclinklogicalstationcount"] as IParam<int>).Value;
        }

        protected override void PostParse()
        {
            // Renumbers after parsing so the keys follow the loaded order.
            EnumerateRemoteInputsAndOutputs();
        }

        /// <summary>
        /// Order matters: bounds first, then input clamped into range, output clamped into range,
        /// then output cut to what the combined limit leaves after input. Switching from type 8 to
        /// type 5 with input 200 and output 100 sets input to 56, output to 56, then output to 64 −
        /// 56 = 8.
        /// </summary>
        private void FieldbusTypeChanged(object sender, EventArgs e)
        {
            // The clamps run with IsEnabledParamChangedNotification off, and one
            // InvokeAtomicChangeEvent call follows once they are done.
            IsEnabledParamChangedNotification = false;
            SetBoundsOfExchangeValues();
            if ((_params["inputexchangeareasize"] as Param<int>).MinValue > (_params["inputexchangeareasize"] as Param<int>).Value)
            {
                (_params["inputexchangeareasize"] as Param<int>).Value = (int)(_params["inputexchangeareasize"] as Param<int>).MinValue;
            }

            if ((_params["inputexchangeareasize"] as Param<int>).MaxValue < (_params["inputexchangeareasize"] as Param<int>).Value)
            {
                (_params["inputexchangeareasize"] as Param<int>).Value = (int)(_params["inputexchangeareasize"] as Param<int>).MaxValue;
            }

            if ((_params["outputexchangeareasize"] as IParam<int>).MinValue > (_params["outputexchangeareasize"] as IParam<int>).Value)
            {
                (_params["outputexchangeareasize"] as IParam<int>).Value = (int)(_params["outputexchangeareasize"] as IParam<int>).MinValue;
            }

            if ((_params["outputexchangeareasize"] as Param<int>).MaxValue < (_params["outputexchangeareasize"] as Param<int>).Value)
            {
                (_params["outputexchangeareasize"] as Param<int>).Value = (int)(_params["outputexchangeareasize"] as Param<int>).MaxValue;
            }

            // Input takes precedence here: when the sum is over the limit, only output is reduced.
            if (_maxInputPlusOutputExchange[FieldbusType] - (_params["inputexchangeareasize"] as Param<int>).Value < (_params["outputexchangeareasize"] as IParam<int>).Value)
            {
                (_params["outputexchangeareasize"] as IParam<int>).Value = _maxInputPlusOutputExchange[FieldbusType] - (_params["inputexchangeareasize"] as Param<int>).Value;
            }

            IsEnabledParamChangedNotification = true;
            InvokeAtomicChangeEvent(false, false);
        }

        private void OutputExchangeAreaSizeChanged(object sender, EventArgs e)
        {
            // The size that just changed takes precedence and input gets what remains: with type
            // 3, input 126 and output set to 200, input becomes 254 − 200 = 54. The two then sum
            // to exactly the limit, so the reverse handler, if it runs, changes nothing.
            if (_maxInputPlusOutputExchange[FieldbusType] - (_params["outputexchangeareasize"] as Param<int>).Value < (_params["inputexchangeareasize"] as IParam<int>).Value)
            {
                (_params["inputexchangeareasize"] as IParam<int>).Value = _maxInputPlusOutputExchange[FieldbusType] - (_params["outputexchangeareasize"] as Param<int>).Value;
                if (InputExchangeAreaSizeModified != null)
                {
                    InputExchangeAreaSizeModified(this, EventArgs.Empty);
                }
            }
        }

        private void InputExchangeAreaSizeChanged(object sender, EventArgs e)
        {
            // Mirror of the output handler: output is cut to the limit minus input, and
            // OutputExchangeAreaSizeModified is raised.
            if (_maxInputPlusOutputExchange[FieldbusType] - (_params["inputexchangeareasize"] as Param<int>).Value < (_params["outputexchangeareasize"] as IParam<int>).Value)
            {
                (_params["outputexchangeareasize"] as IParam<int>).Value = _maxInputPlusOutputExchange[FieldbusType] - (_params["inputexchangeareasize"] as Param<int>).Value;
                if (OutputExchangeAreaSizeModified != null)
                {
                    OutputExchangeAreaSizeModified(this, EventArgs.Empty);
                }
            }
        }

        private void SetBoundsOfExchangeValues()
        {
            (_params["inputexchangeareasize"] as Param<int>).MinValue = _minInputExchange[FieldbusType];
            (_params["outputexchangeareasize"] as Param<int>).MinValue = _minOutputExchange[FieldbusType];
            // Minima always come from the tables; type 3 with cclinkversion 1 gets maxima of 30
            // input and 32 output, every other case takes the table maxima.
            if ((_params["fieldbustype"] as IParam<int>).Value == 3 && (_params["cclinkversion"] as IParam<int>).Value == 1)
            {
                (_params["inputexchangeareasize"] as Param<int>).MaxValue = _ccLinkEqualsOneMaxInputExchange;
                (_params["outputexchangeareasize"] as Param<int>).MaxValue = _ccLinkEqualsOneMaxOutputExchange;
                return;
            }

            (_params["inputexchangeareasize"] as Param<int>).MaxValue = _maxInputExchange[FieldbusType];
            (_params["outputexchangeareasize"] as Param<int>).MaxValue = _maxOutputExchange[FieldbusType];
        }

        /// <summary>
        /// Numbers each collection from zero in its own order and marks every entry as inner; two
        /// remote inputs and one remote output end with keys 0, 1 and 0.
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

        /// <summary>
        /// The channel name is TranslationId followed by the key's digits, so key 3 appends "3".
        /// </summary>
        private void SetXmlName()
        {
            (_params["channelname"] as Param<string>).Value = TranslationId + Key;
        }

        protected override string GetXsdTypeName()
        {
            return "hmsFieldbusChannelType";
        }

        protected override string GetElementName()
        {
            return "hmsfieldbuschannel";
        }
    }
}
