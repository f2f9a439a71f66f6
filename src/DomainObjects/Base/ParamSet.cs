/*
 * Models a multi-select parameter: an observable set of keyed items, each checked or unchecked,
 * built from a schema enumeration or from ItemsSource. Each item's check and uncheck events go to
 * two handlers. These undo a change that breaks MaxSelectCount or ParamMinOccurence, and otherwise
 * pass it on through SetItemChecked/SetItemUnchecked, ParamSetChanged, ValueChanged and a "Set"
 * property change. The checked keys are read and written as int arrays, loaded by Parse from
 * "value" child elements and written back the same way by Serialize. ParamSetChanged stays silent
 * until OnEnumNameChanged or RecreateSet has filled the set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using BaseInterfaces.CrossConditionRules;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Job;
using DomainObjects.Base;
using GeneralRulesManager.CrossConditionRules;

namespace DomainObjects.Base
{
    public class ParamSet : Param, IParamSetExtended
    {
        /// <summary>
        /// Used as the XML element name in Serialize.
        /// </summary>
        private string _paramName;
        private System.Collections.ObjectModel.ObservableCollection<IParamSetItem> _set;
        private int _maxSelectCount;

        public event StringArgEventHandler SetItemChecked;
        public event StringArgEventHandler SetItemUnchecked;
        public override event EventHandler ValueChanged;
        public event EventHandler ParamSetChanged;
        /// <summary>
        /// Fewest items that must stay checked; the uncheck handler re-checks an item rather than
        /// let the count fall below it. Zero, the default, sets no minimum.
        /// </summary>
        public int ParamMinOccurence { get; set; }

        public ParamSet(string name, IExtendedXmlDocument doc, System.Xml.Schema.XmlSchema schema)
            : base(name, doc, schema)
        {
            _paramName = name;
            RuleSet = new RulesSet();
            Set = new System.Collections.ObjectModel.ObservableCollection<IParamSetItem>();
            // Off so that ParamSetChanged is not raised until OnEnumNameChanged or RecreateSet has
            // filled the set.
            NotifyParamChangedEnabled = false;
            // int.MaxValue means no upper limit on checked items.
            MaxSelectCount = int.MaxValue;
        }

        public System.Collections.ObjectModel.ObservableCollection<IParamSetItem> Set
        {
            get
            {
                return _set;
            }
            set
            {
                _set = value;
                RaisePropertyChanged("Set");
            }
        }

        public int MaxSelectCount
        {
            get
            {
                return _maxSelectCount;
            }
            set
            {
                _maxSelectCount = value;
                RaisePropertyChanged("MaxSelectCount");
            }
        }

        /// <summary>
        /// Gates only ParamSetChanged; ValueChanged and the item check events are raised either
        /// way.
        /// </summary>
        private bool NotifyParamChangedEnabled
        {
            get;
            set;
        }

        public int[] ParamSetDefault
        {
            get
            {
                var setDefaultValue = new List<int>();

                // A list such as "1,x,3" yields [1, 3]; entries that do not parse as int are
                // dropped.
                var defaultStrVals = DefaultValue.Split(new[] { ',' });
                foreach (var defaultStrVal in defaultStrVals)
                {
                    int intVal;
                    if (int.TryParse(defaultStrVal, out intVal))
                    {
                        setDefaultValue.Add(intVal);
                    }
                }

                return setDefaultValue.ToArray();
            }
        }

        public int[] ParamSetValue
        {
            get
            {
                IList<int> paramSetValues = new List<int>();

                // Returns the keys of checked items in Set order; the typed foreach casts each
                // item, so any item that is not a ParamSetItem throws.
                foreach (ParamSetItem setItem in Set)
                {
                    if (setItem.State)
                    {
                        paramSetValues.Add(setItem.Item.Key);
                    }
                }

                return paramSetValues.ToArray();
            }
            set
            {
                // Each item is unchecked and then re-checked if its key is in the new array;
                // values with no matching key are ignored. Because item events are wired to the
                // handlers, a ParamMinOccurence above zero can keep an item checked during the
                // reset.
                foreach (ParamSetItem setItem in Set)
                {
                    setItem.State = false;
                    foreach (int newVal in value)
                    {
                        if (newVal == setItem.Item.Key)
                        {
                            setItem.State = true;
                            break;
                        }
                    }
                }
            }
        }

        protected override void OnEnumNameChanged()
        {
            // Appends one unchecked item per enumeration entry to the existing Set, with
            // ParamSetChanged muted while it fills.
            NotifyParamChangedEnabled = false;
            foreach (KeyValuePair<int, string> item in ExtendedXmlElement.GetEnumeration(EnumName, Schema))
            {
                var paramSetItem = new ParamSetItem(false, item);
                paramSetItem.SetItemChecked += ParamSetItemSetItemChecked;
                paramSetItem.SetItemUnchecked += ParamSetItemSetItemUnchecked;
                Set.Add(paramSetItem);
            }
            NotifyParamChangedEnabled = true;
        }

        /// <summary>
        /// Runs after an item was unchecked. Example: ParamMinOccurence 1 and the only checked item
        /// is unchecked, so the count 0 is below 1, the item is checked again and no events are
        /// raised.
        /// </summary>
        private void ParamSetItemSetItemUnchecked(string value)
        {
            //Если нужно выбрать обязательно хотя бы 1
            if (Set.Count(s => s.State) < ParamMinOccurence)
            {
                //восстанавливаем 
                var val = (Set.First(s => s.Item.Value == value) as ParamSetItem);
                // First throws if no item has this Value; null here means only that the match is
                // not a ParamSetItem.
                if (val == null)
                {
                    return;
                }
                // The checked handler is detached so the restore does not run the max check or
                // raise the checked events.
                val.SetItemChecked -= ParamSetItemSetItemChecked;
                val.State = true;
                val.SetItemChecked += ParamSetItemSetItemChecked;
                return;
            }

            // Order: item uncheck event, then ParamSetChanged if enabled, then ValueChanged, then
            // the "Set" property change.
            if (SetItemUnchecked != null)
            {
                SetItemUnchecked(value);
            }

            if (NotifyParamChangedEnabled && ParamSetChanged != null)
            {
                ParamSetChanged(this, EventArgs.Empty);
            }

            if (ValueChanged != null)
            {
                ValueChanged(this, EventArgs.Empty); 
            }

            RaisePropertyChanged("Set");
        }

        private void ParamSetItemSetItemChecked(string value)
        {
            // Runs after an item was checked. Example: MaxSelectCount 2 and a third item is
            // checked, so 3 exceeds 2, that item is unchecked again and no events are raised.
            if (Set.Count(s => s.State) > MaxSelectCount)
            {
                var val = (Set.First(s => s.Item.Value == value) as ParamSetItem);
                if (val == null)
                {
                    return;
                }
                // The uncheck handler is detached so the undo skips the minimum check and the
                // uncheck events.
                val.SetItemUnchecked -= ParamSetItemSetItemUnchecked;
                val.State = false;
                val.SetItemUnchecked += ParamSetItemSetItemUnchecked;
                return;
            }

            if (SetItemChecked != null)
            {
                SetItemChecked(value);
            }

            if (NotifyParamChangedEnabled && ParamSetChanged != null)
            {
                ParamSetChanged(this, EventArgs.Empty);
            }

            if (ValueChanged != null)
            {
                ValueChanged(this, EventArgs.Empty);
            }

            RaisePropertyChanged("Set");
        }

        /// <summary>
        /// Only checks the items that match; unknown keys are skipped and nothing already checked
        /// is unchecked.
        /// </summary>
        public void SetDefaults(IEnumerable<int> defaults)
        {
            foreach (int defaultValue in defaults)
            {
                var setItem = Set.FirstOrDefault(s => s.Item.Key == defaultValue);
                if (setItem != null)
                {
                    setItem.State = true;
                }
            }
        }

        public void Parse(XmlElement element)
        {
            if (Set.Any(setItem => setItem.State))
            {
                // The minimum is set to 0 while clearing so the uncheck handler does not restore
                // items; it is put back afterwards.
                var minOccurence = ParamMinOccurence;
                ParamMinOccurence = 0;
                foreach (IParamSetItem item in Set)
                {
                    item.State = false;
                }
                ParamMinOccurence = minOccurence;
            }

            // Each "value" child holding an int checks the item with that key; text that is not an
            // int and unknown keys are ignored.
            XmlNodeList paramSetItems = element.SelectNodes("value");
            if (paramSetItems != null)
            {
                foreach (XmlElement item in paramSetItems)
                {
                    int val;
                    if (int.TryParse(item.InnerText, out val))
                    {
                        IParamSetItem setItem = Set.FirstOrDefault(s => s.Item.Key == val);
                        if (setItem != null)
                        {
                            setItem.State = true;
                        }
                    }
                }

                //check if there is too much inserted
                if (Set.Count(setItem => setItem.State) > paramSetItems.Count)
                {
                    // Reached only when at least one item is checked, so Set is not empty.
                    // Example: three checked items against two value nodes unchecks the first item
                    // if it is checked.
                    if (Set.FirstOrDefault().State)
                    {
                        Set.FirstOrDefault().State = false;
                    }
                }
            }
        }

        public override void Serialize(XmlDocument xmlDoc, XmlElement subElement)
        {
            // Written even when nothing is checked, as an element with only the id attribute.
            XmlElement currentNode = xmlDoc.CreateElement(_paramName);
            ExtendedXmlElement.SetParamIdAttribute(currentNode, ParamId);

            if (Set.Count > 0)
            {
                foreach (IParamSetItem setItem in Set.Where(s => s.State))
                {
                    // Invariant culture keeps the key text independent of the current culture.
                    ExtendedXmlElement.SerializeString(xmlDoc, currentNode, "value", setItem.Item.Key.ToString(CultureInfo.InvariantCulture));
                }
            }
     
            subElement.AppendChild(currentNode);
        }

        public override string GetStringValue()
        {
            // Example: checked keys 1 and 3 build "1,3,", and the trailing comma is cut to give
            // "1,3"; no checked items gives "".
            string res = Set.Where(t => t.State).Aggregate(string.Empty, (current, t) => string.Format("{0}{1},", current, t.Item.Key));
            // Each key adds at least two characters, so any non-empty result is longer than 1.
            if (res.Length > 1)
            {
                res = res.Substring(0, res.Length - 1);
            }
            return res;
        }

        public void RecreateSet()
        {
            // Old items are detached so they no longer call this set's handlers once replaced.
            foreach (ParamSetItem setItem in Set)
            {
                setItem.SetItemChecked -= ParamSetItemSetItemChecked;
                setItem.SetItemUnchecked -= ParamSetItemSetItemUnchecked;
            }

            NotifyParamChangedEnabled = false;

            var newSet = new List<IParamSetItem>();
            foreach (var item in ItemsSource)
            {
                // A key stays checked only if an item with that key was already in Set and
                // checked; new keys start unchecked and keys not in ItemsSource are dropped.
                var paramSetItem = new ParamSetItem(Set.Any(s => s.Item.Key == item.Key) && Set.First(s => s.Item.Key == item.Key).State, item);
                paramSetItem.SetItemChecked += ParamSetItemSetItemChecked;
                paramSetItem.SetItemUnchecked += ParamSetItemSetItemUnchecked;
                newSet.Add(paramSetItem);
            }
            // Assigning through the property raises the "Set" property change for the new
            // collection.
            Set = new System.Collections.ObjectModel.ObservableCollection<IParamSetItem>(newSet);

            NotifyParamChangedEnabled = true;
        }

        public void CheckAll()
        {
            // With a MaxSelectCount set, the checked handler undoes the checks past the limit; for
            // example, limit 2 over four items leaves the first two checked.
            foreach (IParamSetItem item in Set)
            {
                item.State = true;
            }
        }
    }
}
