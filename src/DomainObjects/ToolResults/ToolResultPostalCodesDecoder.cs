/*
 * Exposes the result of a postal-code decoding tool as properties over parameters in the inherited
 * _params table, plus two auto-properties and an IsChanged flag. Several numeric readings are
 * read-only and pass through LimitDoubleNumber.Limit with the parameter's DecimalFormat. Decoding
 * time is divided by 1000, and the found symbology is turned into text through the parameter's
 * EnumSource. Dispose releases held values the same way FoundPosition does.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Schema;
using System.Xml.Serialization;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;
using Localization;

namespace DomainObjects.ToolResults
{
    /// <summary>
    /// Tool result postal code decoder.
    /// </summary>
    [DataContract]
    public class ToolResultPostalCodesDecoder : DomainObjectBase, IToolresultPostalCodesDecoderType
    {
        #region Members 

        /// <summary>
        /// Serves both as the element name passed by the short constructor and as the
        /// GetElementName result.
        /// </summary>
        private const string ELEMENT_NAME = "toolresultpostalcodesdecoder";

        private bool _isChanged = false;

        #endregion

        #region Ctors

        /// <summary>
        /// Initializes a new instance of the ToolResultPostalCodesDecoder class.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="schema"></param>
        public ToolResultPostalCodesDecoder(IExtendedXmlDocument doc, XmlSchema schema)
            : this(ELEMENT_NAME, doc, schema)
        {
        }

        //!!! NOTE!!! When implementing another constructor you must take into account the other inherited types from this class. 
        //Inherited classes must have the exact number of overloaded constructors with the same signature or not compilling
        public ToolResultPostalCodesDecoder(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
            // Any PropertyChanged raised by this object sets IsChanged; nothing in this class sets
            // it back to false, and its setter is private.
            this.PropertyChanged += (s, prop) => { this.IsChanged = true; };
        }

        #endregion

        #region Properties

        #region IToolResult Members

        /// <summary>
        /// LogicalResult and IptKey are plain auto-properties held outside _params.
        /// </summary>
        public bool LogicalResult { get; set; }

        public uint IptKey { get; set; }

        public bool IsChanged 
        {
            get { return _isChanged; }
            private set { _isChanged = value; }
        }

        #endregion

        #region IToolResultPostalCodesDecoderType Members

        /// <summary>
        /// The setter replaces the entry in _params; the getter uses an as-cast, so a stored object
        /// of another type reads as null.
        /// </summary>
        public IFoundPositionType FoundPosition
        {
            get
            {
                return _params["foundposition"] as IFoundPositionType;
            }
            set
            {
                _params["foundposition"] = value;
            }
        }

        /// <summary>
        /// Read-only: the stored double is returned after LimitDoubleNumber.Limit with the
        /// parameter's own DecimalFormat; PixelPerElement and ModuleSize follow the same pattern.
        /// </summary>
        public double Angle
        {
            get
            {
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
            // The stored int is divided by 1000.0, so 1250 reads as 1.25.
            get { return (_params["decodingtime"] as Param<int>).Value / 1000.0; }
        }

        /// <summary>
        /// The display name differs from the property name. The getter uses the stored int to look
        /// up its text in the parameter's EnumSource.
        /// </summary>
        [DisplayName("SearchingSymbologies")]
        public string FoundSymbology
        {
            get
            {
                return (_params["foundsymbology"] as Param<int>).EnumSource[(_params["foundsymbology"] as Param<int>).Value];
            }
        }

        public string FoundCodeContent
        {
            get
            {
                return (_params["foundcodecontent"] as Param<string>).Value;    
            }
            set
            {
                (_params["foundcodecontent"] as Param<string>).Value = value;
            }
        }

        #endregion

        #endregion

        #region Others

        protected override string GetXsdTypeName()
        {
            return "toolresultPostalCodesDecoderType";
        }

        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }

        #region IDisposable Members

        /// <summary>
        /// Uses the same teardown as FoundPosition.Dispose: each value is unsubscribed and disposed
        /// if possible, disposable elements of list values are disposed, and then all entries are
        /// removed.
        /// </summary>
        public void Dispose()
        {
            foreach (var val in this.Values)
            {
                UnsubscribeFromChanges(val);

                IDisposable disposable = val as IDisposable;

                if (disposable != null)
                {
                    disposable.Dispose();
                }

                if (val is System.Collections.IList)
                {
                    foreach (var valelem in val as System.Collections.IList)
                    {
                        disposable = valelem as IDisposable;
                        if (disposable != null)
                        {
                            disposable.Dispose();
                        }
                    }
                }
            }

            this.RemoveAll(); 
        }

        #endregion

        #endregion
    }
}
