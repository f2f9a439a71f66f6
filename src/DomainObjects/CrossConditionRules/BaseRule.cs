namespace DomainObjects.CrossConditionRules
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml;
    using Common.Interfaces.DomainObjects;

    /// <summary>
    /// This class defines a general rule wich can be applied to an xml schema
    /// </summary>
    public abstract class BaseRule
    {
        /// <summary>
        /// Runs the rule and reports which parameters it changed through the out list.
        /// </summary>
        public abstract void Execute(out IList<IParam> affectedParamsChanged);

        /// <summary>
        /// Holds the expression wich defines wich parameters are affected by the execution of this rule
        /// </summary>
        public string Affected { get; set; }

        /// <summary>
        /// Holds the xpath which represents where on xml de affectedXpath should start searching
        /// </summary>
        public string AffectedPointer { get; set; }

        /// <summary>
        /// This property returns the list of params affected by the execution of this rule
        /// </summary>
        public virtual IList<IParam> AffectedParams
        {
            get
            {
                // Resolved anew on each read from OwnerParam, so a changed pointer or expression
                // takes effect at once; OwnerParam must be an XmlElement for the search to have a
                // start node.
                return new List<IParam>(Enumerable.Cast<IParam>(CCRUtilities.RetrieveItem(this.AffectedPointer, this.Affected, this.OwnerParam as XmlElement)));
            }
        }

        /// <summary>
        /// This property Holds a list of params affecting the execution of this rule
        /// </summary>
        public IList<IParam> AffectingParams { get; private set; }

        /// <summary>
        /// This property returns true if this rule is Valid and false if it is not
        /// </summary>
        public bool IsConditionValid { get; private set; }

        /// <summary>
        /// This property returns the Xpath defining the affected parameter
        /// </summary>
        public string AffectedXPath
        {
            get
            {
                return this.Affected;
            }
        }

        /// <summary>
        /// This method gets the owner param for this rule, i.e. the -param node element that will get executed by this rule
        /// </summary>
        public IParam OwnerParam { get; internal set; }
    }
}
