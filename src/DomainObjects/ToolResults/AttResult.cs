using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using ApplicationDiagnostics;
using Common.Helpers;
using Common.Helpers.ContainerAccessor;
using Common.Interfaces;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;
using DomainObjects.ToolResults;

namespace DomainObjects.ToolResults
{
    /// <summary>
    ///  Result domain object which contains all serialized tool data
    /// </summary>
    public class AttResult : DomainObjectBase, IAttResultType, IParsable
    {
        private const string ELEMENT_NAME = "attresult";
        private int _phaseId;

        /// <summary>
        /// Initializes a new instance of the <see cref="AttResult" /> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="doc">The document.</param>
        /// <param name="schema">The schema.</param>
        public AttResult(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AttResult" /> class.
        /// </summary>
        /// <param name="schema">The schema.</param>
        public AttResult(XmlSchema schema)
            : base(ELEMENT_NAME, ContainerAccessor.Current.ResolveExternalType<IExtendedXmlDocument>(schema), schema)
        {
        }

        /// <summary>
        /// Gets a value indicating whether this instance is result successful.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is result successful; otherwise, <c>false</c>.
        /// </value>
        public bool IsResultSuccessful
        {
            get
            {
                if (ToolResults != null)
                {
                    // Every tool result must pass. The non-short-circuit & still visits each item,
                    // and an empty collection yields true.
                    return ToolResults.Aggregate(true, (current, toolResult) => current & toolResult.Item.LogicalResult);
                }

                // A result without any tool results counts as failed, not as successful.
                return false;
            }
        }

        /// <summary>
        /// Gets or sets the phase id.
        /// </summary>
        public int PhaseId
        {
            get
            {
                return _phaseId;
            }
            set
            {
                _phaseId = value;
                RaisePropertyChanged("PhaseId");
            }
        }

        /// <summary>
        /// Gets or sets the image results.
        /// </summary>
        /// <value>
        /// The image results.
        /// </value>
        public ObservableCollection<ImageResult> ImageResults
        {
            get { return _params["imageresult"] as ObservableCollection<ImageResult>; }
            set { _params["imageresult"] = value; }
        }

        /// <summary>
        /// Gets the tool results.
        /// </summary>
        /// <value>The tool results.</value>
        public ObservableCollection<IToolResultType> ToolResults
        {
            get
            {
                // Checked first because a parsed result may have no "toolresult" entry; indexing
                // would then throw.
                if (!Keys.Contains("toolresult"))
                {
                    return null;
                }

                return _params["toolresult"] as ObservableCollection<IToolResultType>;
            }

            set { _params["toolresult"] = value; }
        }

        #region IDisposable Members
        /// <summary>
        ///  function to dispose all objects from the params
        /// </summary>
        public void Dispose()
        {
            // Each entry is unsubscribed before disposal so events raised while disposing do not
            // reach this object.
            foreach (var param in Values)
            {
                UnsubscribeFromChanges(param);

                // To remove cyclic and dotted references, we have to go in depth
                if (param is IDisposable)
                {
                    (param as IDisposable).Dispose();
                }

                // A list is disposed as a whole first and then item by item, so items are disposed
                // even when the list itself is not IDisposable.
                if (param is IList)
                {
                    foreach (var item in (param as IList))
                    {
                        if (item is IDisposable)
                        {
                            (item as IDisposable).Dispose();
                        }
                    }
                }
            }

            // The parameters are cleared only after all disposals; clearing first would leave
            // nothing to dispose.
            RemoveAll();
            // Also empties the owner document so that no XML nodes stay reachable from it.
            if (OwnerDocument != null) OwnerDocument.RemoveAll();
        }
        #endregion

        /// <summary>
        /// Parse Xml Document Element.
        /// </summary>
        /// <param name="documentElement">xml document element from parameter</param>
        /// <returns>Successfull</returns>
        public bool ParseFromXml(XmlElement documentElement)
        {
            return Parse(documentElement, this);
        }

        /// <summary>
        /// parse function
        /// </summary>
        /// <param name="stream">stream of the schema</param>
        /// <returns>successfully</returns>
        public bool Parse(MemoryStream stream)
        {
            var doc = new ExtendedXmlDocument(_baseSchema);
            // Rewinds the stream so a stream that was just written can be loaded from its start.
            stream.Position = 0;

            // Must be set before Load, because whitespace is kept only for documents loaded after
            // the flag is set.
            doc.PreserveWhitespace = true;
            try
            {
                doc.Load(stream);
            }
            catch (Exception ex)
            {
                // A malformed stream is logged and reported as false instead of being thrown to
                // the caller.
                log(logLevels.Error, "Xml document not valid {0}", ex);
                return false;
            }

            return Parse(doc.DocumentElement, this);
        }

        /// <summary>
        /// Saves the specified path.
        /// </summary>
        /// <param name="path">The path.</param>
        public void Save(string path)
        {
            var xmlDoc = new XmlDocument { PreserveWhitespace = true };
            XmlElement attResultElement = xmlDoc.CreateElement(ELEMENT_NAME);
            // Children are built under the detached root before it becomes the document element.
            Serialize(xmlDoc, attResultElement, this);
            xmlDoc.AppendChild(attResultElement);
            xmlDoc.Save(path);
        }

        /// <summary>
        /// Returns xsd type name
        /// </summary>
        /// <returns>xsd type name</returns>
        protected override string GetXsdTypeName()
        {
            return "attResultType";
        }

        /// <summary>
        /// Gets the name of the element.
        /// </summary>
        /// <returns>Element name</returns>
        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }

        /// <summary>
        /// Performs serialization to xml file
        /// </summary>
        /// <returns>
        /// serialized memory stream
        /// </returns>
        MemoryStream ISerializable.Serialize()
        {
            var xmlDoc = new XmlDocument { PreserveWhitespace = true };

            XmlElement attResultElement = xmlDoc.CreateElement(ELEMENT_NAME);

            Serialize(xmlDoc, attResultElement, this);
            xmlDoc.AppendChild(attResultElement);

            var streamObj = new MemoryStream();
            // The stream is left positioned at its end; Parse(MemoryStream) rewinds it before
            // reading.
            xmlDoc.Save(streamObj);

            return streamObj;
        }
    }
}
