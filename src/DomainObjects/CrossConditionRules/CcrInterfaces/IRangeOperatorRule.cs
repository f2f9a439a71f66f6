using Common.Enums;

namespace DomainObjects.CrossConditionRules.CcrInterfaces
{
    public interface IRangeOperatorRule
    {
        /// <summary>
        /// Operator to work with "min - max" range
        /// </summary>
        RangeOperators Operator { get; set; }
    }
}
