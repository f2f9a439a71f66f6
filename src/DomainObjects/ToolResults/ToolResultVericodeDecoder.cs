/*
 * Holds one Vericode decode result, backed by the base class's param dictionary, with fewer fields
 * than the 1D and 2D results and no grades. Reads cast the stored params to the expected type, and
 * decoding time is scaled from the stored integer. The symbology is looked up in the param's
 * EnumSource and is not translated. The owning ToolResult builds it from the
 * "toolresultvericodedecoder" element and supplies LogicalResult and IptKey.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Schema;
using Common.Helpers;
using DomainObjects.Base;

using Common.Interfaces.DomainObjects;
using Common.Interfaces.Job.Base;
using Common.Interfaces;

using System.Collections.Generic;

namespace DomainObjects.ToolResults
{
    [DataContract]
    public class ToolResultVericodeDecoder : DomainObjectBase, IToolresultVericodeDecoderType
    {
        /// <summary>
        /// This name has to match the key ToolResult uses to write and parse this type.
        /// </summary>
        private const string ELEMENT_NAME = "toolresultvericodedecoder";

        public ToolResultVericodeDecoder(IExtendedXmlDocument doc, XmlSchema schema) : this(ELEMENT_NAME, doc, schema) { }

        public ToolResultVericodeDecoder(string name, IExtendedXmlDocument doc, XmlSchema schema) : base(name, doc, schema)
        {
            // Any property change sets IsChanged, which is never cleared.
            PropertyChanged += (s, prop) => { IsChanged = true; };
        }

        #region IToolResult
        /// <summary>
        /// Without DataMember, DataContract serialization skips this position.
        /// </summary>
        public IFoundPositionType FoundPosition
        {
            get
            {
                return _params["foundposition"] as IFoundPositionType;
            }
            set { _params["foundposition"] = value; }
        }

        public int NumberOfCharacters
        {
            // No range check is applied; the value goes straight into the "numberofcharacters"
            // Param<int>.
            get { return (_params["numberofcharacters"] as Param<int>).Value; }
            set { (_params["numberofcharacters"] as Param<int>).Value = value; }
        }

        public double DecodingTime
        {
            // The stored integer is divided by 1000, for example 1500 becomes 1.5.
            get { return (_params["decodingtime"] as Param<int>).Value/1000d; }
        }
        #endregion

        [DisplayName("SearchingSymbologies")]
        public string FoundSymbology
        {
            get
            {
                // There is no null check on EnumSource here, unlike the 1D and 2D results; a
                // missing source or an unknown index throws.
                var source = (_params["foundsymbology"] as Param<int>).EnumSource;
                // Unlike the 1D and 2D results, the text from the source is returned untranslated.
                return source[(_params["foundsymbology"] as Param<int>).Value];
            }
        }

        public string FoundCodeContent
        {
            get { return (_params["foundcodecontent"] as Param<string>).Value; }
            set { (_params["foundcodecontent"] as Param<string>).Value = value; }
        }
        protected override string GetXsdTypeName()
        {
            return "toolresultVericodeDecoderType";
        }

        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }

        /// <summary>
        /// Values are unsubscribed, disposed, and have their list elements disposed; RemoveAll runs
        /// only after the loop.
        /// </summary>
        public void Dispose()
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

        #region IToolResult members
      
        /// <summary>
        /// Both are plain properties set by the owning ToolResult, not parsed from XML.
        /// </summary>
        public bool LogicalResult { get; set; }
        public uint IptKey { get; set; }
        #endregion

        private bool _isChanged;

        /// <summary>
        /// Readers see true after any change; only this class can write the flag.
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
    }
}
