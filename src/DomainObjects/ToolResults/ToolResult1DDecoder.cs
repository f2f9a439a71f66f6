/*
 * Holds one 1D decoding result as named entries in the base _params dictionary and exposes them as
 * typed, mostly read-only properties. Numeric measures pass through LimitDoubleNumber.Limit with
 * each param's DecimalFormat, and grades are returned as strings. The found symbology is stored as
 * an index and returned as translated text through the param's EnumSource. Any PropertyChanged
 * marks IsChanged. ToolResult sets LogicalResult on this object after parsing and sets IptKey when
 * the object is assigned as its Item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Schema;
using Common.Enums;
using Common.Helpers;
using DomainObjects.Base;

using Common.Interfaces.DomainObjects;
using Common.Interfaces.Job.Base;
using Common.Interfaces;

using DomainObjects.Helpers;

namespace DomainObjects.ToolResults
{
    [DataContract]
    public class ToolResult1DDecoder : DomainObjectBase, IToolResult1DDecoderType
    {
        /// <summary>
        /// This must equal the tag ToolResult maps this type to and switches on in ParseItem;
        /// otherwise the element written for this result could not be parsed back.
        /// </summary>
        private const string ELEMENT_NAME = "toolresult1ddecoder";

        public ToolResult1DDecoder(IExtendedXmlDocument doc, XmlSchema schema) : this(ELEMENT_NAME,doc,schema) {}

        public ToolResult1DDecoder(string name, IExtendedXmlDocument doc, XmlSchema schema) : base(name, doc, schema)
        {
            // Every PropertyChanged raised on this object, whoever raises it, sets IsChanged to
            // true; nothing in this class sets it back to false.
            PropertyChanged += (s, prop) => { IsChanged = true; };
        }

        #region IToolResult members
        [DataMember]
        public IFoundPositionType FoundPosition
        {
            get
            {                    
               // The found position is stored as the dictionary entry itself rather than as a
               // Param value, so the setter replaces the whole entry; an entry of another type
               // reads as null.
               return _params["foundposition"] as IFoundPositionType;
            }
            set{ _params["foundposition"] = value; }
        }

        public double Angle 
        { 
            get 
            { 
                // The raw stored value and the same param's DecimalFormat are both passed to
                // LimitDoubleNumber.Limit, which produces the returned value; PixelPerElement and
                // ModuleSize follow the same pattern.
                return LimitDoubleNumber.Limit((_params["angle"] as Param<double>).Value, (_params["angle"] as Param<double>).DecimalFormat);
            } 
        }

        public double PixelPerElement
        {
            get
            {
                return LimitDoubleNumber.Limit((_params["pixelperelement"] as Param<double>).Value, (_params["pixelperelement"] as Param<double>).DecimalFormat);
            }       
        }

        public double ModuleSize
        {
            get
            {
                return LimitDoubleNumber.Limit((_params["modulesize"] as Param<double>).Value, (_params["modulesize"] as Param<double>).DecimalFormat);
            }
        }

        public int NumberOfCharacters 
        {
            get { return (_params["numberofcharacters"] as Param<int>).Value; }
            set { (_params["numberofcharacters"] as Param<int>).Value = value; }
        }

        public double DecodingTime 
        {
            // The decoding time is held as a Param<int> and widened to double, so the entry must
            // be a Param<int>; a Param<double> entry would make the cast yield null and the access
            // throw.
            get { return (_params["decodingtime"] as Param<int>).Value; }
        }

        public string SymbolSize
        {
            get { return String.Empty; }
            set { (_params["symbolsize"] as Param<string>).Value = value; }
        }
        #endregion

        /// <summary>
        /// DisplayName gives UI components that read property metadata through TypeDescriptor the
        /// label SearchingSymbologies instead of the property name.
        /// </summary>
        [DisplayName("SearchingSymbologies")]
        public string FoundSymbology
        {
            get 
            {
                return GetFoundSymbology();              
            }
        }

        public string FoundCodeContent
        {
            get { return (_params["foundcodecontent"] as Param<string>).Value; }
            set { (_params["foundcodecontent"] as Param<string>).Value = value; }
        }

        #region 1D/2D
      
        public string OverallGrade
        {
            // The grade properties cast to IParam<string> rather than Param<string>, so any
            // implementation of that interface stored under these keys is accepted.
            get { return (_params["foundoverallgrade"] as IParam<string>).Value; }
        }
        public string CodeGrade
        {
            get { return (_params["founddecode"] as IParam<string>).Value; }
        }
        public string SymbolContrastGrade
        {
            get { return (_params["foundsymbolcontrast"] as IParam<string>).Value; }
        }
        public string ModulationGrade
        {
            get { return (_params["foundmodulation"] as IParam<string>).Value; }
        }
        public string MinimumReflectance
        {
            get { return (_params["foundminimumreflectance"] as IParam<string>).Value; }
        }       
        #endregion

      #region 1D

      public string DecodabilityGrade
      {
          get { return (_params["founddecodability"] as IParam<string>).Value; }
      }
      public string MeanedgeContrastGrade
      {
          get { return (_params["foundmeanedgecontrast"] as IParam<string>).Value; }
      }
      public string Defects
      {
          get { return (_params["founddefects"] as IParam<string>).Value; }
      }

      #endregion

        protected override string GetXsdTypeName()
        {
            return "toolResult1DDecoderType";
        }

        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }

        /// <summary>
        /// Uses the same teardown as ToolResult.Dispose, without an item step: it unsubscribes and
        /// disposes values and their IDisposable list elements, then clears the collection with
        /// RemoveAll.
        /// </summary>
        public  void Dispose()
        {
            foreach (var obj in Values)
            {
                UnsubscribeFromChanges(obj);
                if (obj is IDisposable)
                {
                    (obj as IDisposable).Dispose();
                }

                if (obj is IList)
                {
                    foreach (var item in (obj as IList))
                    {
                        if (item is IDisposable)
                        {
                            (item as IDisposable).Dispose();                         
                        }
                    }
                }
            }
            RemoveAll();
        }

        private String GetFoundSymbology()
        {
            // The stored integer is used as an index into the param's EnumSource. For example, a
            // value of 2 translates source[2] under the "Text" category. When there is no
            // EnumSource, an empty key is translated instead.
            var value = (_params["foundsymbology"] as Param<int>).Value;
            var source = (_params["foundsymbology"] as Param<int>).EnumSource;
           
            return (source != null)
                ? DefaultInstances.LanguagesManager.Translate(source[value], "Text", String.Empty)
                : DefaultInstances.LanguagesManager.Translate(String.Empty, "Text", String.Empty);
        }

        #region IToolResult members

        /// <summary>
        /// These are plain auto-properties rather than _params entries, so they raise no
        /// PropertyChanged and setting them never marks IsChanged.
        /// </summary>
        public bool LogicalResult { get; set; }
        public uint IptKey { get; set; }

        private bool _isChanged;

        public bool IsChanged
        {
            get
            {
                return _isChanged;
            }
            private set
            {
                _isChanged = value;
            }
        }
        #endregion
    }
}
