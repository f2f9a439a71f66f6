namespace BaseInterfaces.CrossConditionRules
{
    /// <summary>
    /// This interface is for CC Rule container properties setter and getter for the parameter set type
    /// </summary>
    public interface ICrossConditionRuleParamSetPropertiesContainer
    {
        /// <summary>
        /// Set counterpart of CCRValue, holding an int array.
        /// </summary>
        int[] CCRValue { get; set; }
    }

}
