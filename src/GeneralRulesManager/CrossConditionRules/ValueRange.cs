using System.Linq;
using DomainObjectsInterfaces.CcrInterfaces;

namespace GeneralRulesManager.CrossConditionRules
{
    /// <summary>
    /// Represents implementation of IRange interface.
    /// </summary>
    public class ValueRange : IValueRange
    {
        /// <summary>
        /// Marks that value of parameter will be here.
        /// P.e.: [V0..10/Connectors/@connectors_connectortype]
        /// </summary>
        private const char VALUE_SYMBOL = 'V';

        /// <summary>
        /// Initializes a new instance of the <see cref="ValueRange"/> class.
        /// </summary>
        /// <param name="singleRangeSplitted">The single range splitted.</param>
        public ValueRange(string[] singleRangeSplitted)
        {
            // An empty array gives the range 0..0.
            if (!singleRangeSplitted.Any())
            {
                Minimum = 0;
                Maximum = 0;
                return;
            }
            // An empty first string makes this index throw.
            if (singleRangeSplitted[0][0] == VALUE_SYMBOL)
            {
                Minimum = CrossConditionRulesParser.ExtractInt(singleRangeSplitted[0]);
            }
            else
            {
                MinimumPath = singleRangeSplitted[0];
            }
            if (singleRangeSplitted.Count() > 1)
            {
                if (singleRangeSplitted[1][0] == VALUE_SYMBOL)
                {
                    Maximum = CrossConditionRulesParser.ExtractInt(singleRangeSplitted[1]);
                }
                else
                {
                    MaximumPath = singleRangeSplitted[1];
                }
            }
            else
            {
                // A single bound sets both ends, e.g. "V5" gives 5..5.
                MaximumPath = MinimumPath;
                Maximum = Minimum;
            }
        }       

        /// <summary>
        /// Gets or sets the minimum.
        /// </summary>
        /// <value>
        /// The minimum.
        /// </value>
        public int? Minimum
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the maximum.
        /// </summary>
        /// <value>
        /// The maximum.
        /// </value>
        public int? Maximum
        {
            get;
            set;
        }

        public string MinimumPath
        {
            get;
            set;
        }

        public string MaximumPath
        {
            get;
            set;
        }
    }
}
