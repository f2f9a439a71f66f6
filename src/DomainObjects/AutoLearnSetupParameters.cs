namespace DomainObjects
{
    using System;
    using System.Xml.Schema;
    using Common.Helpers;
    using Common.Interfaces.DomainObjects;
    using DomainObjects.Base;
    using Common.Interfaces.Job.Base;
    using System.Linq;
    using System.Runtime.Serialization;

    /// <summary>
    /// A implementation of setupparameterFilter. This is an specialized param set container.
    /// It holds a set of params that will be verified with the partent setup parameter. 
    /// If any param inside filter doesn't have the same value as on setup, we can ignore this setup parameter
    /// since its a filter that doesn't match. To verify a filter the method Equals is called.
    /// </summary>
    [DataContract]
    public class AutoLearnSetupParameters : SetupParameterBase, IEquatable<ISetupParameterFilterType>, IAutolearnSetupParameters
    {
        public AutoLearnSetupParameters(string name, IExtendedXmlDocument doc , XmlSchema schema) : base(name,doc,schema)
        {

        }


        /// <summary>
        /// Names the XSD type this element is validated against; it must match the schema.
        /// </summary>
        protected override string GetXsdTypeName()
        {
            return "setupParameterFilterType";
        }

        /// <summary>
        /// Element name used for this filter in the XML document.
        /// </summary>
        protected override string GetElementName()
        {
            return "setupparameterfilter";
        }

        /// <summary>
        /// Verifies if its child params have the same values in other setupparameter. If so, it means that this filter setupparameter
        /// is valid for that setup, otherwise this setupparameter don't match with the other.
        /// </summary>
        public bool Equals(ISetupParameterFilterType other)
        {
            // Every key of this filter must give an equal value on the other side; with no keys
            // the result is true. The non-short-circuit & keeps looking up every key even after a
            // mismatch, so a key missing on the other side is still reached. == compares the
            // values as their static type gives it, which may be by reference.
            bool result = _params.Keys.Aggregate(true, (current, k) => current & _params[k] == other[k]);
            return result;
        }
    }
}
