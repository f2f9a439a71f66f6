/*
 * Represents a whole job as the root element of its own rule document. The constructor resolves a
 * document from the container, appends the job to it and attaches its global rules. Parameters
 * such as device id, schema version and description live in the inherited _params table, and tasks
 * are kept in a serializable collection stored there too. Serialize writes the job to a fresh XML
 * document in a memory stream. Parse loads such a stream back into this same object, then
 * refreshes the first task and links elements carrying paramRefKey to those with a matching
 * paramId.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.ComponentModel;
using Common.Helpers;
using DomainObjects.Base;
using Common.Interfaces;
using Common.Interfaces.DomainObjects;
using Common.Helpers.ContainerAccessor;
using Common.Interfaces.Job.Base;
using BaseInterfaces;

namespace DomainObjects
{
    public class Job : DomainObjectBase, IJobType
    {
        private const string ELEMENT_NAME = "job";

        private IGlobalJobRules _globalJobRules;

        #region Constructors

        /// <summary>
        /// GetDocumentInstance runs before the base constructor, which is why it is static.
        /// MaxParamId starts at 1 here, while PreParse resets it to 0. The job is appended to its
        /// owner document before GlobalJobRules is built, so the rules object receives a job
        /// already placed in the document.
        /// </summary>
        public Job(XmlSchema schema)
            : base(ELEMENT_NAME, GetDocumentInstance(schema), schema)
        {
            MaxParamId = 1;
            this.SetDefaultXPath();

            OwnerDocument.AppendChild(this);

            _globalJobRules = new GlobalJobRules(this);
        }

        #endregion

        #region Properties

        // Temporary properties, just to fulfill interface
        public bool IsMaster
        {
            get
            {
                return false;
            }
        }

        // Temporary properties, just to fulfill interface
        public bool IsSlave
        {
            get
            {
                return false;
            }
        }

        public IGlobalJobRules GlobalJobRules
        {
            get
            {
                return _globalJobRules;
            }
        }

        /// <summary>
        /// Returns the first task, or null when the collection is empty; later tasks are not
        /// reachable through this property.
        /// </summary>
        public ITaskBase Task
        {
            get
            {
                if (this.Tasks.Any())
                {
                    return this.Tasks.First();
                }
                return null;
            }
        }

        public int DeviceId
        {
            get
            {
                return (_params["deviceid"] as Param<int>).Value;
            }
            set
            {
                (_params["deviceid"] as Param<int>).Value = value;
            }
        }

        public ISerializableObservableCollection<ITaskType> Tasks
        {
            get
            {
                return _params["task"] as SerializableObservableCollection<ITaskType>;
            }
            set
            {
                _params["task"] = value;
            }
        }


        public IClusterType ClusterConfiguration
        {
            get
            {
                return null;
            }
            set
            {
                _params["cluster"] = value;
            }
        }

        /// <summary>
        /// Stored as text under jobschemaversion: every read parses it with SchemaVersion.Parse,
        /// and every write stores the ToString form.
        /// </summary>
        public SchemaVersion Version
        {
            get
            {
                return SchemaVersion.Parse((_params["jobschemaversion"] as Param<string>).Value);
            }
            set
            {
                (_params["jobschemaversion"] as Param<string>).Value = value.ToString();
            }
        }

        public string FamilyModel
        {
            get
            {
                return (_params["devicemodel"] as Param<string>).Value;
            }
            set
            {
                (_params["devicemodel"] as Param<string>).Value = value;
            }
        }

        #endregion

        #region Overrided methods

        /// <summary>
        /// Resolves the document through the container, passing the schema, and sets IsRuleDocument
        /// before the base constructor receives the document.
        /// </summary>
        private static IExtendedXmlDocument GetDocumentInstance(XmlSchema schema)
        {
            IExtendedXmlDocument doc = ContainerAccessor.Current.ResolveExternalType<IExtendedXmlDocument>(schema);

            //initialize type creation behaviour
            doc.IsRuleDocument = true;
            return doc;
        }

        /// <summary>
        /// Resets MaxParamId to 0, where the constructor uses 1, and calls the static
        /// Param.CleanShortcuts before element parsing; it returns true.
        /// </summary>
        protected override bool PreParse(XmlElement element)
        {
            MaxParamId = 0;

            Param.CleanShortcuts();
            return true;
        }

        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }

        protected override string GetXsdTypeName()
        {
            return "jobType";
        }

        #endregion

        #region Public methods

        /// <summary>
        /// AddTask and RemoveTask both change the collection first and only then call
        /// InvokeAtomicChangeEvent, so listeners see the updated list.
        /// </summary>
        public void AddTask(ITaskType task)
        {
            Tasks.Add(task);
            InvokeAtomicChangeEvent();
        }

        public void RemoveTask(ITaskType task)
        {
            Tasks.Remove(task);
            InvokeAtomicChangeEvent();
        }

        /// <summary>
        /// Stored under jobname; the setter raises PropertyChanged for Description in addition to
        /// any Value notification from the Param itself.
        /// </summary>
        public string Description
        {
            get
            {
                return (_params["jobname"] as Param<string>).Value;
            }
            set
            {
                (_params["jobname"] as Param<string>).Value = value;
                RaisePropertyChanged("Description");
            }
        }

        /// <summary>
        /// Returns null when no userprofile entry exists, otherwise the boxed int. The setter
        /// ignores the call when the entry is missing; otherwise it unboxes to int, so a non-int
        /// argument throws InvalidCastException.
        /// </summary>
        public object UserProfile
        {
            get
            {
                if (!_params.ContainsKey("userprofile"))
                {
                    return null;
                }
                return (_params["userprofile"] as Param<int>).Value;
            }
            set
            {
                if (_params.ContainsKey("userprofile"))
                {
                    (_params["userprofile"] as Param<int>).Value = (int)value;
                }
            }
        }

        #region IJobElement members

        /// <summary>
        /// Builds a new XmlDocument rather than reusing the owner document, and fills the job
        /// element through the inherited Serialize overload.
        /// </summary>
        public MemoryStream Serialize()
        {
            var xmlDoc = new XmlDocument { PreserveWhitespace = false };
            XmlElement jobElement = xmlDoc.CreateElement(ELEMENT_NAME);

            this.Serialize(xmlDoc, jobElement, this);

            xmlDoc.AppendChild(jobElement);

            // The declaration and the schema-location attribute need the job element to be the
            // DocumentElement already, so they come after AppendChild.
            XmlDeclaration xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
            xmlDoc.InsertBefore(xmldecl, xmlDoc.DocumentElement);
            XmlAttribute attr = xmlDoc.CreateAttribute("xsi:noNamespaceSchemaLocation", "http://www.w3.org/2001/XMLSchema-instance");
            attr.Value = "JobSchema.xsd";
            xmlDoc.DocumentElement.SetAttributeNode(attr);

            var memStream = new MemoryStream();
            // After Save the stream's position is at its end; Parse rewinds it itself, but any
            // other reader must reset Position first.
            xmlDoc.Save(memStream);
            return memStream;
        }

        /// <summary>
        /// Returns false, after logging at Information level, if the stream is not well-formed XML
        /// or if parsing into this object throws. Position is reset first, so a stream just written
        /// by Serialize can be passed straight in.
        /// </summary>
        public bool Parse(MemoryStream stream)
        {
            stream.Position = 0;
            var doc = new ExtendedXmlDocument(this._baseSchema);

            doc.PreserveWhitespace = true;
            try
            {
                doc.Load(stream);
            }
            catch (System.Exception ex)
            {
                log(ApplicationDiagnostics.logLevels.Information, "Xml document not valid: {0}", ex);
                return false;
            }

            try
            {
                this.Parse(doc.DocumentElement, this);
            }
            catch (System.Exception exp)
            {
                log(ApplicationDiagnostics.logLevels.Information,
                    "Cannot parse job. EXCEPTION:\n" + exp.ToString());
                return false;//if we fail to parse job we return fail - no need to create sample wir
            }

            (this.Tasks[0] as Task).RefreshHardwareDependentElements(this.Tasks[0]);
            // CreateReferences sits between the hardware-dependent refresh above and
            // ManageReferencedItems below. These three steps run outside the try blocks and expect
            // Tasks to hold at least one item of type Task; an exception here reaches the caller
            // instead of yielding false.
            this.CreateReferences();
            (this.Tasks[0] as Task).ManageReferencedItems();
            return true;
        }

        #endregion

        #endregion

        public void CreateReferences()
        {
            XmlNodeList referencableNodes = this.SelectNodes("//*[@paramRefKey]");
            foreach (var item in referencableNodes)
            {
                if (!(item is IReferencable))
                {
                    continue;
                }
                IReferencable referencableItem = item as IReferencable;
                int paramId = referencableItem.RefKey;
                XmlNodeList referencedItems = this.SelectNodes("//*[@paramId=" + paramId + "]");

                foreach (var refItem in referencedItems)
                {
                    if ((refItem != null) && referencableItem.IsCompatible((IDomainObjectBase)refItem))
                    {
                        referencableItem.SetReferencedItem((IDomainObject)refItem);
                    }
                }
            }
        }
        /// <summary>
        /// Serializes only the first task, into a new task element appended to jobElement.
        /// </summary>
        private void SerializeTasks(XmlDocument xmlDoc, XmlElement jobElement)
        {
            XmlElement taskElement = xmlDoc.CreateElement("task");

            // Task.Serialize doesn't include task element itself, so do it manually.
            this.Serialize(xmlDoc, taskElement, this.Tasks.First() as DomainObjectBase);
            jobElement.AppendChild(taskElement);
        }
    }
}
