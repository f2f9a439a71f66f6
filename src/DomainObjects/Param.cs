/*
 * Holds one typed parameter value of a domain object. It provides change notification, string
 * length bounds, a default parsed from the base's text default, and XML output as a value child
 * with paramId and shortcut attributes. Change detection compares ToString text, so assigning an
 * int or bool equal to the stored one raises nothing. Parse and ManageShortcut record shortcuts
 * read from XML, with their numeric suffixes, in lists kept on Param, and GetNewShortcut picks the
 * next free prefix-plus-number name from those same lists.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
using System.Linq;
using System.Resources;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;
using System.Xml.Schema;
using System.Runtime.Serialization;
using BaseInterfaces.CrossConditionRules;

namespace DomainObjects
{
    /// <summary>
    /// The KnownType list lets data contract serialization handle these five closed types.
    /// </summary>
    [DataContract]
    [KnownType(typeof(Param<string>))]
    [KnownType(typeof(Param<int>))]
    [KnownType(typeof(Param<double>))]
    [KnownType(typeof(Param<bool>))]
    [KnownType(typeof(Param<int[]>))]
    public class Param<T> : Param, IParam<T>, ICrossConditionRuleParamGenericPropertiesContainer<T>
    {
        private T _value;

        public Param(IExtendedXmlDocument doc, XmlSchema schema)
            : base("element", doc, schema)
        {
        }

        public Param(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }

        public Param(T firstValue, string name, IExtendedXmlDocument doc, XmlSchema schema)
            : this(name, doc, schema)
        {
        }

        /// <summary>
        /// Calls ToString on the raw field, so a null string or array value throws
        /// NullReferenceException.
        /// </summary>
        public string ValueToString
        {
            get { return _value.ToString(); }
        }

        /// <summary>
        /// Type
        /// </summary>
        public Type Type
        {
            get { return typeof(T); }
        }

        /// <summary>
        /// The getter pairs the value with its text. The setter takes only the Key and writes the
        /// field directly, skipping the bounds, the comparison and both notifications.
        /// </summary>
        public KeyValuePair<T, string> ValuePair
        {
            get { return new KeyValuePair<T, string>(_value, _value.ToString()); }
            set
            {
                _value = value.Key;
            }
        }

        public override event EventHandler ValueChanged;

        public T Value
        {
            get { return _value; }
            set
            {
                // Length bounds apply only to string parameters whose current and new values are
                // non-null. A value outside MinValue..MaxValue is silently dropped, with no event raised.
                if ((this is IParam<string>) && (this as IParam<string>).Value != null && value != null)
                {
                    // CharsCount counts decoded bytes when the text is valid Base64: "abcd" counts
                    // 3, while "abc", whose length is not a multiple of four, fails decoding and
                    // counts its 3 characters.
                    if (MinValue > CharsCount(value) || MaxValue < CharsCount(value))
                    {
                        return;
                    }
                }

                // With 5 stored, assigning 5 returns here and raises nothing. When the value does
                // change, ValueChanged fires before PropertyChanged for Value.
                if (Compare(_value, value))
                {
                    return;
                }

                _value = value;
                if (ValueChanged != null)
                {
                    ValueChanged(this, EventArgs.Empty);
                }

                RaisePropertyChanged("Value");
            }
        }

        /// <summary>
        /// Default value
        /// </summary>
        public T DefaultValue
        {
            // Parses the base default text for int (current culture), double (invariant culture)
            // and bool; any other T gets the text cast directly, which succeeds only when T is
            // string.
            get
            {
                string value = base.DefaultValue;
                if (typeof(T) == typeof(int))
                {
                    return (T)(object)int.Parse(value);
                }
                else if (typeof(T) == typeof(double))
                {
                    return (T)(object)double.Parse(value, CultureInfo.InvariantCulture);
                }
                else if (typeof(T) == typeof(bool))
                {
                    return (T)(object)bool.Parse(value);
                }
                else
                {
                    return (T)(object)value;
                }
            }
            private set { }
        }

        private int CharsCount(T value)
        {
            int charsCount;
            try
            {
                charsCount = Convert.FromBase64String(value.ToString()).Length;
            }
            catch (Exception)
            {
                charsCount = value.ToString().Length;
            }

            return charsCount;
        }

        private static bool Compare(object x, object y)
        {
            if (x == null || y == null)
            {
                return x == y; //for nulls value is equal only when both are
            }
            else
            {
                return x.ToString() == y.ToString(); //this is because for int and bool types it was always diferent references
            }
        }

        /// <summary>
        /// Because of constructor set value problem
        /// </summary>
        /// <param name="value"></param>
        public void SetValue(T value)
        {
            // Raises PropertyChanged for Value but skips the length check, the comparison and
            // ValueChanged that the Value setter applies.
            _value = value;
            RaisePropertyChanged("Value");
        }

        public override int GetHashCode()
        {
            // Depends only on T, so every Param<int> returns the same hash code whatever its value
            // or name.
            return typeof(T).GetHashCode();
        }

        /// <summary>
        /// Parse
        /// </summary>
        public void Parse(XmlElement element, T newValue)
        {
            // Stores the parsed value directly, without events. Shortcut handling runs only when
            // AdjustShortcut is set: a shortcut attribute on the element replaces the current
            // Shortcut, and the result is then registered.
            _value = newValue;

            if (AdjustShortcut != null)
            {
                //setting up the new shortcut and the paramId
                if (ExtendedXmlElement.GetShortcutAttribute(element) != null)
                {
                    Shortcut = ExtendedXmlElement.GetShortcutAttribute(element);
                }

                ManageShortcut();
            }
        }

        /// <summary>
        /// Records the shortcut once in the list. If it contains the prefix, as written or in lower
        /// case, the text after the prefix's length is parsed as a number. With prefix "Tool",
        /// "Tool12" records 12 and "tool3" records 3, but "MyTool5" leaves "ol5", which does not
        /// parse, so no number is recorded.
        /// </summary>
        private void ManageShortcut()
        {
            if (Shortcut != null)
            {
                if (!_shorcutsList.Contains(Shortcut))
                {
                    _shorcutsList.Add(Shortcut);
                }

                if ((!string.IsNullOrEmpty(AdjustShortcut) && Shortcut.Contains(AdjustShortcut)) ||
                    Shortcut.Contains(AdjustShortcut.ToLowerInvariant()))
                {
                    int number;
                    if (int.TryParse(Shortcut.Substring(AdjustShortcut.Length), out number))
                    {
                        if (!_assignedShortcutNumbers.ContainsKey(AdjustShortcut))
                        {
                            _assignedShortcutNumbers.Add(AdjustShortcut, new List<int>());
                        }

                        if (!_assignedShortcutNumbers[AdjustShortcut].Contains(number))
                        {
                            _assignedShortcutNumbers[AdjustShortcut].Add(number);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns null without a prefix. If numbers are recorded for the prefix, the search starts
        /// one above the highest, so gaps below it are not reused: with {1, 3} recorded and prefix
        /// "P", "P4" is tried first, then "P5" if "P4" or "p4" is listed. Otherwise the search
        /// starts at 1. The loop's post-increment overshoots by one, hence the decrement before the
        /// number is recorded.
        /// </summary>
        protected override string GetNewShortcut()
        {
            if (AdjustShortcut == null)
            {
                return null;
            }

            string shortcut;
            if (_assignedShortcutNumbers.ContainsKey(AdjustShortcut))
            {
                var maxNumber = _assignedShortcutNumbers[AdjustShortcut].Any() 
                    ? _assignedShortcutNumbers[AdjustShortcut].Max() + 1 
                    : 1;
                do
                {
                    shortcut = string.Format("{0}{1}", AdjustShortcut, maxNumber++);
                }
                while (_shorcutsList.Contains(shortcut) || _shorcutsList.Contains(shortcut.ToLowerInvariant()));
                maxNumber--;
                _shorcutsList.Add(shortcut);
                _assignedShortcutNumbers[AdjustShortcut].Add(maxNumber);
            }
            else
            {
                int nextShortcutIndex = 1;
                do
                {
                    shortcut = string.Format("{0}{1}", AdjustShortcut, nextShortcutIndex++);
                }
                while (_shorcutsList.Contains(shortcut) || _shorcutsList.Contains(shortcut.ToLowerInvariant()));
                nextShortcutIndex--;
                _shorcutsList.Add(shortcut);
                _assignedShortcutNumbers.Add(AdjustShortcut, new List<int>());
                _assignedShortcutNumbers[AdjustShortcut].Add(nextShortcutIndex);
            }
            return shortcut;
        }

        /// <summary>
        /// Serialize
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="paramElement"></param>
        public override void Serialize(XmlDocument xmlDoc, XmlElement paramElement)
        {
            // Nothing, not even paramId, is written for a null value. A double is re-parsed from
            // its current-culture text and written in invariant form, so 1.5 appears as 1.5 under
            // a culture that prints 1,5. A bool is written as true or false in lower case.
            if (_value != null)
            {
                if (_value is double)
                {
                    double dblParsed;
                    if (double.TryParse(_value.ToString(), out dblParsed))
                    {
                        ExtendedXmlElement.SerializeString(xmlDoc, paramElement, "value",
                                                 dblParsed.
                                                     ToString(
                                                     CultureInfo.
                                                         InvariantCulture));
                    }
                    else
                    {
                        ExtendedXmlElement.SerializeString(xmlDoc, paramElement, "value",
                                                 _value.ToString());
                    }
                }
                else
                {
                    ExtendedXmlElement.SerializeString(xmlDoc, paramElement, "value",
                                                 _value is bool
                                                     ? _value.ToString().
                                                           ToLower()
                                                     : _value.ToString());
                }

                ExtendedXmlElement.SetParamIdAttribute(paramElement, ParamId);
                // The shortcut attribute is written only for parameters with a prefix, matching
                // Parse, which reads it only in that case.
                if (AdjustShortcut != null)
                {
                    ExtendedXmlElement.SetShortcutAttribute(paramElement, Shortcut);
                }
            }
        }

        // For XSD generation purposes
        public void SetSchema(XmlSchema schema)
        {
            Schema = schema;
        }

        public override string GetStringValue()
        {
            return Value.ToString();
        }

        #region ICrossConditionRuleGenericParamProperties members

        /// <summary>
        /// Kept apart from Value: reading or writing it neither touches _value nor raises
        /// notifications.
        /// </summary>
        public T CCRValue { get; set; }

        #endregion
    }
}
