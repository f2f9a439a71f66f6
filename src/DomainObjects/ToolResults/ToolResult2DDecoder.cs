/*
 * Holds one 2D decode result whose values live in the base class's param dictionary, keyed by
 * schema element names such as "angle" or "foundoverallgrade". Each property looks up its key and
 * casts it to the param type it expects, so a missing key or a mismatched type fails on read.
 * Doubles pass through LimitDoubleNumber with the param's own DecimalFormat, and the symbology
 * index is resolved through the param's EnumSource and translated. The owning ToolResult creates
 * instances from the "toolresult2ddecoder" element and later sets LogicalResult and IptKey. Any
 * property change sets IsChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Schema;
using Common.Helpers;
using DomainObjects.Base;

using Common.Interfaces.DomainObjects;
using Common.Interfaces.Job.Base;
using Common.Interfaces;

using Common.Enums;
using DomainObjects.Helpers;

namespace DomainObjects.ToolResults
{
    [DataContract]
    public class ToolResult2DDecoder : DomainObjectBase, IToolResult2DDecoderType
    {
        /// <summary>
        /// This name must equal the "toolresult2ddecoder" key in ToolResult's type dictionary and
        /// its ParseItem case, or the result cannot be written or read back.
        /// </summary>
        private const string ELEMENT_NAME = "toolresult2ddecoder";

        /// <summary>
        /// ToolResult.ParseItem uses this constructor, so the element name always comes from
        /// ELEMENT_NAME.
        /// </summary>
        public ToolResult2DDecoder(IExtendedXmlDocument doc, XmlSchema schema) : this(ELEMENT_NAME, doc, schema) {}

        public ToolResult2DDecoder(string name, IExtendedXmlDocument doc, XmlSchema schema) : base(name, doc, schema)
        {
            // Marks the result as changed on any property change; the flag never resets.
            PropertyChanged += (s, prop) => { IsChanged = true; };
        }

        #region IToolResultType

        [DataMember]
        public IFoundPositionType FoundPosition
        {
            get
            {
               // The position object is stored in the dictionary as it is, not wrapped in a Param,
               // so a value of another type reads back as null.
               return _params["foundposition"] as IFoundPositionType; 
            }
            set{ _params["foundposition"] = value; }
        }

        private Dictionary<int, string> CodeQualityIndexSource
        {
            get
            {
                // Reads the overall grade as an int param for its EnumSource, while OverallGrade
                // reads the same key as IParam<string>.
                return ((IParam)(_params["foundoverallgrade"] as IParam<int>)).EnumSource;
            }
        }

         public double Angle 
        { 
            get 
            { 
                // The param is looked up twice, once for the value and once for its DecimalFormat,
                // so the rounding follows the schema definition of "angle".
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
            // Both accessors go straight to the "numberofcharacters" Param<int>, with no range
            // check.
            get { return (_params["numberofcharacters"] as Param<int>).Value; }
            set { (_params["numberofcharacters"] as Param<int>).Value = value; }
        }

        public double DecodingTime 
        {
            // The int param is widened to double as it is; the Vericode result divides the same
            // key by 1000.
            get { return (_params["decodingtime"] as Param<int>).Value; }
        }

        public string SymbolSize
        {
            // Unlike the 1D result, the symbol size is read back from the stored param.
            get { return (_params["symbolsize"] as Param<string>).Value; }
        }

        #endregion

        [DisplayName("SearchingSymbologies")]
        public string FoundSymbology
        {
            get
            {
                // The value shown depends on the current language, because GetFoundSymbology
                // translates it.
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
            // These grades are read as strings; if the param holds another type, the cast gives
            // null and Value throws.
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
        #endregion

        #region 2D

        /// <summary>
        /// These quality metrics are kept only by the 2D result.
        /// </summary>
        public string AxialnonUniformity
        {
            get { return (_params["foundaxialnonuniformity"] as IParam<string>).Value; }
        }
        public string UnusedErrorCorrection
        {
            get { return (_params["foundunusederrorcorrection"] as IParam<string>).Value; }
        }
        public string PrintGrowth
        {
            get { return (_params["foundprintgrowth"] as IParam<string>).Value; }
        }
        public string FixedPatternDamage
        {
            get { return (_params["foundfixedpatterndamage"] as IParam<string>).Value; }
        }
        public string GridNonUniformity
        {
            get { return (_params["foundgridnonuniformity"] as IParam<string>).Value; }
        }
        #endregion
        public string ModulationGrade
        {
            get { return (_params["foundmodulation"] as IParam<string>).Value; }
        }
        public string MinimumReflectance
        {
            get { return (_params["foundminimumreflectance"] as IParam<string>).Value; }
        }

        private String GetFoundSymbology()
        {
            // The stored int is an index, not text: for example, if EnumSource maps 3 to a name, a
            // value of 3 yields that name after translation. An index that is not in the source
            // makes the lookup throw.
            var value = (_params["foundsymbology"] as Param<int>).Value;            
            var source = (_params["foundsymbology"] as Param<int>).EnumSource;

            // Falls back to translating an empty string when the param has no EnumSource.
            return DefaultInstances.LanguagesManager.Translate(source != null ? source[value] : String.Empty, "Text", String.Empty);
        }

        protected override string GetXsdTypeName()
        {
            return "toolResult2DDecoderType";
        }

        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }

        /// <summary>
        /// Each value is unsubscribed before it is disposed. The elements of list values are
        /// disposed as well, but they are not unsubscribed.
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
            // The dictionary is emptied only after every value has been handled.
            RemoveAll();
        }

        #region IToolResult members

        private bool _isChanged;

        /// <summary>
        /// Callers can read this flag but cannot clear it.
        /// </summary>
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

        /// <summary>
        /// Neither value comes from XML: ToolResult copies its LogicalResult in after parsing, and
        /// sets IptKey from ParamRefKey2 when Item is assigned.
        /// </summary>
        public bool LogicalResult { get; set; }
        public uint IptKey { get; set; }
        
        #endregion
    }
}
